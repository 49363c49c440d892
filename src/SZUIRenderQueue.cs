/*
 * Applies one render queue to the materials gathered from this object and one sorting order to
 * each renderer in its hierarchy, after GlobalFunction.SetLayerRecurrence runs with the parent
 * transform. The work happens once, in Start; in play mode with runOnlyOnce set the component then
 * disables itself, while in edit mode it stays enabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the render queue of the materials and the sorting order of the renderers on this game object and its children.
/// </summary>
[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour
{
    public int sortingOrder = 0;
	public int renderQueue = 2999;
	public bool runOnlyOnce = true;

    void Start() {
        GlobalFunction.SetLayerRecurrence(this.gameObject, this.transform.parent);
        UpdateOne();
    }

	void UpdateOne ()
    {

        Material[] ms = GlobalFunction.GatherMaterials(gameObject, "");
        foreach (Material mm in ms)
        {
            if (null == mm)
                continue;

            mm.renderQueue = renderQueue;


        }

        Renderer r1 = gameObject.GetComponent<Renderer>();
        if(r1!=null)
        {
            r1.sortingOrder = sortingOrder;
        }
        List<Renderer> rs = getRender(gameObject);
        for (int i = 0; i < rs.Count; i++)
        {
            rs[i].sortingOrder = sortingOrder;
        }

        if (runOnlyOnce && Application.isPlaying)
            this.enabled = false;
    }

    /// <summary>
    /// Collects renderers depth-first, this object's first and then each child's subtree, including
    /// inactive children, because enumerating a transform lists all its direct children.
    /// </summary>
    List<Renderer> getRender(GameObject obj)
    {
        List<Renderer> res = new List<Renderer>();
        Renderer r = obj.GetComponent<Renderer>();
        if (r != null)
        {
            res.Add(r);
        }

        foreach (Transform child in obj.transform)
        {
            List<Renderer> rs = getRender(child.gameObject);
            foreach (Renderer cr in rs)
            {
                res.Add(cr);
            }
        }

        return res;
    }
}
