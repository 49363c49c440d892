/*
 * Holds a lazily created singleton panel that opens as a tip panel. Its inner "UI" node starts
 * hidden and is shown by the BtnOpenGM button and hidden again by the close button.
 */
using UnityEngine;

using Thrift;
using Thrift.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
public class GMUI : UILogicBase
{
    private static GMUI _instance;
    public static GMUI Instance
    {
        get
        {
            // The instance is created on first access and reused after that.
            if (_instance == null)
            {
                _instance = new GMUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreateTipPanel(EUILogicType.GMUI, null);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // Starts with the inner panel hidden, so only the open button shows until it is clicked.
        transform.Find("UI").gameObject.SetActive(false);
        mono.AddClick(transform.Find("BtnOpenGM").gameObject, (obj) => {
            transform.Find("UI").gameObject.SetActive(true);
        });

        mono.AddClick(transform.Find("UI/closebtn").gameObject, (obj) =>
        {
            transform.Find("UI").gameObject.SetActive(false);
        });

        mono.AddClick(transform.Find("UI/item/Button").gameObject, (obj) =>
        {
      
        });
    }
  
}
