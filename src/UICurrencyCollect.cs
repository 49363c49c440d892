using UnityEngine;
using System.Collections;

/// <summary>
/// The gem fly-in: a few gems burst out around the start point and then fly to the target (the
/// diamond button), where they are destroyed. Positions are world positions. Visual only; callers
/// add the diamonds themselves.
/// </summary>
public class UICurrencyCollect : MonoBehaviour
{
    static UICurrencyCollect mInstance;
    public float boombTime = 0.3f;
    public float flyTime = 0.6f;
    public float delayStep = 0.05f;

    public static UICurrencyCollect Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("UICurrencyCollect").AddComponent<UICurrencyCollect>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// One gem for every 10 of the amount, from 1 to 10 gems: 88 gives 8.
    /// </summary>
    public void BoombToCollectCurrency(int num, Vector3 from, Vector3 to)
    {
        int count = Mathf.Clamp(num / 10, 1, 10);
        // The burst spreads over a fifth of the way, whatever the scale of the positions.
        float radius = Vector3.Distance(from, to) * 0.2f;
        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject("gem" + i);
            go.transform.parent = transform;
            go.transform.position = from;
            go.AddComponent<UISprite>().spriteName = "diamond";
            Vector3 boomb = from + new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), 0f);
            StartCoroutine(Fly(go, from, boomb, to, i * delayStep));
        }
    }

    IEnumerator Fly(GameObject go, Vector3 from, Vector3 boomb, Vector3 to, float delay)
    {
        float time = 0f;
        while (time < boombTime)
        {
            time += Time.deltaTime;
            go.transform.position = Vector3.Lerp(from, boomb, time / boombTime);
            yield return null;
        }
        // Later gems wait a little longer, so they arrive one after another.
        time = -delay;
        while (time < flyTime)
        {
            time += Time.deltaTime;
            go.transform.position = Vector3.Lerp(boomb, to, time / flyTime);
            yield return null;
        }
        Destroy(go);
    }
}
