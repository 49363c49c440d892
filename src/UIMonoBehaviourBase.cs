using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面根节点脚本: PanelManager puts it on every panel root and hands it to the screen's Awake.
/// Clicks, button ids, delays and the per-frame action live and die with the panel.
/// </summary>
public class UIMonoBehaviourBase : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// The screen that owns this panel; null once the screen has closed it.
    /// </summary>
    public UILogicBase uiLogic;

    /// <summary>
    /// 每帧调用, while the panel is open.
    /// </summary>
    public Action UpdateAction;

    private Dictionary<GameObject, int> buttonIDs = new Dictionary<GameObject, int>();

    /// <summary>
    /// 点击: sets the click handler of go (a later AddClick on the same object replaces it).
    /// </summary>
    public void AddClick(GameObject go, VoidDelegate click)
    {
        UIEventListener.Get(go).onClick = delegate (GameObject o) { click(o); };
    }

    public void SetButtonID(GameObject go, int id)
    {
        buttonIDs[go] = id;
    }

    /// <summary>
    /// The id given with SetButtonID, 0 for a button that has none.
    /// </summary>
    public int GetButtonID(GameObject go)
    {
        int id;
        buttonIDs.TryGetValue(go, out id);
        return id;
    }

    /// <summary>
    /// Shows the texture named resName (e.g. "h_1_iconpkg") on tex.
    /// </summary>
    public void SetUITexture(UITexture tex, string resName)
    {
        if (tex == null || string.IsNullOrEmpty(resName))
        {
            return;
        }
        tex.mainTexture = Singleton<ResourceManager>.Instance.GetResource(resName) as Texture;
    }

    /// <summary>
    /// 延时调用: runs action after sec seconds, unless the panel has been closed by then. The wait
    /// runs on AppMain, so a hidden panel still gets its call.
    /// </summary>
    public void BehaviourInvoke(Action action, float sec)
    {
        AppMain.Singleton.Invoketmp(delegate
        {
            if (uiLogic != null && action != null)
            {
                action();
            }
        }, sec);
    }

    void Update()
    {
        if (uiLogic != null && UpdateAction != null)
        {
            UpdateAction();
        }
    }

    /// <summary>
    /// A panel destroyed without CloseUI still tells its screen.
    /// </summary>
    void OnDestroy()
    {
        UILogicBase logic = uiLogic;
        uiLogic = null;
        if (logic != null && ReferenceEquals(logic.mono, this))
        {
            logic.Destroy();
        }
    }
}
