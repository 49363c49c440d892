/*
 * Shows a popup with a hero's name, icon and description, looked up in the hero config by the id
 * that Open stores; tapping the background closes it.
 */
using UnityEngine;

public class HeroTipUI : UILogicBase
{
    static HeroTipUI _instance;
    public static HeroTipUI Instance
    {
        get
        {
            if (_instance == null) _instance = new HeroTipUI();
            return _instance;
        }
    }
    private int heroid;
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="id"></param>
    public void Open(int id)
    {
        this.heroid = id;
        PanelManager.Instance.CreatePanel(EUILogicType.HeroTipUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        HeroConfig Hero = Singleton<DataManager>.Instance.GetHeroData(heroid);
        transform.Find("title").gameObject.GetComponent<UILabel>().text = Hero.Name;
        mono.AddClick(transform.Find("bg").gameObject,delegate(GameObject obj ) {
            this.CloseUI();
        });
        string PlayerIconPath = Hero.Icon;
        mono.SetUITexture(transform.Find("model/Texture").gameObject.GetComponent<UITexture>(),PlayerIconPath);
        transform.Find("desc").gameObject.GetComponent<UILabel>().text = Hero.Desc;
        var tp = transform.Find("desc").gameObject.GetComponent<TypewriterEffect>();
        // The typewriter gets the full text and is then reset, so the description types out from
        // the start each time the popup opens.
        tp.SetFullText(Hero.Desc);
        tp.ResetToBeginning();
    }
}
