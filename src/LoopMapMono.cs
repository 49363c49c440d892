/*
 * Scrolls two map pieces left each frame at moveSpeed, scaled by the battle's delta time, while
 * bUpdate is set. When either piece passes x = -408, it is moved to 408 units right of the other,
 * so the pair keeps looping.
 */
using UnityEngine;

public class LoopMapMono : MonoBehaviour
{
    public Transform trans1;
    public Transform trans2;
    public bool bUpdate = false;

    public float moveSpeed = 35;
    void Awake()
    {
        // The two pieces are the children s1 and s2 (the prefab's inspector links).
        trans1 = transform.Find("s1");
        // Lookups run in Awake, replacing anything assigned in the inspector; children named s1
        // and s2 must exist or Update will dereference null.
        trans2 = transform.Find("s2");
    }

    void Update()
    {
        if (!bUpdate)
            return;
        
        trans1.localPosition = trans1.localPosition + Vector3.left * moveSpeed * Singleton<Battlelogic>.Instance.GetDTime();
        trans2.localPosition = trans2.localPosition + Vector3.left * moveSpeed * Singleton<Battlelogic>.Instance.GetDTime();
        
        if (trans1.localPosition.x < -408)
        {
            // For example, with trans1 at -410 and trans2 at -2, trans1 moves to 406. The y and z
            // values are reset to 0.
            trans1.localPosition = new Vector3(trans2.localPosition.x + 408,0,0);
        }

        if (trans2.localPosition.x < -408)
        {
            // This uses trans1's position after any wrap just above.
            trans2.localPosition = new Vector3(trans1.localPosition.x + 408, 0, 0);
        }
    }
}
