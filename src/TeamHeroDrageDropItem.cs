/*
 * Lets a hero card in the team UI be dragged onto another card to swap places. Starting a drag
 * raises the card's panel depth and records its start position. While it moves, the card under it
 * is tracked in lastsurface, and that card's effect child is shown once within 50 units. On
 * release, a nearby card starts a two-way position tween and a delayed TeamUI.Instance.Changpos
 * call; any other release tweens the card back to startpos.
 */
using System;
using UnityEngine;

public class TeamHeroDrageDropItem : UIDragDropItem
{
    public GameObject prefab;
    private Vector3 startpos;
    /// <summary>
    /// Card whose effect child may be on; every path that moves off it or ends the drag switches
    /// that effect off and clears this field.
    /// </summary>
    private TeamHeroDrageDropItem lastsurface;

    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        panel.depth = 320;
        // Kept for the whole drag because both Back and the swapped card's tween move to it.
        startpos = transform.localPosition;
        lastsurface = null;
    }

    protected override void OnDragDropMove(GameObject surface)
    {
        if (surface != null)
        {
            TeamHeroDrageDropItem target = surface.GetComponent<TeamHeroDrageDropItem>();
            if (target != null)
            {
                if (target == this) //拖放到自己还原
                {
                    if (lastsurface != null)
                    {
                        lastsurface.transform.Find("effect").gameObject.SetActive(false);
                        lastsurface = null;
                    }
                    return;
                }
                Vector3 vt = gameObject.transform.localPosition;
                if (Vector3.Distance(vt, target.transform.localPosition) < 50) //拖动时，如果此牌与目标牌距离小于50，显示选中动画
                {
                    target.transform.Find("effect").gameObject.SetActive(true);
                }
                // The previous card is switched off only when the pointer reaches a different
                // card, so the current highlight stays on.
                if (lastsurface != null && lastsurface != target)
                {
                    lastsurface.transform.Find("effect").gameObject.SetActive(false);
                }
                lastsurface = target;
            }
            else if (lastsurface != null)
            {
                lastsurface.transform.Find("effect").gameObject.SetActive(false);
                lastsurface = null;
            }
        }
        else if (lastsurface != null)
        {
            lastsurface.transform.Find("effect").gameObject.SetActive(false);
            lastsurface = null;
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        panel.depth = 310;
        // Clears any highlight before the drop is judged, so no effect stays on whatever the
        // outcome.
        if (lastsurface != null)
        {
            lastsurface.transform.Find("effect").gameObject.SetActive(false);
            lastsurface = null;
        }

        if (surface != null)//如果拖在牌上
        {
            TeamHeroDrageDropItem dds = surface.GetComponent<TeamHeroDrageDropItem>();
            if (dds != null && dds != this)
            {
                Vector3 vt = gameObject.transform.localPosition;
                if (Vector3.Distance(vt, dds.transform.localPosition) < 50)
                {
                    // This card tweens to the target's spot while the target tweens to this card's
                    // startpos, both over 0.12 s.
                    TweenPosition tp = gameObject.GetComponent<TweenPosition>();
                    tp.from = transform.localPosition;
                    tp.to = dds.transform.localPosition;
                    tp.duration = 0.12f;
                    tp.ResetToBeginning();
                    tp.PlayForward();
                    TweenPosition otp = dds.gameObject.GetComponent<TweenPosition>();
                    otp.from = dds.transform.localPosition;
                    otp.to = startpos;
                    otp.duration = 0.12f;
                    otp.ResetToBeginning();
                    otp.PlayForward();
                    // The 0.13 s timer fires just after both tweens end and disposes itself; names
                    // are parsed with Convert.ToInt32, so non-numeric names throw.
                    Singleton<TimerManager>.Instance.Schedule(0.13f, (timer) => {
                        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                        TeamUI.Instance.Changpos(Convert.ToInt32(this.gameObject.name), Convert.ToInt32(dds.gameObject.name));
                    }, true);
                    return;
                }
            }
            // Reached when the surface is not another card, is this card, or is 50 or more units
            // away.
            Back();
        }
        else //不拖在牌上
        {
            Back();
        }
    }
    private void Back()
    {
        TweenPosition tp = gameObject.GetComponent<TweenPosition>();
        tp.from = transform.localPosition;
        tp.to = startpos;
        // For example, a card released 200 units from startpos takes 0.4 s, while one 100 units
        // away takes 0.2 s.
        if (Vector3.Distance(startpos, transform.localPosition) < 150)
        {
            tp.duration = 0.2f;
        }
        else
        {
            tp.duration = 0.4f;
        }
        tp.ResetToBeginning();
        tp.PlayForward();
    }
}
