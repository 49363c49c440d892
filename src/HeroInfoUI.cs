/*
 * Builds a hero detail panel with level, stats, a skill list and two equipped-skill slots, plus
 * buttons to level up with gold, learn skills with skill points, reset skills, open talents or
 * unlock a hero the player does not own with diamonds. An Open overload stores the hero id, an
 * optional battle hero and the hero data, then asks PanelManager to create the panel. Awake reads
 * those fields to build the view, so they must be set before the panel is created. When hero data
 * exists outside the login view, UpdateUI runs as the per-frame update and rebuilds the skill rows
 * whenever the level has risen past lastlevel. Skill changes are written straight into the hero
 * data's EquipSkillID array and announced through GameEventMgr refresh events.
 */
using System;
using UnityEngine;

public class HeroInfoUI : UILogicBase
{
	/// <summary>
	/// Created on first access and then reused, so the fields below carry over between openings;
	/// each Open overload resets the ones Awake depends on.
	/// </summary>
	private static HeroInfoUI _instance;

	public static HeroInfoUI Instance
	{
		get
		{
			if (HeroInfoUI._instance == null)
			{
				HeroInfoUI._instance = new HeroInfoUI();
			}
			return HeroInfoUI._instance;
		}
	}

	/// <summary>
	/// Opens by id alone with no hero data, so Awake shows config-based values and never installs
	/// UpdateUI. Passing blogin as true selects the login view, which hides the upgrade and talent
	/// buttons and the equipped-skill slots.
	/// </summary>
	public void Open(int id, bool blogin = false)
	{
		this.bHero = null;
		this.heroID = id;
		this.bLoginShow = blogin;
		this.herodata = null;
		PanelManager.Instance.CreatePanel(EUILogicType.HeroInfoUI);
	}

