// Stands in for NGUI's UIButton: a clickable widget that can be disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    bool mEnabled = true;

    // A disabled button does not receive touches (see UICamera.Notify).
    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set
        {
            mEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = value;
            }
        }
    }
}
