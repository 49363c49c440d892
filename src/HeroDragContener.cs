/*
 * Lets the player drag a hero portrait between map slots. HeroDragContener is an empty marker: a
 * drop surface counts as a slot only if it carries one, and its GameObject name must parse as the
 * slot index passed to Battlelogic.GetMapItemLogic. HeroDragDropItem pauses the hero and its slot
 * on drag start and snaps to nearby empty slots while moving. On release it moves the hero to a
 * regular or boss slot or tweens it back, and Back's tween then runs reset, which unpauses both
 * 0.2 seconds later.
 */
using System;
using UnityEngine;





public class HeroDragContener : MonoBehaviour
{

}



public class HeroDragDropItem : UIDragDropItem
{
    public GameObject prefab = null;
    /// <summary>
    /// Must be set before dragging; every drag callback reads it and its mapItemLogic.
    /// </summary>
    public BHero bHero = null;
    /// <summary>
    /// Scale used while dragging; landing and reset tween from it back to 1.
    /// </summary>
    float scalesize = 1.06f;
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        // Depth is 10 during the drag, and every landing path sets it back to 5.
        panel.depth = 10;
        
        base.gameObject.transform.Find("drag").gameObject.SetActive(true);
        
        // Pausing both the hero and its current slot holds the fight there while dragging; each
        // ending path unpauses them.
        bHero.bPause = true;
        bHero.mapItemLogic.bPause = true;
        TweenScale twe = base.gameObject.GetComponent<TweenScale>();
        twe.from = base.transform.localScale;
        twe.delay = 0;
        twe.to = new Vector3(scalesize, scalesize, scalesize);
        twe.ResetToBeginning();
        twe.PlayForward();

        // The hero box is disabled for the drag and re-enabled as the first step on release.
        Singleton<Battlelogic>.Instance.SetHeroBoxEnable(false);
    }
    protected override void OnDragDropMove(GameObject surface)
    {
        if (surface != null)
        {
            HeroDragContener contener = surface.GetComponent<HeroDragContener>();
            if (contener != null)
            {
                // Convert.ToInt32 throws if the container's name is not an integer.
                MapItemLogic item = Singleton<Battlelogic>.Instance.GetMapItemLogic(Convert.ToInt32((contener.gameObject).name));//取得对应的点
                if (item.bHero == null && !item.Bboss)
                {
                    // Adding the parent's local position to the item's own gives a point in the
                    // same space as the slot's localPosition. Within 50 units, the item snaps onto
                    // an empty regular slot.
                    Vector3 thispos = base.gameObject.transform.localPosition + base.gameObject.transform.parent.localPosition;

                    if (Vector3.Distance(thispos, item.mapTrans.localPosition) < 50.0f)
                    {//修正位置
                        base.gameObject.transform.position = item.mapTrans.position;
                    }
                }
            }
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);

        Singleton<Battlelogic>.Instance.SetHeroBoxEnable(true);
        if (surface != null)
        {
            HeroDragContener contener = surface.GetComponent<HeroDragContener>();
            if (contener != null)
            {
                MapItemLogic item = Singleton<Battlelogic>.Instance.GetMapItemLogic(Convert.ToInt32((contener.gameObject).name));//取得对应的点

                // Dropping on the hero's own slot just returns the portrait.
                if (item == bHero.mapItemLogic)
                {
                    Back();
                    return;
                }

                Vector3 thispos = base.gameObject.transform.localPosition + base.gameObject.transform.parent.localPosition;
                // On a boss slot the portrait sits two levels deeper, so four local offsets are
                // summed to reach the same space.
                if (bHero.mapItemLogic.Bboss)
                {
                    thispos = base.gameObject.transform.localPosition + base.gameObject.transform.parent.localPosition +
                        base.gameObject.transform.parent.parent.localPosition + base.gameObject.transform.parent.parent.parent.localPosition; 
                }

                // A regular slot must be within 50 units and empty; a filled slot falls through to
                // Back below.
                if (!item.Bboss && Vector3.Distance(thispos, item.mapTrans.localPosition) < 50.0f)
                {

                    if (item.bHero == null)
                    { // 普通战场
                        // The old slot is unpaused before RemoveHero, and the same unpause is
                        // repeated after SetMapItem.
                        bHero.mapItemLogic.bPause = false;
                        bHero.mapItemLogic.RemoveHero(bHero);
                        bHero.SetMapItem(item, false);

                        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
                        panel.depth = 5;
                        bHero.bPause = false;
                        bHero.mapItemLogic.bPause = false;
                        TweenScale twe = base.gameObject.GetComponent<TweenScale>();
                        twe.from = new Vector3(scalesize, scalesize, scalesize);
                        twe.to = Vector3.one;
                        twe.delay = 0;
                        twe.ResetToBeginning();
                        twe.PlayForward();
                        MainUI.Instance.UpdateAutoTaskEffect();
                        return;
                    }
                }
                else if (item.Bboss && !item.bLock)
                {
                    // Boss slots check only vertical distance, within 120 units, and accept only a
                    // hero not already in heroList.
                    if (Mathf.Abs (thispos.y - item.mapTrans.localPosition.y) < 120)
                    {// boss战场

                        BossMapItemLogic tmpitem = item as BossMapItemLogic;
                        if (!tmpitem.heroList.Contains(bHero))
                        {
                            bHero.mapItemLogic.bPause = false;
                            bHero.mapItemLogic.RemoveHero(bHero);
                            bHero.SetBossMapItem(item);

                            UIPanel panel = base.gameObject.GetComponent<UIPanel>();
                            panel.depth = 5;
                            bHero.bPause = false;
                            TweenScale twe = base.gameObject.GetComponent<TweenScale>();
                            twe.from = new Vector3(scalesize, scalesize, scalesize);
                            twe.to = Vector3.one;
                            twe.delay = 0;
                            twe.ResetToBeginning();
                            twe.PlayForward();

                            // The boss path also slides the portrait to its parent's origin.
                            TweenPosition tweP = base.gameObject.GetComponent<TweenPosition>();
                            tweP.from = base.transform.localPosition;
                            tweP.to = Vector3.zero;
                            tweP.ResetToBeginning();
                            tweP.PlayForward();

                            return;
                        }
                    }
                }
            }

            // Reached when the surface is a slot that refused the hero or is not a slot at all.
            Back();
        }
        else
        {
            Back();
        }
    }

    void Back()
    {
        // Slides the portrait home to local zero; reset runs when this tween finishes.
        TweenPosition twePos = base.gameObject.GetComponent<TweenPosition>();
        twePos.from = base.transform.localPosition;
        twePos.to = Vector3.zero;
        twePos.ResetToBeginning();
        twePos.PlayForward();
        twePos.SetOnFinished(reset);
    }

    void reset()
    {
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        panel.depth = 5;
        base.gameObject.transform.Find("drag").gameObject.SetActive(false);
        TweenScale twe = base.gameObject.GetComponent<TweenScale>();
        twe.from = base.transform.localScale;
        twe.to = Vector3.one;
        twe.ResetToBeginning();
        twe.PlayForward();
        // The callback disposes its timer as it runs, then unpauses the hero and its slot 0.2
        // seconds after reset.
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            bHero.bPause = false;
            bHero.mapItemLogic.bPause = false;
        }, true);
    }
}
