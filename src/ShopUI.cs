/*
 * Runs a shop panel with two grids of four offers each, kept in GameData's freeShopItem and
 * cardShopItem lists. When the shop timer has run out, init rolls new offers and saves them. It
 * then clones a template row per offer, names each clone by its list index, and wires its button.
 * The click handlers read that index back from the row name. Free rows call ShowAd, and
 * AdRearadBack later grants the reward for the row stored by the click. Card rows are bought
 * directly with diamonds, at a price set by item quality.
 */
using System;
using UnityEngine;

public class ShopUI : UILogicBase
{
    /// <summary>
    /// Lazily created shared instance; Open only asks PanelManager for the panel, which then calls
    /// Awake on this logic object.
    /// </summary>
    private static ShopUI _instance;
    private GameObject lastADItemObj;

    //构造函数
    public ShopUI()
    {

    }

    //获取单列实例
    public static ShopUI Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new ShopUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ShopUI);
    }


    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        openEffect();
        //添加单击监听
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        init();

        // Both countdowns are set after init so they show the time left after any refresh that
        // init has just started through updateShopTime.
        UILabelTimeUpDownCount countdown = transform.Find("ScrollView/info/shop1/time").gameObject.GetComponent<UILabelTimeUpDownCount>();
         countdown.SetTimeDown(Singleton<GameData>.Instance.GetShopLeftTime());
     
         countdown = transform.Find("ScrollView/info/shop2/time").gameObject.GetComponent<UILabelTimeUpDownCount>();
         countdown.SetTimeDown(Singleton<GameData>.Instance.GetShopLeftTime());


    }

    void init()
    {

        // A left time of zero or below means the offers have expired. The timer is restarted, both
        // lists are replaced with four fresh offers each, and the result is saved, so reopening
        // the shop keeps the same offers until the time runs out again.
        if (Singleton<GameData>.Instance.GetShopLeftTime() <= 0)
        {

            Singleton<GameData>.Instance.updateShopTime();
            Singleton<GameData>.Instance.freeShopItem.Clear();
            Singleton<GameData>.Instance.cardShopItem.Clear();

            for (int i = 0; i < 4; i++ )
            {
                Singleton<GameData>.Instance.freeShopItem.Add(createFreeShopItem());
            }
            for (int i = 0; i < 4; i++)
            {
                Singleton<GameData>.Instance.cardShopItem.Add(createCardShopItem());
            }
             
            Singleton<GameData>.Instance.Save();

        }


        // The template row is switched on while it is cloned so the copies start active, and it is
        // hidden again at the end.
        GameObject myitem = transform.Find("item").gameObject;
        myitem.SetActive(true);

        Transform trans_ui_gride = transform.Find("ScrollView/info/shop1/Grid");
        // Clearing the grid first stops rows from a previous opening from piling up.
        GlobalFunction.ClearChild(trans_ui_gride);
        for (int i = 0; i < Singleton<GameData>.Instance.freeShopItem.Count; i++)
        {
            GameObject go = GameObject.Instantiate(myitem) as GameObject;
            go.transform.parent = trans_ui_gride;
            go.transform.localScale = Vector3.one;
            // The row name is its index in the list, and the click handlers turn it back into an
            // index with Convert.ToInt32.
            go.name = i.ToString();
            initItem(go, Singleton<GameData>.Instance.freeShopItem[i], true);
            mono.AddClick(go.transform.Find("Sprite1/Button").gameObject, freeItemClick);

        }
        // Asks UIGrid to lay out the newly added rows again.
        trans_ui_gride.gameObject.GetComponent<UIGrid>().repositionNow = true;


        trans_ui_gride = transform.Find("ScrollView/info/shop2/Grid");
        GlobalFunction.ClearChild(trans_ui_gride);
        for (int i = 0; i < Singleton<GameData>.Instance.cardShopItem.Count; i++)
        {
            GameObject go = GameObject.Instantiate(myitem) as GameObject;
            go.transform.parent = trans_ui_gride;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            initItem(go, Singleton<GameData>.Instance.cardShopItem[i], false);
            mono.AddClick(go.transform.Find("Sprite2/Button").gameObject, cardItemClick);

        }
        trans_ui_gride.gameObject.GetComponent<UIGrid>().repositionNow = true;

        myitem.SetActive(false);

    }

    //点击有广告的物品

    void freeItemClick(GameObject go)
    {
        // Kept so AdRearadBack knows which row the reward is for; each new click replaces it.
        lastADItemObj = go;
        // The button sits at row/Sprite1/Button, so parent.parent is the row and its name is the
        // list index.
        int shopItemIndex = Convert.ToInt32(go.transform.parent.parent.name);

        //道具已经购买，什么也不做
        if (Singleton<GameData>.Instance.freeShopItem[shopItemIndex].bBuy)
        {
            return;
        }

        AdmobManager.Instance.ShowAd(2);

    }


    /// <summary>
    /// Works on the row stored by the most recent freeItemClick, so it can only run after that call
    /// has set lastADItemObj.
    /// </summary>
    public void AdRearadBack()
    {
        GameObject go = lastADItemObj;

        int itemID = Convert.ToInt32(go.transform.parent.parent.name);

        go.transform.parent.parent.Find("card").gameObject.SetActive(false);
        go.transform.parent.parent.Find("gold").gameObject.SetActive(false);
        go.transform.parent.parent.Find("diamond").gameObject.SetActive(false);
        // Hides every reward display and shows haveLabel, then turns off the buttons'
        // UIButtonPosition. This matches how initItem draws a bought row.
        go.transform.parent.parent.Find("haveLabel").gameObject.SetActive(true);

        go.transform.parent.parent.Find("Sprite1/Button/movie").gameObject.SetActive(false);
        go.transform.parent.parent.Find("Sprite2/Button/Label").gameObject.SetActive(false);
        go.transform.parent.parent.Find("Sprite1/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;
        go.transform.parent.parent.Find("Sprite2/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;

        Singleton<GameData>.Instance.freeShopItem[itemID].bBuy = true;
        if (Singleton<GameData>.Instance.freeShopItem[itemID].Type == 1)
        {
            Vector3 startPos = Vector3.zero;
            // The diamond animation flies toward the button of whichever of LoginUI or MainUI has
            // a transform, checking LoginUI first. If neither has one, it falls back to the world
            // origin.
            if (LoginUI.Instance.transform != null)
            {
                startPos = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
            }
            else if (MainUI.Instance.transform != null)
            {
                startPos = MainUI.Instance.transform.Find("TR/Panel/Button").position;
            }
            Vector3 popPos = go.transform.parent.parent.Find("diamond").position;
            UICurrencyCollect.Instance.BoombToCollectCurrency(Singleton<GameData>.Instance.freeShopItem[itemID].num, popPos, startPos);

            // The diamonds are added and saved one second later, once the collect animation has
            // had time to play. The timer disposes its own tick so it fires only once.
            Singleton<TimerManager>.Instance.Schedule(1.0f, delegate(Timer timer)

            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                Singleton<GameData>.Instance.AddDiamond(Singleton<GameData>.Instance.freeShopItem[itemID].num);
                Singleton<GameData>.Instance.Save();
            }
            , true);
        }
        else
        {
            // Type 2 rewards are cards: the card is added, shown in ShowCardUI, and hero
            // attributes are recalculated.
            Singleton<GameData>.Instance.AddCard(Singleton<GameData>.Instance.freeShopItem[itemID].ID);
            ShowCardUI.Instance.Open(Singleton<GameData>.Instance.freeShopItem[itemID].ID);
            Singleton<Battlelogic>.Instance.ReSetHeroAtt();
        }

    }






    //点击卡片
    void cardItemClick(GameObject go)
    {
        int shopItemIndex = Convert.ToInt32(go.transform.parent.parent.name);

        if (Singleton<GameData>.Instance.cardShopItem[shopItemIndex].bBuy)
        {
            return;
        }

        ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(Singleton<GameData>.Instance.cardShopItem[shopItemIndex].ID);
        // The price comes from quality: 1 costs 12, 2 costs 15, 3 costs 18, and any other value
        // keeps 12. initItem repeats this table for the price label, so the two must change
        // together.
        int costDiamond = 12;
        if (itemconfig.Quality == 1)
        {
            costDiamond = 12;
        }
        else if (itemconfig.Quality == 2)
        {
            costDiamond = 15;
        }
        else if (itemconfig.Quality == 3)
        {
            costDiamond = 18;
        }

        // A purchase goes through only if the balance covers the price. For example, 14 diamonds
        // can buy a quality 2 card at 15 only after gaining at least 1 more.
        if (Singleton<GameData>.Instance.GetDiamond() >= costDiamond)
        {

            Singleton<GameData>.Instance.UseDiamond(costDiamond);

            go.transform.parent.parent.Find("card").gameObject.SetActive(false);
            go.transform.parent.parent.Find("gold").gameObject.SetActive(false);
            go.transform.parent.parent.Find("haveLabel").gameObject.SetActive(true);

            Singleton<GameData>.Instance.cardShopItem[shopItemIndex].bBuy = true;
            Singleton<GameData>.Instance.AddCard( Singleton<GameData>.Instance.cardShopItem[shopItemIndex].ID);
            go.transform.parent.parent.Find("Sprite1/Button/movie").gameObject.SetActive(false);
            go.transform.parent.parent.Find("Sprite2/Button/Label").gameObject.SetActive(false);
            go.transform.parent.parent.Find("Sprite1/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;
            go.transform.parent.parent.Find("Sprite2/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;

            ShowCardUI.Instance.Open(Singleton<GameData>.Instance.cardShopItem[shopItemIndex].ID);
            Singleton<Battlelogic>.Instance.ReSetHeroAtt();
            AudioTools.PlaySound("Drop_Gem_01_soundpkg", 1.0f, 1.0f);
        }
        else
        {
            // If there are too few diamonds, nothing changes except a red message built from
            // Language.zhanshibuzu.
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
        }
    }




    /// <summary>
    /// Draws one row from its ShopItem. A bought item shows only haveLabel with the buttons
    /// disabled. Otherwise it shows the diamond amount (Type 1) or the card (Type 2). bfree decides
    /// whether the free button (Sprite1) or the priced button (Sprite2) is shown.
    /// </summary>
    void initItem(GameObject go, ShopItem item, bool bfree)
    {
        if (item.bBuy)
        {
            go.transform.Find("haveLabel").gameObject.SetActive(true);
            go.transform.Find("Sprite1/Button/movie").gameObject.SetActive(false);
            go.transform.Find("Sprite2/Button/Label").gameObject.SetActive(false);
            go.transform.Find("gold").gameObject.SetActive(false);
            go.transform.Find("card").gameObject.SetActive(false);
            go.transform.Find("Sprite1/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;
            go.transform.Find("Sprite2/Button").gameObject.GetComponent<UIButtonPosition>().enabled = false;
        }
        else
        {
            go.transform.Find("haveLabel").gameObject.SetActive(false);
            if (item.Type == 1)
            {
                go.transform.Find("gold").gameObject.SetActive(false);
                go.transform.Find("card").gameObject.SetActive(false);
                go.transform.Find("diamond").gameObject.SetActive(true);
                go.transform.Find("diamond/Label").gameObject.GetComponent<UILabel>().text = item.num.ToString();
            }
            else if (item.Type == 2)
            {
                go.transform.Find("gold").gameObject.SetActive(false);
                go.transform.Find("card").gameObject.SetActive(true);
                go.transform.Find("diamond").gameObject.SetActive(false);
                ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(item.ID);

                string skillString = itemconfig.Name;
                // An Att_type of 3 or below shows the raw value, and higher types add a percent
                // sign. For example, name "X", value 10 and type 5 give "X 10%".
                if (itemconfig.Att_type <= 3)
                {
                    skillString = skillString + " " + itemconfig.Att_value;
                }
                else
                {
                    skillString = skillString + " " + itemconfig.Att_value + "%";
                }

                go.transform.Find("card/Label").gameObject.GetComponent<UILabel>().text = skillString; ;
                // Frame sprites are named from quality plus one, so quality 2 uses "q3" and "qq3".
                go.transform.Find("card").gameObject.GetComponent<UISprite>().spriteName = "q" + (itemconfig.Quality + 1);
                go.transform.Find("card/Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (itemconfig.Quality + 1);
                UITexture uitexture = go.transform.Find("card/Texture").gameObject.GetComponent<UITexture>();
                mono.SetUITexture(uitexture, itemconfig.Icon);


            }
        }
        if (bfree)
        {
            go.transform.Find("Sprite1").gameObject.SetActive(true);
            go.transform.Find("Sprite2").gameObject.SetActive(false);
        }
        else
        {
            go.transform.Find("Sprite1").gameObject.SetActive(false);
            go.transform.Find("Sprite2").gameObject.SetActive(true);
            //求价格
            if (item.Type == 2)
            {
                ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(item.ID);
                int costDiamond = 12;
                if (itemconfig.Quality == 1)
                {
                    costDiamond = 12;
                }
                else if (itemconfig.Quality == 2)
                {
                    costDiamond = 15;
                }
                else if (itemconfig.Quality == 3)
                {
                    costDiamond = 18;
                }
                go.transform.Find("Sprite2/Button/Label").gameObject.GetComponent<UILabel>().text = costDiamond.ToString();
            }
        }
    }


    ShopItem createFreeShopItem()
    {
        // Free offers are diamonds when the GetRandomPCT roll is below 25. Otherwise they are a
        // random card from the item table.
        int rn = BattleFuncion.GetRandomPCT();
        ShopItem item = new ShopItem();
        if (rn < 25)
        {
            item.Type = 1;
            item.ID = 1;
            item.num = BattleFuncion.GetRandom(22, 35);
            
        }
        else
        {
            ItemConfigTable itemTable=Singleton<DataManager>.Instance.GetItemTable();
            // The index is drawn from 0 to Count - 1, so the table must not be empty.
            int index = BattleFuncion.GetRandom(0, itemTable.Data.Count - 1);
            item.Type = 2;
            item.ID = itemTable.Data[index].Id;
            item.num = 1;
        }
        item.bBuy = false;
        return item;
        
    }

    /// <summary>
    /// Card shop offers are always a single random card from the item table, never diamonds.
    /// </summary>
    ShopItem createCardShopItem()
    {
        ShopItem item = new ShopItem();
        ItemConfigTable itemTable = Singleton<DataManager>.Instance.GetItemTable();
        int index = BattleFuncion.GetRandom(0, itemTable.Data.Count - 1);
        item.Type = 2;
        item.ID = itemTable.Data[index].Id;
        item.num = 1;
        item.bBuy = false;
        return item;
    }

    void openEffect()
    {


    }

    void Close(GameObject obj)
    {
        CloseUI();
    }

}
