/*
 * Shows a popup with three choice entries and a background that closes it.
 */
using System;
using UnityEngine;

public class LanguageUI : UILogicBase
{
    static LanguageUI _instance;
    public static LanguageUI Instance
    {
        get
        {
            if (_instance == null) _instance = new LanguageUI();
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.LanguageUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, Close);
        // The entries are named 1 to 3, and choice turns the clicked entry's name into that
        // integer.
        mono.AddClick(transform.Find("setting/Grid/1").gameObject, choice);
        mono.AddClick(transform.Find("setting/Grid/2").gameObject, choice);
        mono.AddClick(transform.Find("setting/Grid/3").gameObject, choice);
    }

    private void choice(GameObject obj)
    {
        int index = Convert.ToInt32(obj.name);
    }

    private void Close(GameObject obj)
    {
        CloseUI();
    }
}
