/*
 * Holds one unit's skills in order and drives them. Update ticks every skill unless the owner has
 * a bingdong or xuanyun buff, which freezes all timers. GetCanUseSkill returns the first ready
 * skill whose target type yields a target, so list order sets priority.
 */
using UnityEngine;
using System.Collections.Generic;
public class BSkillManager
{
	BUnitbase player;
	public List<BSkill>SkillList=new List<BSkill>();
	public BSkillManager(BUnitbase _player)
	{
		player=_player;
	}
	public void AddSkill(BSkill skill)
	{
		SkillList.Add(skill);
	}
	public void CleanSkill()
	{
		SkillList.Clear();
	}
	public void Update()
	{
		if(player.buffManager.BHaveBuffType(EBuffType.BuffType_bingdong)
		   ||player.buffManager.BHaveBuffType(EBuffType.BuffType_xuanyun))
		{
			return;
		}
		for(int i=0;i<SkillList.Count;i++)
		{
			SkillList[i].Update();
		}
	}
	public BSkill GetCanUseSkill()
	{
		BSkill skill=null;
		for(int i=0;i<SkillList.Count;i++)
		{
			if(SkillList[i].CanPlay())
			{
				if(player.mapItemLogic.GetSkillTarget(player,SkillList[i].castTargetType).Count>0)
				{
					skill=SkillList[i];
					break;
				}
			}
		}
		return skill;
	}
	public void refreshCD()
	{
		for(int i=0;i<SkillList.Count;i++)
		{
			SkillList[i].CleanCD();
		}
	}
}
