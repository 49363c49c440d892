/*
 * Shows a popup describing one enemy: its model, name, stats, boss or level tag, up to two skills,
 * and a live HP bar. Open stores the enemy on the shared instance and then asks PanelManager to
 * build the panel. Awake reads that stored enemy, so Open must set it before the panel's Awake
 * runs. Awake hooks Update into mono.UpdateAction, which mirrors the enemy's HP each tick until it
 * reaches zero. Clicking the background closes the popup.
 */
using UnityEngine;

public class MonsterTipUI : UILogicBase
{
    /// <summary>
    /// Created lazily by Instance; the enemy passed to Open reaches Awake and Update only through
    /// this shared object.
    /// </summary>
    private static MonsterTipUI _instance;
    /// <summary>
    /// Set by Open and read by Awake and by every Update call.
    /// </summary>
    private Enemy enemy;
    /// <summary>
    /// Slider on info/funcbar whose value is copied from the enemy's own HpBar on each Update.
    /// </summary>
    private UISlider hpbar;
    public MonsterTipUI()
    {
    }
    public static MonsterTipUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MonsterTipUI();
            }
            return _instance;
        }
    }
    public void Open(Enemy e)
    {
        this.enemy = e;
        PanelManager.Instance.CreatePanel(EUILogicType.MonsterTipUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // Clicking the background closes the popup.
        mono.AddClick(transform.Find("bg").gameObject, (GameObject obj) =>
        {
            this.CloseUI();
        });

        mono.SetUITexture(transform.Find("info/model").gameObject.GetComponent<UITexture>(), enemy.mConfig.Model);
        transform.Find("info/name").gameObject.GetComponent<UILabel>().text = enemy.mConfig.Name;
        transform.Find("info/att/1").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.HP) + "/" + Function.GetNumShowStr(enemy.MaxHp);
        transform.Find("info/att/2").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Attack);
        transform.Find("info/att/3").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Defense);
        transform.Find("info/att/4").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Exp);
        transform.Find("info/att/5").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.Gold);
        // Bosses show the boss marker, the text "Boss" in place of the level, and a red name;
        // other enemies hide the marker and show "Lv." plus Level in white.
        if (enemy.bBoss)
        {
            transform.Find("info/funcbar/boss").gameObject.SetActive(true);
            transform.Find("info/name/level").gameObject.GetComponent<UILabel>().text = "Boss";
            transform.Find("info/name").gameObject.GetComponent<UILabel>().color = Color.red;
        }
        else
        {
            transform.Find("info/funcbar/boss").gameObject.SetActive(false);
            transform.Find("info/name/level").gameObject.GetComponent<UILabel>().text = "Lv." + enemy.Level;
            transform.Find("info/name").gameObject.GetComponent<UILabel>().color = Color.white;
        }
        hpbar = transform.Find("info/funcbar").gameObject.GetComponent<UISlider>();
        // From here on, mono calls Update each tick until Update clears this action.
        mono.UpdateAction = Update;
        // The layout depends on skill count: one skill uses the single skill1 slot, two or more
        // use the skill group and show only the first two, and none hides both.
        if (enemy.skillManager.SkillList.Count == 1)
        {
            transform.Find("info/skill").gameObject.SetActive(false);
            transform.Find("info/skill1").gameObject.SetActive(true);
            initSkill(transform.Find("info/skill1/1"), enemy.skillManager.SkillList[0].SkillID);
        }
        else if (enemy.skillManager.SkillList.Count >= 2)
        {
            transform.Find("info/skill").gameObject.SetActive(true);
            transform.Find("info/skill1").gameObject.SetActive(false);
            initSkill(transform.Find("info/skill/1"), enemy.skillManager.SkillList[0].SkillID);
            initSkill(transform.Find("info/skill/2"), enemy.skillManager.SkillList[1].SkillID);
        }
        else
        {
            transform.Find("info/skill").gameObject.SetActive(false);
            transform.Find("info/skill1").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// config.Color indexes both the SkillColorStr name prefix and the SkillColor icon tint.
    /// </summary>
    private void initSkill(Transform parent, int skillid)
    {
        SkillConfig config = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
        string name = BattleConfig.SkillColorStr[config.Color] + config.Name;
        parent.Find("name").gameObject.GetComponent<UILabel>().text = name;
        parent.Find("desc").gameObject.GetComponent<UILabel>().text = config.Describe;
        UISprite icon = parent.Find("icon/Sprite").gameObject.GetComponent<UISprite>();
        icon.color = BattleConfig.SkillColor[config.Color];
        mono.SetUITexture(parent.Find("icon/Texture").gameObject.GetComponent<UITexture>(), HeroInfoUI.Instance.GetSkillIcon(config));
        // Cd and Ad are scaled by 0.1 before display, so a Cd of 25 shows as 2.5 followed by "s".
        parent.Find("cd/c1").gameObject.GetComponent<UILabel>().text = "冷却" + config.Cd * 0.1f + "s";
        parent.Find("cd/c2").gameObject.GetComponent<UILabel>().text = "前摇" + config.Ad * 0.1f + "s";
    }

    public void Update()
    {
        hpbar.value = enemy.HpBar.value;
        // At zero HP, Update unhooks itself so it is not called again and pins the bar at 0.
        if (enemy.HP == 0)
        {
            mono.UpdateAction = null;
            hpbar.value = 0;
            hpbar.AimValue = -1;
        }
        // The HP text is still written on the zero-HP call, so the label ends at 0 over MaxHp.
        transform.Find("info/att/1").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(enemy.HP) + "/" + Function.GetNumShowStr(enemy.MaxHp);
        
    }

}
