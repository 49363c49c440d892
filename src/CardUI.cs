/*
 * Shows the player's card collection sorted by quality and then count, one row per CardData with
 * per-card and total attribute values. Sorting uses sortList, which looks up each card's
 * ItemConfig, and reorders GameData.Instance.CardList itself. A hidden tap sequence on the info
 * label grants 200 diamonds once, recorded under the cardcaidan PlayerPrefs key.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//卡片合集
public class CardUI : UILogicBase
{
    private static CardUI _instance;
    public CardUI()
    {
    }
    public static CardUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CardUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.CardUI);
    }
    /// <summary>
    /// clickindex counts consecutive quick taps on the info label and clicktime holds the time of
    /// the last tap.
    /// </summary>
    private int clickindex = 0;//彩蛋
    private float clicktime = 0;//彩蛋
    private int tipindex = 0;//彩蛋
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, delegate(GameObject o) {
            CardAttUI.Instance.Open();
        });
        //加载所有卡片
        GameObject o_item = transform.Find("info/item").gameObject;
        Transform parent = transform.Find("info/ScrollView/Grid");
        List<CardData> cards = GameData.Instance.CardList;
        //按照品质和数量从大到小排序
        cards.Sort(sortList);
        for (int i = 0; i < cards.Count; i++)
        {
            GameObject b_item = GameObject.Instantiate(o_item) as GameObject;
            b_item.transform.parent = parent;
            b_item.transform.localScale = Vector3.one;//设置大小
            ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(cards[i].CardID);
            b_item.transform.Find("name").gameObject.GetComponent<UILabel>().text = itemconfig.Name;
            string add = string.Empty;
            // Types 3 and below show plain numbers and higher types get a percent sign, matching
            // the boss result screen.
            if (itemconfig.Att_type <= 3)
            {}
            else
            {
                add = "%";
            }
            b_item.transform.Find("att").gameObject.GetComponent<UILabel>().text = itemconfig.Att_value + add;//单属性
            // The total is the single value times the count, so value 5 with 3 cards shows 15.
            b_item.transform.Find("allatt").gameObject.GetComponent<UILabel>().text = (itemconfig.Att_value * cards[i].num) + add;//总属性
            b_item.transform.Find("num").gameObject.GetComponent<UILabel>().text = "x" + cards[i].num.ToString();
            b_item.transform.Find("Texture/quality").gameObject.GetComponent<UISprite>().spriteName = "q" + (itemconfig.Quality + 1).ToString();
            b_item.transform.Find("Texture/Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (itemconfig.Quality + 1).ToString();
            UITexture icon = b_item.transform.Find("Texture").gameObject.GetComponent<UITexture>();
            mono.SetUITexture(icon, itemconfig.Icon);
        }
        parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
        o_item.SetActive(false);
        clickindex = 0;
        mono.AddClick(transform.Find("info/Label").gameObject, delegate (GameObject obj)
        {
            // A tap counts only if it comes less than 0.5 s after the previous one, and a slower
            // tap resets the count. The first tap just records its time, so seven quick taps bring
            // clickindex to 6.
            if (UnityEngine.Time.time - clicktime < 0.5f) {
                clickindex++;
                if (clickindex >= 6)
                {
                    //彩蛋
                    int caidan = PlayerPrefs.GetInt("cardcaidan");
                    // The reward is granted only while the cardcaidan key is not 1, and the key is
                    // set to 1 before paying so later sequences give nothing.
                    if (caidan != 1)
                    {
                        clickindex = 0;
                        //中间掉钻石
                        PlayerPrefs.SetInt("cardcaidan", 1);
                        Vector3 po = Vector3.zero;
                        // po uses the TR/Panel/Button position of LoginUI if its transform exists,
                        // else that of MainUI, else stays at the zero vector.
                        if (LoginUI.Instance.transform != null)
                        {
                            po = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
                        }
                        else if (MainUI.Instance.transform != null)
                        {
                            po = MainUI.Instance.transform.Find("TR/Panel/Button").position;
                        }
                        Vector3 endpos = transform.Find("info/Label").position;
                        // The effect gets the label position and that button position, and the 200
                        // diamonds are added and saved right away.
                        UICurrencyCollect.Instance.BoombToCollectCurrency(200, endpos, po);
                        GameData.Instance.AddDiamond(200);
                        GameData.Instance.Save();
                    }
                }
            }
            else
            {
                clickindex = 0;
            }
            clicktime = UnityEngine.Time.time;
        });
    }
    private void Close(GameObject obj)
    {
        CloseUI();
    }
    //按照品质和数量从大到小排序
    private int sortList(CardData a, CardData b)
    {
        ItemConfig ia = Singleton<DataManager>.Instance.GetItemConfig(a.CardID);
        ItemConfig ib = Singleton<DataManager>.Instance.GetItemConfig(b.CardID);
        if (ia.Quality < ib.Quality)
        {
            return 1;
        }
        else if (ia.Quality > ib.Quality)
        {
            return -1;
        }
        else
        {
            //卡数量多少
            if (a.num < b.num)
            {
                return 1;
            }
            else if (a.num > b.num)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
