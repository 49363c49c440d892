/*
 * Runs one skill of a unit: a cooldown, a cast delay after the skill starts, an optional UI slot,
 * and the effects applied when the delay ends. The constructor loads the config, converts its
 * timers to seconds and wires up the slot, then reinit sets the reduced timers. Each frame Update
 * counts currentCD down. Once the owner sees CanPlay and calls Play, Update counts currentAD down
 * and calls SkillEffect at zero. SkillEffect restarts the timers through reinit, then applies
 * every entry of the config's parallel effect lists to targets chosen by the owner's mapItemLogic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class BSkill
{
	public int SkillID;
	public ECastTargetType castTargetType=ECastTargetType.ECTT_SingleEnemy;
	BUnitbase player;
	Transform skillTrans;
	public SkillConfig skillConfig;
	public ESkill_Color_type colorType;
	float CD=5;//局外
	float AD=2;//局外
	float currentCD;//局内
	float currentAD;//距离上次攻击的时间
	UILabel cdlabel;
	UISprite mask;
	bool bPlay;
	public BSkill(int id,BUnitbase _player,Transform _skilltrans)
	{
		SkillID=id;
		player=_player;
		skillTrans=_skilltrans;
		skillConfig = Singleton<DataManager>.Instance.GetSkillConfig(id);
		// Config target type 5 (all enemies) is read as 2 (single enemy) for the skill's own
		// targeting; effect entries keep their own target list.
		if(skillConfig.Cast_target_type==(int)ECastTargetType.ECTT_AllEnemy)
			skillConfig.Cast_target_type=(int)ECastTargetType.ECTT_SingleEnemy;
		castTargetType=(ECastTargetType)skillConfig.Cast_target_type;
		colorType=(ESkill_Color_type)skillConfig.Color;
		if(skillTrans!=null)
		{
			skillTrans.gameObject.SetActive(true);
			// The slot must have children named cd, mask, Sprite and Texture; if Find returns
			// null, the .gameObject access throws.
			cdlabel=skillTrans.Find("cd").gameObject.GetComponent<UILabel>();
			mask=skillTrans.Find("mask").gameObject.GetComponent<UISprite>();
			mask.gameObject.SetActive(true);
			skillTrans.Find("Sprite").gameObject.GetComponent<UISprite>().color=BattleConfig.SkillColor[skillConfig.Color];
			BattleUI.Instance.mono.SetUITexture(skillTrans.Find("Texture").gameObject.GetComponent<UITexture>(),skillConfig.Icon);
		}
		// Cd and Ad are stored in tenths of a second: Cd 50 gives a 5 s cooldown and Ad 20 a 2 s
		// cast delay.
		CD=(float)(skillConfig.Cd)*0.1f;
		AD=(float)(skillConfig.Ad)*0.1f;
		reinit();
	}
	/// <summary>
	/// The colour attribute ids form a run starting at the black entry, so adding colorType picks
	/// this skill's colour. A value of 30 becomes 0.3, and zero or negative values give no cut.
	/// </summary>
	float GetColorCDDec()
	{
		if(player.GetAtt(EAttID.EAID_Skill_color_black_cdDec_pct+(int)colorType)>0)
		{
			return player.GetAtt(EAttID.EAID_Skill_color_black_cdDec_pct+(int)colorType)*0.01f;
		}
		return 0f;
	}
	float GetColorADDec()
	{
		if(player.GetAtt(EAttID.EAID_Skill_color_black_ADDec_pct+(int)colorType)>0)
		{
			return player.GetAtt(EAttID.EAID_Skill_color_black_ADDec_pct+(int)colorType)*0.01f;
		}
		return 0f;
	}
	public float GetColorDamageADD()
	{
		if(player.GetAtt(EAttID.EAID_Skill_color_black_damageadd_pct+(int)colorType)>0)
		{
			return player.GetAtt(EAttID.EAID_Skill_color_black_damageadd_pct+(int)colorType)*0.01f;
		}
		return 0f;
	}
	void reinit()
	{
		// The colour CD bonus adds to the general cut. The total cut is capped at 60%, e.g. a 5 s
		// CD never drops below 2 s.
		float decCD=player.GetAtt(EAttID.EAID_SkillCDDec_pct)*0.01f+GetColorCDDec();
		if(decCD>0.6f)decCD=0.6f;
		currentCD=CD*(1f-decCD);
		// The cast-delay cut has no cap: 20% general plus 10% colour turns a 2 s delay into 1.4 s.
		currentAD=AD*(1f-player.GetAtt(EAttID.EAID_SkillADDec_pct)*0.01f-GetColorADDec());
		// Clearing bPlay here means BreakSkill also cancels a cast in progress, and no effect is
		// applied.
		bPlay=false;
		if(skillTrans!=null)
		{
			mask.enabled=false;
			cdlabel.enabled=true;
			cdlabel.text=string.Format("{0:F1}",currentCD);
		}
	}
	//技能被打断，重置cd时间
	public void BreakSkill()
	{
		reinit();
	}
	public void CleanCD()
	{
		currentCD=0;
	}
	public bool CanPlay()
	{
		if(currentCD<=0&&!bPlay)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Self, single friend and all friends always pass. Single enemy needs the owner's Enemy alive.
	/// All enemies also passes if any hero has a live Enemy. Dead friend needs some hero other than
	/// the owner to be dead.
	/// </summary>
	public bool BTargetCanPlay()
	{
		if(castTargetType==ECastTargetType.ECTT_Self)
		{
			return true;
		}
		else if(castTargetType==ECastTargetType.ECTT_SingleEnemy)
		{
			if(player.Enemy!=null&&!player.Enemy.BDie())
			{
				return true;
			}
		}
		else if(castTargetType==ECastTargetType.ECTT_SingleFriend)
		{
			return true;
		}
		else if(castTargetType==ECastTargetType.ECTT_AllFriend)
		{
			return true;
		}
		else if(castTargetType==ECastTargetType.ECTT_AllEnemy)
		{
			if(player.Enemy!=null&&!player.Enemy.BDie())
			{
				return true;
			}
			for(int i=0;i<Singleton<Battlelogic>.Instance.HeroList.Count;i++)
			{
				if(Singleton<Battlelogic>.Instance.HeroList[i].Enemy!=null&&
				   !Singleton<Battlelogic>.Instance.HeroList[i].Enemy.BDie())
				{
					return true;
				}
			}
		}
		else if(castTargetType==ECastTargetType.ECTT_DieFriend)
		{
			for(int i=0;i<Singleton<Battlelogic>.Instance.HeroList.Count;i++)
			{
				if(Singleton<Battlelogic>.Instance.HeroList[i].BDie()
				   &&Singleton<Battlelogic>.Instance.HeroList[i]!=player)
					
				{
					return true;
				}
			}
		}
		return false;
	}
	public void Update()
	{
		if(currentCD>0)
		{
			currentCD-=Singleton<Battlelogic>.Instance.GetDTime();
			if(skillTrans!=null)
				cdlabel.text=string.Format("{0:F1}",currentCD);
			if(currentCD<=0.05f)
			{
				if(skillTrans!=null)
				{
					cdlabel.enabled=false;
				}
			}
		}
		if(bPlay)
		{
			if(skillTrans!=null)
			{
				cdlabel.enabled=false;
			}
			currentAD-=Singleton<Battlelogic>.Instance.GetDTime();
			if(skillTrans!=null)
			{
				// The mask fills from near 1 down to 0 as the delay runs out, measured against the
				// unreduced AD.
				mask.fillAmount=currentAD/AD;
			}
			// bPlay is cleared before SkillEffect, whose reinit restarts the cooldown from the
			// moment the effect fires.
			if(currentAD<=0)
			{
				bPlay=false;
				SkillEffect();
			}
		}
	}
	public void Play()
	{
		bPlay=true;
		if(skillTrans!=null)
		{
			mask.enabled=true;
		}
	}
	public void SkillEffect()
	{
		// Timers restart before the effects run, so the jumpCD roll below can override the fresh
		// cooldown.
		reinit();
		// With a jumpCD buff, a GetRandomPCT roll below 10 zeroes the cooldown, so the skill is
		// ready again at once.
		if(player.buffManager.BHaveBuffType(EBuffType.BuffType_jumpCD)&&BattleFuncion.GetRandomPCT()<10)
		{
			currentCD = 0;
			if(skillTrans!=null)
			{
				cdlabel.text=string.Empty;
			}
		}
		if(player.buffManager.BHaveBuffType(EBuffType.BuffType_playskill_addhudun))
		{
			// Only the first such buff is used; its Value1 is a buff id given to the hero that
			// GetHeroMinHp returns.
			List<Buff>list=player.buffManager.GetBuffbyType(EBuffType.BuffType_playskill_addhudun);
			if(list.Count>0)
			{
				int value=list[0].buffConfig.Value1;
				BHero hero=Singleton<Battlelogic>.Instance.GetHeroMinHp();
				if(hero!=null)
				{
					hero.buffManager.AddBuff(value,player);
				}
			}
		}
		player.PlaySkillBack(SkillID);
		// Skill_type, Skill_target_list and Skill_value1 to 3 are parallel lists read at the same
		// offset, so each needs at least as many entries as Skill_type.
		for(int offset=0;offset<skillConfig.Skill_type.Count;offset++)
		{
			ESkillType Type=(ESkillType)skillConfig.Skill_type[offset];
			ECastTargetType castType=(ECastTargetType)skillConfig.Skill_target_list[offset];
			int value1=skillConfig.Skill_value1[offset];
			int value2=skillConfig.Skill_value2[offset];
			int value3=skillConfig.Skill_value3[offset];
			switch(Type)
			{
			case ESkillType.ESkillType_Damage://造成伤害
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value1);
					list[i].DecHp(dr);
				}
			}break;
			case ESkillType.ESkillType_Heal://回复当前hp
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					// The heal scales with the caster's Attack, not the target's: Attack 200 and
					// value1 150 give each target 300 HP.
					float hp=player.Attack*value1*0.01f;
					list[i].IncHp((int)hp,player);
				}
			}break;
			case ESkillType.ESkillType_adbuff://添加buff
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					list[i].buffManager.AddBuff(value1,player);
				}
			}break;
			case ESkillType.ESkillType_damageAndHeal://伤害并吸血
			{
				// Ignores castType and always hits the owner's current Enemy; the owner then
				// regains HP equal to the damage dealt.
				if(player.Enemy!=null)
				{
					skillConfig.Hit_must=1;
					DamageResult dr=BattleFuncion.CalculateDamage(player,player.Enemy,this,value1);
					player.Enemy.DecHp(dr);
					int hp=dr.Damage;
					player.IncHp(hp,player);
				}
			}break;
			case ESkillType.ESkillType_damageAndHealminhpfirend://伤害并吸血
			{
				if(player.Enemy!=null)
				{
					skillConfig.Hit_must=1;
					DamageResult dr=BattleFuncion.CalculateDamage(player,player.Enemy,this,value1);
					player.Enemy.DecHp(dr);
					int hp=dr.Damage;
					BHero hero=Singleton<Battlelogic>.Instance.GetHeroMinHp();
					hero.IncHp(hp,player);
				}
			}break;
			case ESkillType.ESkillType_breakEnemySkill://打断敌方技能
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				// Only targets whose unitType differs from the owner's are interrupted. If there
				// are none, the owner's live Enemy is interrupted instead.
				bool targetbHero=false;
				for(int i=0;i<list.Count;i++)
				{
					if(list[i].unitType!=player.unitType)
					{
						list[i].BreakCurrentSkill();
						targetbHero=true;
					}
				}
				if(!targetbHero)
				{
					if(player.Enemy!=null&&!player.Enemy.BDie())
					{
						player.Enemy.BreakCurrentSkill();
					}
				}
			}break;
			case ESkillType.ESkillType_HealMaxHPPct://恢复生命上限百分比hp
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					// Scales with each target's own MaxHp: MaxHp 1000 and value1 20 restore 200.
					list[i].IncHp((int)(list[i].MaxHp*value1*0.01f),player);
				}
			}break;
			case ESkillType.ESkillType_damage_hplimit_damage://血量低于多少属性变高
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					// The slider value is a fraction, so with value2 30 a target under 30% health
					// takes value3 and any other target takes value1.
					if(list[i].GetHPSliderValue()<value2*0.01f)
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value3);
						list[i].DecHp(dr);
					}
					else
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value1);
						list[i].DecHp(dr);
					}
				}
			}break;
			case ESkillType.ESkillType_randomdamage://随机伤害在攻击力*值1/100到攻击力*值2/100之间   100到200倍之间
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,BattleFuncion.GetRandom(value1,value2));
					list[i].DecHp(dr);
				}
			}break;
			case ESkillType.ESkillType_randomdamage_boss_big://当攻击目标不是boss时候造成随机伤害（倍数是值1和值2之间）
				//当攻击目标为boss时候，造成值三的伤害
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					if(list[i].bBoss)
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value3);
						list[i].DecHp(dr);
					}
					else
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,BattleFuncion.GetRandom(value1,value2));
						list[i].DecHp(dr);
					}
				}
			}break;
			case ESkillType.ESkillType_huanxue://换血
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				// The cost is value1 percent of the owner's current HP, and targets take five
				// times that. With HP 800 and value1 10, the owner loses 80 and each target 400.
				// All targets share one DamageResult.
				int damage=(int)(player.HP*value1*0.01f);
				DamageResult dr=new DamageResult();
				dr.AttackUnit=player;
				dr.Damage=damage;
				player.DecHp(dr,false,false);//先扣除自身血量
				dr.AttackUnit=player;
				dr.Damage=damage*5;
				dr.skillCtype=colorType;
				for(int i=0;i<list.Count;i++)
				{
					list[i].DecHp(dr);
				}
			}break;
			case ESkillType.ESkillType_Damage_1_big:
			{	
				// Always uses all enemies, whatever castType says; a lone target takes value2,
				// otherwise every target takes value1.
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,ECastTargetType.ECTT_AllEnemy);
				for(int i=0;i<list.Count;i++)
				{
					if(list.Count==1)
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value2);
						list[i].DecHp(dr);
					}
					else
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value1);
						list[i].DecHp(dr);
					}
				}
			}break;
			case ESkillType.ESkillType_damage_bufftype_damage://都目标为fuyo类型则伤害加成
			{
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,castType);
				for(int i=0;i<list.Count;i++)
				{
					// value2 is read as an EBuffType; targets carrying that buff type take value3,
					// the rest value1.
					if(list[i].buffManager.BHaveBuffType((EBuffType)value2))
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value3);
						list[i].DecHp(dr);
					}
					else
					{
						DamageResult dr=BattleFuncion.CalculateDamage(player,list[i],this,value1);
						list[i].DecHp(dr);
					}
				}
			}break;
			case ESkillType.ESkillType_fuhou:
			{
				// Only the first hero found in the die state has its dieTime set to 0; the break
				// ends the search.
				List<BHero> heroList=Singleton<Battlelogic>.Instance.HeroList;
				for(int i=0;i<heroList.Count;i++)
				{
					if(heroList[i].AIState==EAIState.EAIState_die)
					{
						heroList[i].dieTime=0;
						break;
					}
				}
			}break;
			case ESkillType.ESkillType_jindutiao:
			{
				List<BHero> heroList=Singleton<Battlelogic>.Instance.HeroList;
				// Each living hero with funcbarTime above 0 loses one unit of it, and each dead
				// hero loses one from dieTime; both show -1s.
				for(int i=0;i<heroList.Count;i++)
				{
					if(!heroList[i].BDie())
					{
						if(heroList[i].mapItemLogic.funcbarTime>0)
						{
							heroList[i].mapItemLogic.funcbarTime--;
							heroList[i].mapItemLogic.m_HudTextComponent.Add ("-1s",0.2f,HeadTextColorType.Miss,false);
						}
					}
					else
					{
						heroList[i].dieTime--;
						heroList[i].m_HudTextComponent.Add ("-1s",0.2f,HeadTextColorType.Miss,false);
					}
				}
			}break;
			case ESkillType.ESkillType_refreshcd:
			{
				// Every friendly unit except the owner has all its skill cooldowns cleared through
				// its skill manager.
				List<BUnitbase> list=player.mapItemLogic.GetSkillTarget(player,ECastTargetType.ECTT_AllFriend);
				for(int i=0;i<list.Count;i++)
				{
					if(list[i]!=player)
					{
						list[i].skillManager.refreshCD();
					}
				}
			}break;
			case ESkillType.ESkillType_randomGold:
			{
				// Gold scales with the owner's Level: Level 10 draws from GetRandom(20, 30).
				int gold=BattleFuncion.GetRandom(player.Level*2,player.Level*3);

                Singleton<TeamData>.Instance.AddGold(gold);
				player.AddHeadTextInfo(EHeroHeadTextLevel.Gold,gold);
			}break;
			case ESkillType.ESkillType_killAddGold:
			{
				// Pays only when the owner has no Enemy or that Enemy is dead; Level 10 draws from
				// GetRandom(50, 80).
				if(player.Enemy==null||player.Enemy.BDie())
				{
					int gold=BattleFuncion.GetRandom(player.Level*5,player.Level*8);
					Singleton<TeamData>.Instance.AddGold(gold);
					player.AddHeadTextInfo(EHeroHeadTextLevel.Gold,gold);
				}
			}break;
			case ESkillType.ESkillType_randomdamage_limit_addbuff:
			{
				if(player.Enemy==null)
				{
					break;
				}
				// value2 is the percent chance of adding buff value3; value1 is the damage percent.
				int pct=BattleFuncion.GetRandomPCT();
				if(pct<value2)
				{
					player.Enemy.buffManager.AddBuff(value3,player);
				}
				DamageResult dr=BattleFuncion.CalculateDamage(player,player.Enemy,this,value1);
				player.Enemy.DecHp(dr);
			}break;
			case ESkillType.ESkillType_taotai:
			{
				if(player.Enemy!=null)
				{
					// An enemy under 10% health takes its full MaxHp as a crit. The return then
					// ends SkillEffect, so later effect entries are skipped.
					if(player.Enemy.GetHPSliderValue()<0.1f)
					{
						DamageResult dr=new DamageResult();
						dr.Damage=player.Enemy.MaxHp;
						dr.skillCtype=colorType;
						dr.Type=EDamageType.Crit;
						dr.AttackUnit=player;
						player.Enemy.DecHp(dr,false);
						return;
					}
				}
			}break;
			}
		}
	}
}
