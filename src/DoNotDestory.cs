using UnityEngine;

public class DoNotDestory : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// Keeps this object alive across scene loads from its first Start onward.
		DontDestroyOnLoad(this);
	}
}
