/*
 * Offers a timed boost in exchange for watching an ad, with OpenType choosing the kind of boost.
 * Type 1 is double speed, type 2 is double gold and type 3 is a hero attack bonus. Awake shows the
 * matching icon and texts, and the button asks AdmobManager to show an ad. ADRewardBack then
 * extends the chosen timer, saves and closes the panel.
 */
using LitJson;
using UnityEngine;
public class GetAdBuffUI : UILogicBase
{
    static private GetAdBuffUI _instance;
    public GetAdBuffUI()
    {
    }

    static public GetAdBuffUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetAdBuffUI();
            }
            return _instance;
        }
    }
    int OpenType = 1;
    public void Open(int type)
    {
        // Stored before CreatePanel because Awake reads OpenType when the panel is built.
        OpenType = type; 
        PanelManager.Instance.CreatePanel(EUILogicType.GetAdBuffUI);
    }
    
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, Close);
        mono.AddClick(transform.Find("info/btn/Button").gameObject, MovieClick);
        // Type 1 keeps the title from the prefab and relabels the button, while types 2 and 3
        // replace the title instead; any other value leaves the prefab unchanged.
        if (OpenType == 1)
        {
            transform.Find("info/info/sudu").gameObject.SetActive(true);
            transform.Find("info/info/jinbi").gameObject.SetActive(false);
            transform.Find("info/info/attack").gameObject.SetActive(false);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "x2";
            transform.Find("info/btn/Button/Label").gameObject.GetComponent<UILabel>().text = "+10分钟"; 
        }else if(OpenType == 2)
        {
            transform.Find("titleLabel").gameObject.GetComponent<UILabel>().text = "获得金币x2";

            transform.Find("info/info/sudu").gameObject.SetActive(false);
            transform.Find("info/info/jinbi").gameObject.SetActive(true);
            transform.Find("info/info/attack").gameObject.SetActive(false);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "x2";
        }else if (OpenType == 3)
        {
            transform.Find("titleLabel").gameObject.GetComponent<UILabel>().text = "英雄攻击+50%";

            transform.Find("info/info/sudu").gameObject.SetActive(false);
            transform.Find("info/info/jinbi").gameObject.SetActive(false);
            transform.Find("info/info/attack").gameObject.SetActive(true);
            transform.Find("info/info/Label").gameObject.GetComponent<UILabel>().text = "+50%";
        }
    }
    void MovieClick(GameObject go)
    {
        AdmobManager.Instance.ShowAd(1);
    }
    public void ADRewardBack()
    {
        // Each timer is extended when it is still positive and restarted otherwise; for example, a
        // DoubleSpeedTime of 100 becomes 100 + 10 * 60 + 1 = 701, and one at 0 becomes 601.
        if (OpenType == 1)
        {
            if (Singleton<GameData>.Instance.DoubleSpeedTime > 0)
            {
                Singleton<GameData>.Instance.DoubleSpeedTime = Singleton<GameData>.Instance.DoubleSpeedTime + 10 * 60 + 1;
            }
            else
            {
                Singleton<GameData>.Instance.DoubleSpeedTime = 10 * 60 + 1;
            }
        }
        else if (OpenType == 2)
        {
            if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
            {
                Singleton<GameData>.Instance.DoubleGoldTime = Singleton<GameData>.Instance.DoubleGoldTime + 5 * 60 + 1;
            }
            else
            {
                Singleton<GameData>.Instance.DoubleGoldTime = 5 * 60 + 1;
            }
        }
        else if (OpenType == 3)
        {
            if (Singleton<GameData>.Instance.DoubleAttackTime > 0)
            {
                Singleton<GameData>.Instance.DoubleAttackTime = Singleton<GameData>.Instance.DoubleAttackTime + 5 * 60 + 1;
            }
            else
            {
                Singleton<GameData>.Instance.DoubleAttackTime = 5 * 60 + 1;
            }
            // Hero attack is recalculated right after its timer changes.
            Singleton<Battlelogic>.Instance.ReSetHeroAtt();
        }
        // Saving happens before the panel closes, for every type.
        Singleton<GameData>.Instance.Save();
        CloseUI();
    }
    void Close(GameObject obj)
    {
        CloseUI();
    }

}
