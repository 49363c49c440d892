// Stands in for NGUI's UIInput: a typed text value, echoed on the input's label if it has one.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UILabel label = GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = mValue;
            }
        }
    }
}
