using UnityEngine;

/// <summary>
/// 界面管理: builds a screen's panel from its layout "<screen name>_uipkg" under the UI root and
/// hands it to the screen's Awake.
/// </summary>
public class PanelManager
{
    static PanelManager _instance;
    public static PanelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PanelManager();
            }
            return _instance;
        }
    }

    private Transform uiRoot;

    /// <summary>
    /// Opens the screen's panel. A screen that is already open is closed first and built anew, so
    /// Awake always reads the state set just before this call.
    /// </summary>
    public void CreatePanel(EUILogicType type)
    {
        UILogicBase logic = UILogicManager.GetUILogic(type);
        if (logic == null)
        {
            return;
        }
        logic.CloseUI();

        string name = UILogicManager.GetUIName(type);
        GameObject prefab = Singleton<ResourceManager>.Instance.GetResource(name + "_uipkg") as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PanelManager CreatePanel not find " + name);
            return;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        go.name = name;
        go.transform.SetParent(GetUIRoot(), false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        UIMonoBehaviourBase mono = go.GetComponent<UIMonoBehaviourBase>();
        if (mono == null)
        {
            mono = go.AddComponent<UIMonoBehaviourBase>();
        }
        logic.Awake(mono);
    }

    /// <summary>
    /// 提示类界面 (GMUI): built like any panel; back, when given, runs once it is open.
    /// </summary>
    public void CreateTipPanel(EUILogicType type, UILoadFinish back = null)
    {
        CreatePanel(type);
        if (back != null)
        {
            back();
        }
    }

    /// <summary>
    /// The scene's UIRoot, or a new GameObject "UIRoot" with one when the scene has none.
    /// </summary>
    Transform GetUIRoot()
    {
        if (uiRoot == null)
        {
            UIRoot root = UnityEngine.Object.FindObjectOfType<UIRoot>();
            if (root == null)
            {
                root = new GameObject("UIRoot").AddComponent<UIRoot>();
            }
            uiRoot = root.transform;
        }
        return uiRoot;
    }
}
