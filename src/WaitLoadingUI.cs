/*
 * Shows and hides a waiting panel through one shared instance, and remembers the last requested
 * state so that a panel created later starts hidden if Hide was called before it finished loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitLoadingUI : UILogicBase
{
    private static WaitLoadingUI _instance;
    public static WaitLoadingUI Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new WaitLoadingUI();
            }
            return _instance;
        }
    }
    private bool bshow = true;
    public void Show()
    {
        bshow = true;
        if(gameObject != null)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // The panel does not exist yet, so it is created; Awake then uses bshow to decide
            // whether it stays visible.
            PanelManager.Instance.CreatePanel(EUILogicType.WaitLoadingUI);
        }
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // Covers a Hide call made while the panel was still being created.
        if (!bshow)
        {
            gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        bshow = false;
        if(gameObject == null)
        {
            return;
        }
        gameObject.SetActive(false);
    }
  
}
