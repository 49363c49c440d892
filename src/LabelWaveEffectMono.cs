/*
 * Splits a string into one cloned label per character, laid out left to right, and bobs those
 * characters on a sine wave every frame so the text ripples.
 */
using UnityEngine;
using System.Collections.Generic;
public class LabelWaveEffectMono : MonoBehaviour
{
    public UILabel label;
    private List<Transform> childList = new List<Transform>();
    public float freq = 1f;
    public float phase = 1f;
    public float amplitude = 1f;
    public float basey = 1f;
    public float speed = 1f;
    void Awake()
    {
        SetText("hello world");
    }
    public void SetText(string text)
    {
        // Without a template label nothing is built; old character clones are removed before new
        // ones are made.
        if (label == null) return;
        GlobalFunction.ClearChild(this.transform);
        childList.Clear();
        int len = text.Length;
        float x = 0;
        for (int i = 0; i < len; i++)
        {
            GameObject go = GameObject.Instantiate(label.gameObject) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one;
            UILabel t_label = go.GetComponent<UILabel>();
            t_label.text = text.Substring(i, 1);
            go.transform.localPosition = new Vector3(x, 0, 0);
            // Each character moves x on by its own label width, so the spacing follows the glyphs.
            x += t_label.width;
            childList.Add(go.transform);
        }
    }
    // Update is called once per frame
    void Update()
    {
        phase += Time.deltaTime * speed;
        for (int i = 0; i < childList.Count; i++)
        {
            // Height is sin(x*freq + phase)*amplitude + basey, so with the defaults y ranges from
            // 0 to 2. Phase grows by speed each second, which makes the wave travel along the
            // text.
            float y = Mathf.Sin(childList[i].localPosition.x * freq + phase) * amplitude + basey;
            childList[i].localPosition = new Vector3(childList[i].localPosition.x, y, 0);
        }
    }
}
