/*
 * Drives the boss slot on the map: one boss enemy, the heroes sent against it, and the slot's UI
 * states. The constructor builds the boss from Battlelogic's boss id, binds its HP label and hud
 * text, and hooks the battle button to AddAllHero. Adding or removing a hero goes through the
 * checkHero state, which lays heroes out and switches to battle or null. In battle, Update ticks
 * the boss until it dies, then opens the box UI and clears the heroes. ResetShow either locks the
 * slot or revives the boss and empties it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class BossMapItemLogic:MapItemLogic
{
	public List<BHero>heroList=new List<BHero>();
	public BossMapItemLogic(int mapid,Transform trans,bool temp):base()
	{
		MapID=mapid;
		mapTrans=trans;
		funcbar=mapTrans.Find("map/funcbar").gameObject.GetComponent<UISlider>();
		Bboss=true;
		bLock=false;
		mapboxTrans=mapTrans.Find("Panel/box");
		boss=new global::Enemy(Singleton<Battlelogic>.Instance.GetBossID(),funcbar,this);
		boss.bBoss=true;
		boss.InitData();
		boss.bossHpLabel=mapTrans.Find("map/funcbar/Label").gameObject.GetComponent<UILabel>();
		boss.UpdateHpBar();
		this.CreateHudTextComponent();
		boss.m_HudTextComponent=this.m_HudTextComponent;
		BattleUI.Instance.mono.AddClick(mapTrans.Find("map/battlebtn/Button").gameObject,AddAllHero);
		// Called only once the boss exists, since the unlocked branch reinitialises it.
		ResetShow();
		UIEventListener.Get(mapTrans.Find("map/enemy/texture").gameObject).onClick =(GameObject o)=>{
			OpenbossInfo();
		};
	}
	void OpenbossInfo()
	{
		if(boss!=null)
		{
			MonsterTipUI.Instance.Open (boss);
		}
	}
	public override void ResetLogic()
	{
		mapprogress=0f;
		funcbar.value=1f;
		heroList.Clear();
		ResetShow();
	}
	public void ResetShow()
	{
		if(Singleton<Battlelogic>.Instance.BBossMapLock())
		{
			bLock=true;
			mapTrans.Find("map/funcbar").gameObject.SetActive(false);
			mapTrans.Find("map/enemy").gameObject.SetActive(false);
			mapTrans.Find("map/battlebtn").gameObject.SetActive(false);
			mapTrans.Find("effect").gameObject.SetActive(false);
			mapTrans.Find("lock").gameObject.SetActive(true);
			mapTrans.Find("map/skill").gameObject.SetActive(false);
		}
		else
		{
			bLock=false;
			mapTrans.Find("map/funcbar").gameObject.SetActive(true);
			mapTrans.Find("map/enemy").gameObject.SetActive(true);
			mapTrans.Find("map/battlebtn").gameObject.SetActive(true);
			mapTrans.Find("lock").gameObject.SetActive(false);
			mapTrans.Find("effect").gameObject.SetActive(true);
			mapTrans.Find("map/skill").gameObject.SetActive(true);
			// Unlocking restores the boss and sets it thinking again, so a new fight starts with
			// no heroes.
			boss.InitData();
			boss.UpdateHpBar();
			boss.ChangeAI(EAIState.EAIState_think);
			heroList.Clear();
		}
	}
	void AddAllHero(GameObject obj)
	{
		for(int i=0;i<Singleton<Battlelogic>.Instance.HeroList.Count;i++)
		{
			BHero hero=Singleton<Battlelogic>.Instance.HeroList[i];
			// Each hero is removed from its current slot before SetBossMapItem is called with this
			// one.
			hero.mapItemLogic.RemoveHero(hero);
			hero.SetBossMapItem(this);
		}
		MainUI.Instance.UpdateAutoTaskEffect();
	}
	public override void AddBHero(BHero hero)
	{
		// Enemy is set before the duplicate check, so re-adding a hero already here only
		// re-targets it. A new hero goes to heropos/N, where N is the new list count, starting at
		// 1.
		hero.Enemy=boss;
		if(heroList.Contains(hero))return;
		heroList.Add(hero);
		hero.LevelEnable(false);
		hero.heroobj.transform.parent=mapTrans.Find("heropos/"+heroList.Count);
		ChangeMapState(EMapState.MapState_checkHero);
	}
	public override void RemoveHero(BHero hero)
	{
		if(!heroList.Contains(hero))return;
		heroList.Remove(hero);
		ChangeMapState(EMapState.MapState_checkHero);
	}
	public override void ChangeMapState(EMapState state)
	{
		mapState=state;
		switch(state)
		{
		case EMapState.MapState_checkHero:
			if (heroList.Count>0)
			{
				for (int i =0;i<heroList.Count;i++)
				{
					// Heroes are re-slotted in list order, so after a removal the rest close up
					// into heropos/1..n and tween from their old spots.
					heroList[i].heroobj.transform.parent=mapTrans.Find("heropos/"+(i+1));
					TweenPosition	position=heroList[i].heroobj.GetComponent<TweenPosition>();
					position.from=heroList[i].heroobj.transform.localPosition;
					position.to=Vector3.zero;
					position.ResetToBeginning();
					position.PlayForward();
				}
				mapTrans.Find("map/map/masknohero").gameObject.SetActive(false);
				mapTrans.Find("map/battlebtn").gameObject.SetActive(false);
				// checkHero never persists: it moves straight to battle, or to null when no hero
				// is left.
				ChangeMapState(EMapState.MapState_battle);
			}
			else
			{
				mapTrans.Find("map/battlebtn").gameObject.SetActive(true);
				mapTrans.Find("map/map/masknohero").gameObject.SetActive(true);
				ChangeMapState(EMapState.MapState_null);
			}
			break;
		case EMapState.MapState_MapBox:
			mapboxTrans.gameObject.SetActive(false);
			mapTrans.Find("map/enemy").gameObject.SetActive(false);
			funcbar.gameObject.SetActive(false);
			
			break;
		}
	}
	public override void Update()
	{
		switch(mapState)
		{
		case EMapState.MapState_battle:
			if(boss.BDie())
			{
				mapTrans.Find("map/enemy").gameObject.SetActive(false);
				ChangeMapState(EMapState.MapState_MapBox);
				heroList.Clear();
				BossBoxOpenUI.Instance.Open(this);
			}
			else
			{
				boss.Update();
			}
			break;
		case EMapState.MapState_MapBox:

			break;
		case EMapState.MapState_null:
			boss.Update();
			break;
		}
	}
	public override List<BUnitbase> GetSkillTarget(BUnitbase unit,ECastTargetType tType)
	{
		// Heroes use the base targeting. The boss picks a random living hero of this slot via
		// GetRandom(0, count-1) for single enemy, or all living heroes for all enemies; other
		// types except self give an empty list.
		List<BUnitbase>list=new List<BUnitbase>();
		if(unit.unitType==EUnitType.Hero)
		{
			list=base.GetSkillTarget(unit,tType);
		}
		else
		{
			if(tType==ECastTargetType.ECTT_SingleEnemy)
			{
				if(heroList.Count>0)
				{
					List<int>aliveIndexes=new List<int>();
					for(int i=0;i<heroList.Count;i++)
					{
						if(!heroList[i].BDie())
						{
							aliveIndexes.Add(i);
						}
					}
					if(aliveIndexes.Count>0)
					{
						list.Add(heroList[aliveIndexes[BattleFuncion.GetRandom(0,aliveIndexes.Count-1)]]);
					}
				}
			}
			else if(tType==ECastTargetType.ECTT_AllEnemy)
			{
				for(int i=0;i<heroList.Count;i++)
				{
					if(!heroList[i].BDie())
					{
						list.Add(heroList[i]);
					}
				}
			}
			else if(tType==ECastTargetType.ECTT_Self)
			{
				list.Add(unit);
			}
		}
		return list;
	}
}