	/// <summary>
	/// With a battle hero, its own data and live HP, attack and defense are shown. Without one, the
	/// data is looked up in TeamData by id.
	/// </summary>
	public void Open(BHero hero, int id)
	{
		this.bHero = hero;
		this.bLoginShow = false;
		this.heroID = id;
		if (this.bHero == null)
		{
			this.herodata = Singleton<TeamData>.Instance.GetHeroDataByID(id);
		}
		else
		{
			this.herodata = this.bHero.heroData;
		}
		PanelManager.Instance.CreatePanel(EUILogicType.HeroInfoUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		this.openEffect();
		this.mono.AddClick(base.transform.Find("B/info/Sprite2/Button").gameObject, this.Close);
		this.mono.AddClick(base.transform.Find("B/info/Sprite1/Button").gameObject, this.LevelUpClick);
		this.levelUpUseLabel = base.transform.Find("B/info/Sprite1/Button/use/Label").gameObject.GetComponent<UILabel>();
		// Ownership is read once here and picks either the owned layout or the locked layout
		// below.
		this.bhave = Singleton<GameData>.Instance.BHaveHero(this.heroID);
		this.levelLabel = base.transform.Find("info/hero/level").gameObject.GetComponent<UILabel>();
		this.expLabel = base.transform.Find("info/hero/exp").gameObject.GetComponent<UILabel>();
		this.hpLabel = base.transform.Find("info/hero/att/1").gameObject.GetComponent<UILabel>();
		this.attackLabel = base.transform.Find("info/hero/att/2").gameObject.GetComponent<UILabel>();
		this.defenceLabel = base.transform.Find("info/hero/att/3").gameObject.GetComponent<UILabel>();
		this.skillPointLabel = base.transform.Find("info/hero/skillpoint/point").gameObject.GetComponent<UILabel>();
		this.mono.AddClick(base.transform.Find("info/hero/skillpoint/btn/Button").gameObject, this.ReSetSkill);
		this.mono.AddClick(base.transform.Find("B/info/Sprite3/Button").gameObject, delegate(GameObject o)
		{
			HeroTalentUI.Instance.Open(this.heroID);
		});
		this.heroconfig = Singleton<DataManager>.Instance.GetHeroData(this.heroID);
		UITexture modelTexture = base.transform.Find("info/hero/model/Texture").gameObject.GetComponent<UITexture>();
		if (this.bhave)
		{
			if (this.bLoginShow)
			{
				base.transform.Find("B/info/Sprite1").gameObject.SetActive(false);
				base.transform.Find("B/info/Sprite3").gameObject.SetActive(false);
				base.transform.Find("info/hero/skill").gameObject.SetActive(false);
			}
			else
			{
				base.transform.Find("B/info/Sprite1").gameObject.SetActive(true);
				base.transform.Find("B/info/Sprite3").gameObject.SetActive(true);
				base.transform.Find("info/hero/skill").gameObject.SetActive(true);
			}
			// These placeholders stay only when UpdateUI is not installed; otherwise the first
			// frame overwrites them.
			this.levelLabel.text = "1";
			this.expLabel.text = "--";
			base.transform.Find("info/hero/skillpoint").gameObject.SetActive(true);
			base.transform.Find("info/hero/model/lighttop").gameObject.SetActive(true);
			if (this.herodata != null && this.herodata.GetLeftSkillPoint() > 0)
			{
				base.transform.Find("info/hero/skillpoint/point/effect").gameObject.SetActive(true);
			}
			base.transform.Find("info/hero/lock").gameObject.SetActive(false);
			base.transform.Find("B/info/Sprite4").gameObject.SetActive(false);
		}
		else
		{
			base.transform.Find("info/hero/lock").gameObject.SetActive(true);
			base.transform.Find("B/info/Sprite1").gameObject.SetActive(false);
			base.transform.Find("B/info/Sprite3").gameObject.SetActive(false);
			base.transform.Find("info/hero/skill").gameObject.SetActive(false);
			this.levelLabel.text = "1";
			this.expLabel.text = "--";
			base.transform.Find("info/hero/skillpoint").gameObject.SetActive(false);
			// The black tint hides the locked hero's model; UnlockHero sets it back to white.
			modelTexture.color = Color.black;
			base.transform.Find("B/info/Sprite4").gameObject.SetActive(true);
			this.mono.AddClick(base.transform.Find("B/info/Sprite4/Button").gameObject, this.UnlockHero);
		}
		// The login view shows config values. HP is Att_value[0] plus Level_att[0], and attack
		// adds a tenth of Level_att[1] using integer division; for example, 50 and 25 give 50 + 2
		// = 52.
		if (this.bLoginShow)
		{
			this.hpLabel.text = (this.heroconfig.Att_value[0] + this.heroconfig.Level_att[0]).ToString();
			this.attackLabel.text = (this.heroconfig.Att_value[1] + this.heroconfig.Level_att[1] / 10).ToString();
			this.defenceLabel.text = (this.heroconfig.Att_value[2] + this.heroconfig.Level_att[2]).ToString();
			base.transform.Find("info/hero/tip").gameObject.SetActive(false);
			base.transform.Find("info/hero/skillpoint").gameObject.SetActive(false);
		}
		this.mono.SetUITexture(modelTexture, this.heroconfig.Icon);
		base.transform.Find("info/title").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(this.heroconfig.Name);
		this.initSkill();
		base.transform.Find("selectskill").gameObject.SetActive(false);
		// lastlevel starts at the current level so the first UpdateUI does not rebuild rows that
		// initSkill has just filled.
		if (this.herodata != null && !this.bLoginShow)
		{
			this.mono.UpdateAction = this.UpdateUI;
			this.lastlevel = this.herodata.Level;
			// When there is no battle hero, UpdateUI reads herodata.baseAtt. GetBaseAtt is called
			// before that first read and again after each gold level-up.
			this.herodata.GetBaseAtt();
			// The skill reset button is only offered from level 5 upward.
			if (this.herodata.Level < 5)
			{
				base.transform.Find("info/hero/skillpoint/btn").gameObject.SetActive(false);
			}
		}
		// Without hero data, both slots are drawn empty with id 0 and get no click handlers, so
		// ChangSkillClick only runs when herodata is set.
		if (this.herodata != null)
		{
			this.InitEquipSkill(base.transform.Find("info/hero/skill/1"), this.herodata.EquipSkillID[0]);
			this.InitEquipSkill(base.transform.Find("info/hero/skill/2"), this.herodata.EquipSkillID[1]);
			// The slot objects are named "1" and "2"; ChangSkillClick parses the clicked object's
			// parent name as the slot index.
			for (int i = 1; i < 3; i++)
			{
				this.mono.AddClick(base.transform.Find("info/hero/skill/" + i + "/bg").gameObject, this.ChangSkillClick);
			}
		}
		else
		{
			this.InitEquipSkill(base.transform.Find("info/hero/skill/1"), 0);
			this.InitEquipSkill(base.transform.Find("info/hero/skill/2"), 0);
		}
		this.mono.AddClick(base.transform.Find("selectskill/bg").gameObject, this.closeSelectSkill);
		this.mono.AddClick(base.transform.Find("skillinfo/bg").gameObject, this.closeSkillInfo);
		base.transform.Find("skillinfo").gameObject.SetActive(false);
		this.mono.AddClick(base.transform.Find("info/hero/infobtn").gameObject, delegate(GameObject obj)
		{
			HeroTipUI.Instance.Open(this.heroID);
		});
		this.UpdateTalentRedpoint();
	}

	private void UnlockHero(GameObject o)
	{
		// The ownership check is repeated here, so a hero that has already been added is never
		// charged for again.
		if (!Singleton<GameData>.Instance.BHaveHero(this.heroID))
		{
			// Unlocking costs a fixed 288 diamonds. If the player has fewer, only the shortage
			// message appears and nothing changes.
			if (Singleton<GameData>.Instance.GetDiamond() >= 288)
			{
				Singleton<GameData>.Instance.UseDiamond(288);
				Singleton<GameData>.Instance.AddHero(this.heroID);
				TweenRotation lockTurn = base.transform.Find("info/hero/lock").gameObject.GetComponent<TweenRotation>();
				lockTurn.ResetToBeginning();
				lockTurn.PlayForward();
				// The lock turns for 0.4 s and is then hidden, when the model texture's black
				// locked tint is reset to white.
				this.mono.BehaviourInvoke(delegate
				{
					base.transform.Find("info/hero/lock").gameObject.SetActive(false);
					base.transform.Find("info/hero/model/Texture").gameObject.GetComponent<UITexture>().color = Color.white;
				}, 0.4f);
				base.transform.Find("B/info/Sprite4").gameObject.SetActive(false);
				TweenAlpha lightFade = base.transform.Find("info/hero/model/lighttop").gameObject.GetComponent<TweenAlpha>();
				lightFade.ResetToBeginning();
				lightFade.PlayForward();
				// The game saves after both the diamond deduction and the AddHero call, so both
				// changes are stored together.
				Singleton<GameData>.Instance.Save();
				HeroListUI.Instance.UnLockHero(this.heroID);
			}
			else
			{
				PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
			}
		}
	}

	private void closeSkillInfo(GameObject obj)
	{
		base.transform.Find("skillinfo").gameObject.SetActive(false);
	}

	private void ShowSkillInfoClick(GameObject go)
	{
		// Icons sit directly under a skill row, and setSkillInfo names each row after its skill
		// id.
		int skillid = Convert.ToInt32(go.transform.parent.name);
		this.ShowSkillInfo(skillid);
	}

	private void ShowSkillInfo(int skillid)
	{
	}

	/// <summary>
	/// Hides the picker and both slot highlights. Internal callers pass null because the argument
	/// is never read.
	/// </summary>
	private void closeSelectSkill(GameObject obj)
	{
		base.transform.Find("selectskill").gameObject.SetActive(false);
		base.transform.Find("info/hero/skill/1/effect").gameObject.SetActive(false);
		base.transform.Find("info/hero/skill/2/effect").gameObject.SetActive(false);
	}

	private void ChangSkillClick(GameObject obj)
	{
		// The slot index is 1 or 2, parsed from the slot's object name.
		int index = Convert.ToInt32(obj.transform.parent.name);
		// Clicking the same slot again while the picker is open does nothing.
		if (this.lastSkillSelect == index && base.transform.Find("selectskill").gameObject.activeSelf)
		{
			return;
		}
		this.lastSkillSelect = index;
		base.transform.Find("info/hero/skill/" + index + "/effect").gameObject.SetActive(true);
		if (index == 1)
		{
			base.transform.Find("info/hero/skill/2/effect").gameObject.SetActive(false);
		}
		else
		{
			base.transform.Find("info/hero/skill/1/effect").gameObject.SetActive(false);
		}
		// Only slot 2 offers the remove option, and only while it holds a skill; slot 1 cannot be
		// emptied from here.
		if (index == 2 && this.herodata.EquipSkillID[1] > 0)
		{
			base.transform.Find("selectskill/x").gameObject.SetActive(true);
			this.mono.AddClick(base.transform.Find("selectskill/x/Sprite").gameObject, this.Remove2skill);
		}
		else
		{
			base.transform.Find("selectskill/x").gameObject.SetActive(false);
		}
		GameObject template = base.transform.Find("selectskill/item").gameObject;
		// The template is switched on so its clones start active, then switched off again after
		// the loop.
		template.SetActive(true);
		Transform grid = base.transform.Find("selectskill/Grid");
		// Removes the previous list before rebuilding it.
		GlobalFunction.ClearChild(grid);
		for (int i = 0; i < this.herodata.SkillDataList.Count; i++)
		{
			int skillID = this.herodata.SkillDataList[i].skillID;
			// Lists only active skills that are not already in either slot. For example, with
			// skills 3, 5 and 7, where 5 is equipped and 7 is passive, only 3 appears.
			if (this.herodata.EquipSkillID[0] != skillID && this.herodata.EquipSkillID[1] != skillID && this.herodata.SkillDataList[i].castType != ECastType.ECast_Passive)
			{
				SkillConfig skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(skillID);
				GameObject item = UnityEngine.Object.Instantiate<GameObject>(template);
				item.transform.parent = grid;
				item.transform.localScale = Vector3.one;
				item.transform.Find("Sprite").gameObject.GetComponent<UISprite>().color = BattleConfig.SkillColor[skillConfig.Color];
				this.mono.SetUITexture(item.transform.Find("Texture").gameObject.GetComponent<UITexture>(), this.GetSkillIcon(skillConfig));
				if (this.herodata.SkillDataList[i].level >= skillConfig.Max_level)
				{
					item.transform.Find("level").gameObject.GetComponent<UILabel>().text = string.Empty;
				}
				else
				{
					item.transform.Find("level").gameObject.GetComponent<UILabel>().text = string.Empty;
				}
				this.mono.AddClick(item.transform.Find("bg").gameObject, this.SelectChangeSkill);
				// The item is named after its skill id so SelectChangeSkill can read the id back
				// from its parent.
				item.name = skillID.ToString();
			}
		}
		template.SetActive(false);
		grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
		base.transform.Find("selectskill").gameObject.SetActive(true);
	}

	private void Remove2skill(GameObject go)
	{
		// Clears slot 2 in both the data and the view, then raises the skill refresh event.
		this.herodata.EquipSkillID[1] = 0;
		this.InitEquipSkill(base.transform.Find("info/hero/skill/" + 2), 0);
		Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefreshSkill_event, this.heroID);
		this.closeSelectSkill(null);
	}

