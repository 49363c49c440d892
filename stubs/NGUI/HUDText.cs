// Stands in for NGUI's HUDText add-on: floating texts (damage, gold, ...) over a unit. The project
// changed Add to take a colour type and a big flag and to return the label. Each text is a child
// label that is removed after its stay.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    const int NormalFontSize = 20;
    const int BigFontSize = 30;

    // Seconds a text stays when the caller passes this as its stay.
    public float stayDuration = 1f;

    class Entry
    {
        public UILabel label;
        public float removeTime;
    }

    List<Entry> mList = new List<Entry>();

    void Awake()
    {
        mList = new List<Entry>();
    }

    public UILabel Add(string text, float stay, HeadTextColorType type, bool big)
    {
        GameObject go = new GameObject("HudText");
        go.layer = gameObject.layer;
        go.transform.SetParent(transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        UILabel label = go.AddComponent<UILabel>();
        label.fontSize = big ? BigFontSize : NormalFontSize;
        label.color = ColorOf(type);
        label.text = text;
        mList.Add(new Entry { label = label, removeTime = Time.time + stay });
        return label;
    }

    void Update()
    {
        for (int i = mList.Count - 1; i >= 0; i--)
        {
            Entry e = mList[i];
            if (e.label == null || Time.time >= e.removeTime)
            {
                if (e.label != null)
                {
                    Destroy(e.label.gameObject);
                }
                mList.RemoveAt(i);
            }
        }
    }

    static Color ColorOf(HeadTextColorType type)
    {
        switch (type)
        {
            case HeadTextColorType.AddHp: return Color.green;
            case HeadTextColorType.AddRage: return Color.cyan;
            case HeadTextColorType.DecHp: return Color.red;
            case HeadTextColorType.DecRage: return Color.magenta;
            case HeadTextColorType.DeBuff: return new Color(0.6f, 0.2f, 0.8f);
            case HeadTextColorType.IncBuff: return Color.blue;
            case HeadTextColorType.Gold: return Color.yellow;
            default: return Color.white;
        }
    }
}
