/*
 * Survives scene loads via DontDestroyOnLoad and forwards Unity's pause, resume and quit events to
 * the matching Umeng.Analytics calls.
 */
using UnityEngine;

public class UmengAndroidLifeCycleCallBack : MonoBehaviour {

	void Awake () {
        DontDestroyOnLoad(this.gameObject);
	}
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }
    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
