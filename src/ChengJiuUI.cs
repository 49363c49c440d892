/*
 * Builds the achievement panel and lets the player claim tiered diamond rewards from it. Awake
 * refreshes progress through ChengjiuCheck, then clones a hidden row template once per configured
 * achievement, showing the current tier's target, progress, reward and earned stars. Clicking a
 * row's background claims the current tier. It advances the star count, refreshes that row in
 * place, adds the diamonds and starts the collect animation. Claims only set a flag, and Destroy
 * saves game data when it is set; bRedPoint reuses the same claimable test without any UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChengJiuUI : UILogicBase
{
    /// <summary>
    /// Created lazily by Instance on first access and kept for the rest of the run.
    /// </summary>
    static private ChengJiuUI _instance;
    public ChengJiuUI()
    {
    }

    static public ChengJiuUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChengJiuUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.ChengJiuUI);
    }

    /// <summary>
    /// Set by itemClick after any successful claim and read by Destroy to decide whether to save.
    /// </summary>
    bool bsave;
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, delegate (GameObject o) { CloseUI(); });
        // Runs before any row is built, so every row is drawn from the freshly updated progress.
        Singleton<GameData>.Instance.ChengjiuCheck();
        bsave = false;
        GameObject item = transform.Find("info/item").gameObject;
        Transform grid = transform.Find("info/ScrollView/Grid");
        List<ChengjiuConfig> list = Singleton<DataManager>.Instance.GetChengjiuList();
        item.SetActive(true);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(item);
            go.transform.parent = grid;
            // Reparenting keeps the world scale, so the local scale is reset to keep each clone
            // the same size as the template.
            go.transform.localScale = Vector3.one;
            // The row is named after the achievement id, and itemClick parses this name back from
            // the clicked background's parent.
            go.name = list[i].Id.ToString();
            int id = list[i].Id;
            go.transform.Find("Label").gameObject.GetComponent<UILabel>().text = list[i].Name;
            // ChengjiuStar[id] is the number of tiers already claimed, so it also indexes the
            // current tier in Neednum and Diamondnum.
            go.transform.Find("desc").gameObject.GetComponent<UILabel>().text = list[i].Desc.Replace("%s", list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString());
            for (int j = 0; j < 3; j++)
            {
                UISprite spr = go.transform.Find("star" + j).gameObject.GetComponent<UISprite>();
                // Stars below the claimed count use "c42" and the rest use "c41"; for example,
                // with 2 claimed, star0 and star1 get "c42" and star2 gets "c41".
                if (j >= Singleton<GameData>.Instance.ChengjiuStar[id])
                {
                    spr.spriteName = "c41";
                }
                else
                {
                    spr.spriteName = "c42";
                }
            }
            go.transform.Find("progressbar/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.ChengjiuData[id] + "/" + list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
            // Multiplying by 1f forces float division; for example, progress 30 against a target
            // of 50 gives a slider value of 0.6 and the label "30/50".
            go.transform.Find("progressbar").gameObject.GetComponent<UISlider>().value = Singleton<GameData>.Instance.ChengjiuData[id] * 1f / list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
            go.transform.Find("jiangli").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiangli) + "：x" + list[i].Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id]];

            mono.AddClick(go.transform.Find("bg").gameObject, itemClick);
            // A target of zero counts as no tier left, so the effect appears only when a real
            // target has been reached.
            if (Singleton<GameData>.Instance.ChengjiuData[id] >= list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]&& list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]!=0)
            {
                go.transform.Find("effect").gameObject.SetActive(true);
            }
            else
            {
                go.transform.Find("effect").gameObject.SetActive(false);
            }
            // A row with three stars and a zero target is shown as finished, with the progress
            // details hidden.
            if (Singleton<GameData>.Instance.ChengjiuStar[id] >= 3&& list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] == 0)
            {
                go.transform.Find("getLabel").gameObject.SetActive(true);
                go.transform.Find("desc").gameObject.SetActive(false);
                go.transform.Find("progressbar").gameObject.SetActive(false);
                go.transform.Find("jiangli").gameObject.SetActive(false);
            }
            else
            {
                go.transform.Find("getLabel").gameObject.SetActive(false);
                go.transform.Find("desc").gameObject.SetActive(true);
                go.transform.Find("progressbar").gameObject.SetActive(true);
                go.transform.Find("jiangli").gameObject.SetActive(true);
            }
        }
        item.SetActive(false);
    }
    public bool bRedPoint()
    {
        Singleton<GameData>.Instance.ChengjiuCheck();
        List<ChengjiuConfig> list = Singleton<DataManager>.Instance.GetChengjiuList();
        for (int i = 0; i < list.Count; i++)
        {
            int id = list[i].Id;
            if (Singleton<GameData>.Instance.ChengjiuData[id] >= list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]&& list[i].Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]>0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Does nothing unless the current tier has a positive target that the progress has reached, so
    /// repeated clicks can't claim a tier twice.
    /// </summary>
    void itemClick(GameObject go)
    {
        int id = System.Convert.ToInt32(go.transform.parent.name);
        ChengjiuConfig ChengCon = Singleton<DataManager>.Instance.GetChengjiuConfig(id);
        if (ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]>0&& Singleton<GameData>.Instance.ChengjiuData[id] >= ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]])
        {
            // The star count is increased first, so every later read in this method sees the next
            // tier, and the reward uses index star − 1.
            Singleton<GameData>.Instance.ChengjiuStar[id]++;
            // Hides the effect when there is no next tier or the progress already counted doesn't
            // reach the next target.
            if (ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]] == 0 || Singleton<GameData>.Instance.ChengjiuData[id] < ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]])
            {
                transform.Find("info/ScrollView/Grid/" + id + "/effect").gameObject.SetActive(false);
            }
            if (ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]]>0)
            {
                go.transform.parent.Find("desc").gameObject.GetComponent<UILabel>().text = ChengCon.Desc.Replace("%s", ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]].ToString());
                go.transform.parent.Find("progressbar/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.ChengjiuData[id] + "/" + ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
                go.transform.parent.Find("progressbar").gameObject.GetComponent<UISlider>().value = Singleton<GameData>.Instance.ChengjiuData[id] * 1f / ChengCon.Neednum[Singleton<GameData>.Instance.ChengjiuStar[id]];
                go.transform.parent.Find("jiangli").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jiangli) + "：x" + ChengCon.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id]];
            }
            else
            {
                go.transform.parent.Find("getLabel").gameObject.SetActive(true);
                go.transform.parent.Find("desc").gameObject.SetActive(false);
                go.transform.parent.Find("progressbar").gameObject.SetActive(false);
                go.transform.parent.Find("jiangli").gameObject.SetActive(false);
            }

            for (int j = 0; j < 3; j++)
            {
                UISprite spr = go.transform.parent.Find("star" + j).gameObject.GetComponent<UISprite>();
                if (j >= Singleton<GameData>.Instance.ChengjiuStar[id])
                {
                    spr.spriteName = "c41";
                }
                else
                {
                    spr.spriteName = "c42";
                }
            }
            // Diamondnum[star − 1] is the reward of the tier just claimed, because the count has
            // already moved on.
            Singleton<GameData>.Instance.AddDiamond(ChengCon.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id] - 1]);

            Vector3 tarpos = Vector3.zero;
            // The coin animation flies toward the LoginUI button if that panel exists, otherwise
            // toward the MainUI button, and otherwise toward the origin.
            if (LoginUI.Instance.transform != null)
            {
                tarpos = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
            }
            else if (MainUI.Instance.transform != null)
            {
                tarpos = MainUI.Instance.transform.Find("TR/Panel/Button").position;
            }
            Vector3 pos = go.transform.parent.Find("progressbar/Label").position;
            UICurrencyCollect.Instance.BoombToCollectCurrency(ChengCon.Diamondnum[Singleton<GameData>.Instance.ChengjiuStar[id] - 1], pos, tarpos);
            bsave = true;
        }
    }
    public override void Destroy()
    {
        base.Destroy();
        if (bsave)
        {
            Singleton<GameData>.Instance.Save();
            // TeamData is saved only while the LoginUI panel is absent.
            if (LoginUI.Instance.transform == null)
            {
                Singleton<TeamData>.Instance.Save();
            }
        }
        // Refreshes the main screen's red point on every close, whether or not anything was
        // claimed.
        MainUI.Instance.ChengjiuRedCheck();
    }

}
