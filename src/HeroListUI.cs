/*
 * Builds a scrolling hero roster: owned heroes come first, then every configured hero the player
 * does not own, each cloned from one template item. Each clone is named by its hero id, and that
 * name is how both the click handler and UnLockHero find the hero again. Opening plays slide-in
 * tweens, and closing fades the panel out before releasing it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 英雄列表
/// </summary>
public class HeroListUI : UILogicBase
{
    static HeroListUI _instance;
    public static HeroListUI Instance
    {
        get
        {
            // Created on first access; the same logic object is reused every time the panel opens.
            if (_instance == null) _instance = new HeroListUI();
            return _instance;
        }
    }
    /// <summary>
    /// 打开英雄列表
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.HeroListUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        this.openEffect();
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject,Close);
        InitHeroList();
    }
    /// <summary>
    /// 创建英雄Item
    /// </summary>
    private void InitHeroList()
    {
        List<int> haveList = Singleton<GameData>.Instance.GetMyHeros();
        GameObject item1 = transform.Find("info/ScrollView/Grid/item").gameObject;
        Transform grid = transform.Find("info/ScrollView/Grid");
        // The template is switched on while cloning so every copy starts active, then switched off
        // at the end so only the copies show.
        item1.SetActive(true);
        for (int i=0;i<haveList.Count;i++)
        {
            GameObject go = GameObject.Instantiate(item1) as GameObject;
            go.transform.parent = grid;
            this.initItem(go,true,haveList[i]);
        }
        List<HeroConfig> allList = Singleton<DataManager>.Instance.GetHeroList();
        for (int i = 0; i < allList.Count; i++)
        {
            // Owned heroes were added in the first pass, so this pass keeps only the locked ones
            // and no hero is listed twice.
            if(!Singleton<GameData>.Instance.BHaveHero(allList[i].Id))
            {
                GameObject go = GameObject.Instantiate(item1) as GameObject;
                go.transform.parent = grid;
                this.initItem(go, false, allList[i].Id);
            }
        }
        item1.SetActive(false);
        // Asks the NGUI grid to lay out its children again, since the clones were parented without
        // positions.
        grid.gameObject.GetComponent<UIGrid>().repositionNow=true;
    }
    /// <summary>
    /// 初始化英雄Item
    /// </summary>
    /// <param name="go"></param>
    /// <param name="bhave"></param>
    /// <param name="heroid"></param>
    private void initItem(GameObject go,bool bhave,int heroid)
    {
        // Setting transform.parent keeps the world scale, so the local scale is reset to stop
        // clones inheriting a distorted size.
        go.transform.localScale = Vector3.one;
        // itemClick parses this id back out of the name, and UnLockHero uses it as the lookup
        // path.
        go.name = heroid.ToString();
        mono.AddClick(go, itemClick);
        HeroConfig hero= Singleton<DataManager>.Instance.GetHeroData(heroid);
        UITexture tex = go.transform.Find("model/Texture").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(tex, hero.Icon);
        if (bhave==false)
        {
            go.transform.Find("lock").gameObject.SetActive(true);
            go.transform.Find("level").gameObject.SetActive(false);
            // A locked hero gets a grey frame and a black icon, which reads as a silhouette; the
            // level label is hidden in both branches.
            go.GetComponent<UISprite>().color = new Color(200/255f,200/255f,200/255f);
            tex.color = Color.black;
        }
        else
        {
            go.transform.Find("lock").gameObject.SetActive(false);
            go.transform.Find("level").gameObject.SetActive(false);
            go.transform.Find("model").localPosition=new Vector3(-8,-108,0);
            go.GetComponent<UISprite>().color = Color.white;
            tex.color = Color.white;
        }
        go.transform.Find("name").gameObject.GetComponent<UILabel>().text = hero.Name;

    }
    /// <summary>
    /// 打开详细界面
    /// </summary>
    /// <param name="go"></param>
    private void itemClick(GameObject go)
    {
        // Throws a format exception if the name is not numeric, so item names must stay as
        // initItem writes them.
        int heroId = Convert.ToInt32(go.name);
        HeroInfoUI.Instance.Open(heroId,true);
    }
    /// <summary>
    /// 打开动画
    /// </summary>
    private void openEffect()
    {
        TweenPosition tp = transform.Find("info").gameObject.GetComponent<TweenPosition>();
        // The list rises from 500 units below, while the bottom bar rises from 200 units below
        // after a 0.15 second delay.
        tp.from=new Vector3(0,-500,0);
        tp.to=Vector3.zero;
        tp.ResetToBeginning();
        tp.PlayForward();
        TweenPosition tp2 = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        tp2.from=new Vector3(0,-200,0);
        tp2.to=Vector3.zero;
        tp2.delay=0.15f;
        tp2.ResetToBeginning();
        tp2.PlayForward();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="obj"></param>
    private void Close(GameObject obj)
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        ta.from = 1f;
        ta.to = 0f;
        ta.ResetToBeginning();
        ta.Play();
        // CloseUI runs 0.2 seconds later so the fade-out can play before the panel goes away.
        mono.BehaviourInvoke(()=>{CloseUI();},0.2f);
    }
    /// <summary>
    /// 解锁英雄
    /// </summary>
    /// <param name="heroid"></param>
    public void UnLockHero(int heroid)
    {
        // Returns quietly when the panel is not open; otherwise it redraws the matching item in
        // place as owned.
        if (gameObject == null) return;
        this.initItem(transform.Find("info/ScrollView/Grid/" + heroid).gameObject, true, heroid);
    }
}
