/*
 * Displays one card in a popup panel. Open stores the card id before the panel is created, and
 * Awake then fills in the name, quality frame and label, icon, and attribute value from that
 * card's ItemConfig. The collect button fires HeroRefresh_event and closes the panel.
 */
using UnityEngine;

public class ShowCardUI : UILogicBase
{
    private static ShowCardUI _instance;
    private int cardID;
    //构造函数
    public ShowCardUI()
    {

    }

    //获取单列实例
    public static ShowCardUI Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new ShowCardUI();
            }
            return _instance;
        }
    }

    public void Open(int id)
    {
        // This must be set before CreatePanel, because Awake reads cardID to pick the config.
        cardID = id;
        PanelManager.Instance.CreatePanel(EUILogicType.ShowCardUI);
    }


    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        //添加单击监听
 
        mono.AddClick(transform.Find("info/shouji/Button").gameObject, (GameObject o) => {
            // Fires the hero refresh event before closing so the new card's effect is applied;
            // 100000 is passed as given.
            Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefresh_event, 100000);//刷新一次属性
            CloseUI();
        });


        ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(cardID);
        transform.Find("info/card/name").gameObject.GetComponent<UILabel>().text = itemconfig.Name + ":";
        transform.Find("info/card/quality").gameObject.GetComponent<UISprite>().spriteName = "q" + (itemconfig.Quality + 1);
        transform.Find("info/card/quality/Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (itemconfig.Quality + 1);
        UITexture cardIcontext = transform.Find("info/card").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(cardIcontext, itemconfig.Icon);

        string quality = string.Empty;
        // Quality plus one picks the text: 2 uses putong, 3 uses xiyou, and 4 uses chuangshuo. Any
        // other value leaves it empty, which shows as "[]".
        if (itemconfig.Quality + 1 == 2)
        {
            quality = Language.GetLanguage(Language.putong);
        } 
        else if (itemconfig.Quality + 1 == 3)
        {
            quality = Language.GetLanguage(Language.xiyou);
        }
        else if (itemconfig.Quality + 1 == 4)
        {
            quality = Language.GetLanguage(Language.chuangshuo);
        }
        // SkillColor is indexed by quality plus one, the same offset used for the sprite names.
        transform.Find("info/card/q").gameObject.GetComponent<UILabel>().color = BattleConfig.SkillColor[itemconfig.Quality + 1];
        transform.Find("info/card/q").gameObject.GetComponent<UILabel>().text = "[" + quality + "]";

        transform.Find("info/shouji").gameObject.GetComponent<UISprite>().alpha = 0.0f;
        string skillString = string.Empty;
        // As in the shop rows, an Att_type of 3 or below shows the plain value, and higher types
        // add a percent sign.
        if (itemconfig.Att_type <= 3)
        {
            skillString = itemconfig.Att_value.ToString();
        }
        else
        {
            skillString = itemconfig.Att_value + "%";
        }

        transform.Find("info/card/name/Label").gameObject.GetComponent<UILabel>().text = skillString; ;
       
    }



}
