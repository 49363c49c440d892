// Stands in for NGUI's TypewriterEffect: reveals its label's text a few characters per second.
// The project added SetFullText, which gives the text to type and shows it whole at once.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    UILabel mLabel;
    string mFullText;
    float mShown;
    bool mActive;

    public bool isActive
    {
        get { return mActive; }
    }

    UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                mLabel = GetComponent<UILabel>();
            }
            return mLabel;
        }
    }

    public void SetFullText(string text)
    {
        mFullText = text ?? "";
        mActive = false;
        if (label != null)
        {
            label.text = mFullText;
        }
    }

    // Starts typing again from the first character.
    public void ResetToBeginning()
    {
        if (mFullText == null)
        {
            mFullText = label != null ? label.text : "";
        }
        mShown = 0f;
        mActive = true;
        if (label != null)
        {
            label.text = "";
        }
    }

    void Start()
    {
        if (mFullText == null)
        {
            ResetToBeginning();
        }
    }

    void Update()
    {
        if (!mActive || label == null)
        {
            return;
        }
        mShown += charsPerSecond * Time.deltaTime;
        int count = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mShown));
        label.text = mFullText.Substring(0, count);
        if (count >= mFullText.Length)
        {
            mActive = false;
        }
    }
}
