/*
 * Shows one reusable dialog, either as a tip with an OK button or as a confirm with confirm and
 * cancel buttons. The Open methods store the text, mode and callback on the singleton before
 * creating the panel. Awake then reads them to fill the label and pick which buttons are visible.
 * Every button closes the panel before calling back; confirm passes true and cancel false.
 */
using System;
using UnityEngine;

public class MessageBoxUI : UILogicBase
{
    private static MessageBoxUI _instance;
    public static MessageBoxUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MessageBoxUI();
            }
            return MessageBoxUI._instance;
        }
    }

    public enum EMassageType
    {
        Tip,
        Confim
    }

    /// <summary>
    /// Set on each open and read by Awake. Opening one mode leaves the other mode's callback as it
    /// was.
    /// </summary>
    EMassageType massageType = EMassageType.Tip;
    string tipstr;
    Action back_tip;
    ActionBoolBack back_confim;

    public void OpenMassageTip(string tipinfo, Action back = null)
    {
        tipstr = tipinfo;
        massageType = EMassageType.Tip;
        back_tip = back;

        PanelManager.Instance.CreatePanel(EUILogicType.MessageBoxUI);
    }

    public void OpenMassageConfim(string tipinfo, ActionBoolBack back)
    {
        tipstr = tipinfo;
        massageType = EMassageType.Confim;
        back_confim = back;
        PanelManager.Instance.CreatePanel(EUILogicType.MessageBoxUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        
        transform.Find("infoLabel").gameObject.GetComponent<UILabel>().text = tipstr;

        if (massageType == EMassageType.Tip)
        {
            transform.Find("ButtonOK").gameObject.SetActive(true);
            transform.Find("ButtonConfim").gameObject.SetActive(false);
            transform.Find("ButtonCancle").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("ButtonOK").gameObject.SetActive(false);
            transform.Find("ButtonConfim").gameObject.SetActive(true);
            transform.Find("ButtonCancle").gameObject.SetActive(true);
        }

        // All three buttons are bound even when hidden; only the active ones can receive clicks.
        mono.AddClick(transform.Find("ButtonOK/Button").gameObject, BtnOKClick);
        mono.AddClick(transform.Find("ButtonConfim/Button").gameObject, BtnConfimClick);
        mono.AddClick(transform.Find("ButtonCancle/Button").gameObject, BtnCancleClick);

        transform.Find("ButtonCancle/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.Cancle);
        transform.Find("ButtonConfim/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.queren);
        transform.Find("ButtonOK/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.queren);
    }

    void BtnOKClick(GameObject obj)
    {
        CloseUI();
        if (back_tip != null)
        {
            back_tip();
        }
    }
    /// <summary>
    /// Closes first, then reports the choice. With a null callback, the button only closes the
    /// panel.
    /// </summary>
    void BtnConfimClick(GameObject obj)
    {
        CloseUI();
        if (back_confim != null)
        {
            back_confim(true);
        }
    }
    void BtnCancleClick(GameObject obj)
    {
        CloseUI();
        if (back_confim != null)
        {
            back_confim(false);
        }
    }
}