	private void SelectChangeSkill(GameObject obj)
	{
		int skillID = Convert.ToInt32(obj.transform.parent.name);
		if (skillID > 0)
		{
			// lastSkillSelect is 1 or 2, so subtracting one gives the array index 0 or 1. Picking
			// the skill already in that slot closes the picker without raising an event.
			if (skillID == this.herodata.EquipSkillID[this.lastSkillSelect - 1])
			{
				this.closeSelectSkill(null);
				return;
			}
			this.herodata.EquipSkillID[this.lastSkillSelect - 1] = skillID;
			this.InitEquipSkill(base.transform.Find("info/hero/skill/" + this.lastSkillSelect), skillID);
			Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefreshSkill_event, this.heroID);
			this.closeSelectSkill(null);
		}
	}

	private void ReSetSkill(GameObject obj)
	{
		string text = Language.GetLanguage(Language.chongzhijineng);
		// The cost is (Level - 1) * 100 gold, so level 6 costs 500 and level 1 costs nothing.
		text += "\n花费[FFB400]" + (this.herodata.Level - 1) * 100 + "金币";
		MessageBoxUI.Instance.OpenMassageConfim(text, this.ReSetSkillConfim);
	}

	private void ReSetSkillConfim(bool br)
	{
		if (br)
		{
			// Gold is checked again when the player confirms, not when the prompt opens.
			if (Singleton<TeamData>.Instance.GetGold() < (this.herodata.Level - 1) * 100)
			{
				PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
				return;
			}
			Singleton<TeamData>.Instance.UseGold((this.herodata.Level - 1) * 100);
			this.herodata.ResetAllSkill();
			Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefreshSkill_event, this.heroID);
			// Setting lastlevel to 0 makes the next UpdateUI rebuild every skill row, because any
			// level above 0 exceeds it.
			this.lastlevel = 0;
			this.InitEquipSkill(base.transform.Find("info/hero/skill/1"), this.herodata.EquipSkillID[0]);
			this.InitEquipSkill(base.transform.Find("info/hero/skill/2"), this.herodata.EquipSkillID[1]);
		}
	}

	/// <summary>
	/// Draws one equipped slot. An id of 0 hides the icon, frame and level; any other id shows them
	/// using the skill config and herodata's skill level, so a non-zero id needs hero data.
	/// </summary>
	private void InitEquipSkill(Transform trans, int skillid)
	{
		trans.Find("effect").gameObject.SetActive(false);
		if (skillid == 0)
		{
			trans.Find("Sprite").gameObject.SetActive(false);
			trans.Find("Texture").gameObject.SetActive(false);
			trans.Find("effect").gameObject.SetActive(false);
			trans.Find("level").gameObject.SetActive(false);
		}
		else
		{
			trans.Find("Sprite").gameObject.SetActive(true);
			trans.Find("Texture").gameObject.SetActive(true);
			trans.Find("effect").gameObject.SetActive(false);
			trans.Find("level").gameObject.SetActive(true);
			SkillConfig skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
			trans.Find("Sprite").gameObject.GetComponent<UISprite>().color = BattleConfig.SkillColor[skillConfig.Color];
			this.mono.SetUITexture(trans.Find("Texture").gameObject.GetComponent<UITexture>(), this.GetSkillIcon(skillConfig));
			trans.Find("level").gameObject.GetComponent<UILabel>().text = "Lv." + this.herodata.GetSkillLevel(skillid);
		}
	}

	public string GetSkillIcon(SkillConfig config )
    {
        return config.Icon;
    }
  

	/// <summary>
	/// Runs every frame once installed as the mono's UpdateAction, so labels follow level-ups, gold
	/// spending and battle damage.
	/// </summary>
	private void UpdateUI()
	{
		this.levelLabel.text = this.herodata.Level.ToString();
		this.expLabel.text = Function.GetNumShowStr(this.herodata.Exp) + "/" + Function.GetNumShowStr(this.herodata.MaxExp);
		this.skillPointLabel.text = this.herodata.GetLeftSkillPoint().ToString();
		if (this.bHero != null)
		{
			// A battle hero shows current HP over max HP. Otherwise, entries 1 to 3 of baseAtt
			// supply HP, attack and defense.
			this.hpLabel.text = Function.GetNumShowStr(this.bHero.HP) + "/" + Function.GetNumShowStr(this.bHero.MaxHp);
			this.attackLabel.text = Function.GetNumShowStr(this.bHero.Attack);
			this.defenceLabel.text = this.bHero.Defense.ToString();
		}
		else
		{
			this.hpLabel.text = this.herodata.baseAtt[1].ToString();
			this.attackLabel.text = this.herodata.baseAtt[2].ToString();
			this.defenceLabel.text = this.herodata.baseAtt[3].ToString();
		}
		this.levelUpUseLabel.text = Function.GetNumShowStr(this.LevelUpUseGold());
		// Skill rows are rebuilt only when the level has risen since the last refresh.
		if (this.lastlevel < this.herodata.Level)
		{
			this.lastlevel = this.herodata.Level;
			for (int i = 0; i < this.heroconfig.Skill_list.Count; i++)
			{
				if (this.heroconfig.Skill_list[i] > 0)
				{
					// setSkillInfo named each row after its skill id, which lets the row be found
					// by path here.
					GameObject go = base.transform.Find("info/ScrollView/Grid/" + this.heroconfig.Skill_list[i]).gameObject;
					this.setSkillInfo(go, this.heroconfig.Skill_list[i], false);
				}
			}
		}
	}

	/// <summary>
	/// For a hero that is not owned, in the login view, or opened by id alone with no hero data,
	/// skills show as level 0 and the hero as level 1.
	/// </summary>
	private int GetSkillLevel(int skillid)
	{
		if (this.bhave && !this.bLoginShow && this.herodata != null)
		{
			return this.herodata.GetSkillLevel(skillid);
		}
		return 0;
	}

	private int GetHeroLevel()
	{
		if (this.bhave && !this.bLoginShow && this.herodata != null)
		{
			return this.herodata.Level;
		}
		return 1;
	}

	private void initSkill()
	{
		// Creates one row per positive id in the hero config's Skill_list; entries of zero or less
		// get no row. Learn clicks go to UpSkill and icon clicks go to ShowSkillInfoClick.
		GameObject template = base.transform.Find("info/ScrollView/item").gameObject;
		Transform grid = base.transform.Find("info/ScrollView/Grid");
		template.SetActive(true);
		for (int i = 0; i < this.heroconfig.Skill_list.Count; i++)
		{
			if (this.heroconfig.Skill_list[i] > 0)
			{
				GameObject item = UnityEngine.Object.Instantiate<GameObject>(template);
				item.transform.parent = grid;
				item.transform.localScale = Vector3.one;
				this.setSkillInfo(item, this.heroconfig.Skill_list[i], true);
				this.mono.AddClick(item.transform.Find("btn/Button").gameObject, this.UpSkill);
				this.mono.AddClick(item.transform.Find("icon").gameObject, this.ShowSkillInfoClick);
			}
		}
		template.SetActive(false);
		grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
		// The team skill text comes from the config's Team_skill entry, shown as its name and
		// description.
		SkillConfig skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(this.heroconfig.Team_skill);
		base.transform.Find("info/hero/teamskill/desc").gameObject.GetComponent<UILabel>().text = skillConfig.Name + ":" + skillConfig.Describe;
	}

	private void UpSkill(GameObject go)
	{
		// The learn button sits at row/btn/Button, so its grandparent is the row, which is named
		// after the skill id.
		int skillID = Convert.ToInt32(go.transform.parent.parent.name);
		SkillConfig skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(skillID);
		// Learning needs at least the skill's Point_num in unspent points. The button itself is
		// hidden at max level by setSkillInfo.
		if (this.herodata.GetLeftSkillPoint() < skillConfig.Point_num)
		{
			PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinengdianbuzu), Color.red);
			return;
		}
		int level = this.herodata.GetSkillLevel(skillID);
		level++;
		// The new level is the current level plus one; for example, a skill at level 2 goes to
		// level 3.
		this.herodata.SkillLevelUp(skillID, level);
		this.setSkillInfo(go.transform.parent.parent.gameObject, skillID, false);
		this.skillPointLabel.text = this.herodata.GetLeftSkillPoint().ToString();
		Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefresh_event, this.heroID);
		// If the skill is already equipped, that slot is redrawn so its level label matches.
		if (this.herodata.EquipSkillID[0] == skillID)
		{
			this.InitEquipSkill(base.transform.Find("info/hero/skill/1"), this.herodata.EquipSkillID[0]);
		}
		else if (this.herodata.EquipSkillID[1] == skillID)
		{
			this.InitEquipSkill(base.transform.Find("info/hero/skill/2"), this.herodata.EquipSkillID[1]);
		}
		// A Cast_type 1 skill that is in neither slot is put into the first empty slot once it is
		// learned. If both slots are full, nothing is equipped.
		if (skillConfig.Cast_type == (int)ECastType.ECast_Active && this.herodata.EquipSkillID[0] != skillID && this.herodata.EquipSkillID[1] != skillID)
		{
			if (this.herodata.EquipSkillID[0] == 0)
			{
				this.herodata.EquipSkillID[0] = skillID;
				this.InitEquipSkill(base.transform.Find("info/hero/skill/1"), skillID);
				Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefreshSkill_event, this.heroID);
			}
			else if (this.herodata.EquipSkillID[1] == 0)
			{
				this.herodata.EquipSkillID[1] = skillID;
				this.InitEquipSkill(base.transform.Find("info/hero/skill/2"), skillID);
				Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefreshSkill_event, this.heroID);
			}
		}
	}

	/// <summary>
	/// Fills one skill row and renames it to the skill id. The level comes from GetSkillLevel, so
	/// it is 0 for heroes the player does not own and in the login view.
	/// </summary>
	private void setSkillInfo(GameObject go, int skillid, bool bfirst = false)
	{
		go.name = skillid.ToString();
		SkillConfig skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
		int level = this.GetSkillLevel(skillid);
		string nameText = BattleConfig.SkillColorStr[skillConfig.Color] + skillConfig.Name;
		// A level suffix is added only above level 0 and only for ids below 99.
		if (level > 0 && skillid < 99)
		{
			nameText = nameText + "[00FD04] Lv." + level;
		}
		go.transform.Find("name").gameObject.GetComponent<UILabel>().text = nameText;
		go.transform.Find("desc").gameObject.GetComponent<UILabel>().text = skillConfig.Describe;
		// The login view keeps the cost text but hides the learn button and its background, and
		// gives the description the full 530 width.
		if (this.bLoginShow)
		{
			go.transform.Find("lock").gameObject.SetActive(false);
			go.transform.Find("lock/level").gameObject.GetComponent<UILabel>().text = "Lv." + skillConfig.Unlock_level;
			go.transform.Find("btn").gameObject.SetActive(true);
			go.transform.Find("desc").gameObject.GetComponent<UILabel>().width = 530;
			go.transform.Find("btn/Button").gameObject.SetActive(false);
			go.transform.Find("btn/use/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jinengdianshu) + ":[14CF00]" + skillConfig.Point_num;
			go.transform.Find("btn").gameObject.GetComponent<UISprite>().enabled = false;
		}
		else
		{
			go.transform.Find("lock").gameObject.SetActive(false);
			// Below max level, the learn button is shown and the description narrows to 360 to
			// leave room for it. At max level, the button is hidden and the width returns to 530.
			if (level < skillConfig.Max_level)
			{
				go.transform.Find("btn").gameObject.SetActive(true);
				go.transform.Find("btn/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.xuexi);
				go.transform.Find("btn/use/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jinengdianshu) + ":[14CF00]" + skillConfig.Point_num;
				go.transform.Find("desc").gameObject.GetComponent<UILabel>().width = 360;
			}
			else
			{
				go.transform.Find("desc").gameObject.GetComponent<UILabel>().width = 530;
				go.transform.Find("btn").gameObject.SetActive(false);
			}
		}
		// Icon, type, cooldown and wind-up are set only when the row is created; they use the
		// level at that moment and later calls do not refresh them.
		if (bfirst)
		{
			go.transform.Find("icon/Sprite").gameObject.GetComponent<UISprite>().color = BattleConfig.SkillColor[skillConfig.Color];
			this.mono.SetUITexture(go.transform.Find("icon/Texture").gameObject.GetComponent<UITexture>(), this.GetSkillIcon(skillConfig));
			if (skillConfig.Cast_type == (int)ECastType.ECast_Passive)
			{
				go.transform.Find("type").gameObject.GetComponent<UILabel>().text = "(被动)";
				go.transform.Find("cd").gameObject.SetActive(false);
			}
			else
			{
				go.transform.Find("type").gameObject.GetComponent<UILabel>().text = "([14CF00]主动[-])";
				go.transform.Find("cd/c1").gameObject.GetComponent<UILabel>().text = "冷却:" + Function.GetSkillCD(skillConfig, level) + "s";
				go.transform.Find("cd/c2").gameObject.GetComponent<UILabel>().text = "前摇:" + Function.GetSkillAD(skillConfig, level) + "s";
			}
		}
	}

	/// <summary>
	/// The returned cost is ten gold per missing experience point; for example, MaxExp 500 and Exp
	/// 120 give 3800.
	/// </summary>
	private int LevelUpUseGold()
	{
		int gold = this.herodata.GetLevelUpGold();
		gold = (this.herodata.MaxExp - this.herodata.Exp) * 10;
		return gold;
	}

	private void LevelUpClick(GameObject go)
	{
		if (this.LevelUpUseGold() <= Singleton<TeamData>.Instance.GetGold())
		{
			// The cost is taken before GoldLevelUp because the level-up changes Exp and MaxExp,
			// which the cost is based on.
			int gold = this.LevelUpUseGold();
			this.herodata.GoldLevelUp();
			Singleton<TeamData>.Instance.UseGold(gold);
			TeamUI.Instance.UpdateHeroLevel(this.herodata.ID);
			// Without a battle hero, baseAtt is recomputed and the labels are refreshed
			// immediately after the purchase.
			if (this.bHero == null)
			{
				this.herodata.GetBaseAtt();
				this.UpdateUI();
			}
		}
		else
		{
			PopWordUI.Instance.Pop("金币不足");
		}
	}

	private void openEffect()
	{
		// The panel fades in from 0 to 1 while B/info slides up from 200 units below, starting
		// after 0.15 s.
		TweenAlpha fade = base.gameObject.GetComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.ResetToBeginning();
		fade.PlayForward();
		TweenPosition slide = base.transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
		slide.from = new Vector3(0f, -200f, 0f);
		slide.to = Vector3.zero;
		slide.delay = 0.15f;
		slide.ResetToBeginning();
		slide.PlayForward();
	}

	private void Close(GameObject obj)
	{
		// Reverses the fade and closes the UI 0.2 s later, giving the tween time to play.
		TweenAlpha fade = base.gameObject.GetComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		fade.ResetToBeginning();
		fade.PlayForward();
		this.mono.BehaviourInvoke(delegate
		{
			this.CloseUI();
		}, 0.2f);
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// One talent point is earned per five levels, minus talents already taken, with a floor of 0.
	/// For example, level 17 gives 3 points, and 2 talents taken leave 1. Without hero data the
	/// result is 0.
	/// </summary>
	private int GetTalentPointNum()
	{
		if (this.herodata == null)
		{
			return 0;
		}
		int points = this.herodata.Level / 5;
		int leftPoints = points - this.herodata.HeroTalentIDList.Count;
		if (leftPoints < 0)
		{
			leftPoints = 0;
		}
		return leftPoints;
	}

	public void UpdateTalentRedpoint()
	{
		// Public, so it can be called when no panel exists; in that case transform is null and
		// nothing happens.
		if (this.transform == null)
		{
			return;
		}
		if (this.GetTalentPointNum() > 0)
		{
			this.transform.Find("B/info/Sprite3/Button/point").gameObject.SetActive(true);
		}
		else
		{
			this.transform.Find("B/info/Sprite3/Button/point").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Set by Open before the panel is created and read throughout for lookups and event arguments.
	/// </summary>
	private int heroID;

	/// <summary>
	/// True selects the read-only login layout and suppresses UpdateUI.
	/// </summary>
	private bool bLoginShow;

	/// <summary>
	/// Null unless opened with a battle hero. When set, live combat stats are shown and the
	/// immediate refresh after a level-up is skipped.
	/// </summary>
	private BHero bHero;

	/// <summary>
	/// Null when opened by id alone; skill editing and UpdateUI require it.
	/// </summary>
	private HeroData herodata;

	private UILabel levelLabel;

	private UILabel expLabel;

	private UILabel hpLabel;

	private UILabel skillPointLabel;

	private UILabel attackLabel;

	private UILabel defenceLabel;

	private bool bhave;

	private HeroConfig heroconfig;

	private UILabel levelUpUseLabel;

	/// <summary>
	/// The currently selected equipped slot, 1 or 2, as parsed in ChangSkillClick.
	/// </summary>
	private int lastSkillSelect;

	/// <summary>
	/// The highest level UpdateUI has already drawn skill rows for; 0 forces a rebuild.
	/// </summary>
	private int lastlevel;
}
