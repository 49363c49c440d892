using UnityEngine;
using System;

/// <summary>
/// Counts seconds down on the UILabel beside it, shown as "HH:MM:SS" (125 s gives "00:02:05"), and
/// calls the registered function once when the count reaches zero.
/// </summary>
public class UILabelTimeUpDownCount : MonoBehaviour
{
    UILabel mLabel;
    float mTime;
    bool mRun;
    Action mTimeFunc;

    public void SetTimeDown(int sec)
    {
        mTime = sec;
        mRun = true;
        ShowTime();
    }

    /// <summary>
    /// Replaces the earlier function, so a function that registers itself again does not pile up.
    /// </summary>
    public void RegiserTimeFunc(Action func)
    {
        mTimeFunc = func;
    }

    void Update()
    {
        if (!mRun)
        {
            return;
        }
        mTime -= Time.deltaTime;
        if (mTime <= 0)
        {
            // Stopped before the call, so the function may start a new count.
            mTime = 0;
            mRun = false;
            ShowTime();
            if (null != mTimeFunc)
            {
                mTimeFunc();
            }
            return;
        }
        ShowTime();
    }

    void ShowTime()
    {
        if (null == mLabel)
        {
            mLabel = GetComponent<UILabel>();
        }
        // Rounded up, so the label reads 00:00:00 only when the count is over.
        int time = Mathf.CeilToInt(mTime);
        mLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time / 3600, time % 3600 / 60, time % 60);
    }
}
