/*
 * Manages one buff instance on a carrier unit. Construction resets the buff, then applies its
 * attribute deltas and any bianyang change. addunit is set by BuffManager only after the
 * constructor returns, so it is still null during that first addBuffLogic. On each tick, liuxue,
 * ranshao and zhongdu buffs damage the carrier based on addunit's Attack. RemoveBuffLogic runs the
 * end effects, takes the buff out of the manager's list and reverses the attribute deltas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Buff : BuffBase
{
	public BUnitbase carrier;
	public BUnitbase addunit;
	List<Unit> unitlist = new List<Unit>();
	public Buff(BUnitbase unit,int id):base(id)
	{
		ReInit();
		this.carrier=unit;
		addBuffLogic();
	}
	public override void Update(float time)
	{
		
		base.Update(time);
		
	}
	
	//每1S调用 (与攻击有关的buff跳血效果)
	public override void TickBuffLogic()
	{
		
		if(carrier!=null)
		{
			
			setAttributeHP();
			return;
		}
		
	}
	
	//每秒产生的效果如：毒、燃烧...)
	void setAttributeHP()
	{
		
		if(BuffType==EBuffType.BuffType_liuxue||
		   BuffType==EBuffType.BuffType_ranshao||
		   BuffType==EBuffType.BuffType_zhongdu)
		{
			int attack=0;
			if(addunit!=null)
			{
				attack=addunit.Attack;
				if(BuffType==EBuffType.BuffType_zhongdu&&
				   addunit.buffManager.BHaveBuffType(EBuffType.BuffType_zhongdu_up1))
				{
					attack=addunit.Attack*2;
				}
				
			}
			else
			{
				attack=carrier.Attack;
			}
			// Damage is a third of the attack, at least 1, or a quarter when addunit is a boss:
			// attack 10 gives 3, or 2 from a boss. With zhongdu_up1 on the adder, zhongdu uses
			// double attack.
			int damage=attack/3;
				if(damage<1)damage=1;
				
				
				if(addunit!=null&&addunit.bBoss)
				{
					
					damage=attack/4;
					
					
					
					if(damage<1)damage=1;
				}
				
				DamageResult dr=new DamageResult();
				dr.Damage=damage;
				dr.Type=EDamageType.Normal;
				if(BuffType==EBuffType.BuffType_liuxue)
				{
					dr.skillCtype=ESkill_Color_type.Eskill_Color_red;
				}
				else if(BuffType==EBuffType.BuffType_ranshao)
				{
					dr.skillCtype=ESkill_Color_type.Eskill_Color_orange;
				}
				else if(BuffType==EBuffType.BuffType_zhongdu)
				{
					dr.skillCtype=ESkill_Color_type.ESkill_Color_green;
				}
				dr.AttackUnit=addunit;
				carrier.DecHp(dr,false,true);
			}
			
		}
	
	void removeBuffState()
	{
		
		if(carrier!=null)
		{
			//移除增益
			changeAttribute(-1);
			
		}
		
		
	}
	
	public override void addBuffLogic()
	{
		
		if(carrier!=null)
		{
			//添加增益
			changeAttribute(1);
		}
		if(BuffType==EBuffType.BuffType_bianyang)
		{
			carrier.ChangeBianYang();
		}
	}
	
	public override void RemoveBuffLogic()//移除
	{
		if(BuffType==EBuffType.BuffType_zuzhou)
		{
			if(addunit!=null&&addunit.buffManager.BHaveBuffType(EBuffType.BuffType_big_zuzou))
			{
				
				// With big_zuzou on the adder, a carrier under 10% health at removal takes HP+1
				// damage.
				if(carrier.HP*1.0f/carrier.MaxHp<0.1f)
				{
					DamageResult dr=new DamageResult();
					dr.Type=EDamageType.Buff;
					dr.Damage=carrier.HP+1;
					carrier.DecHp(dr,false,true);
				}
			}
		}
		if(BuffType==EBuffType.BuffType_bingdong)
		{
			if(addunit!=null&&addunit.buffManager.BHaveBuffType(EBuffType.BuffType_bingdong_re_damage))
			{
				DamageResult dr=new DamageResult();
				dr.Type=EDamageType.Buff;
				dr.Damage=addunit.Attack;
				carrier.DecHp(dr,false,true);
			}
		}
		if(BuffType==EBuffType.BuffType_bianyang)
		{
			carrier.BianYangBack();
		}
		
		if(carrier!=null)
		{
			carrier.buffManager.RemoveBuff(this);
		}
		
		
		removeBuffState();
	}
	
	void changeAttribute(int plusMinus)//添加数量
	{
		
		// Attribute_id and Attribute are parallel lists. Ids of 0 or below are skipped, and
		// plusMinus -1 undoes exactly what +1 added.
		for(int i=0; i<buffConfig.Attribute_id.Count; i++)
		{
			if(buffConfig.Attribute_id[i]>0)
			{
				carrier.ChangeAtt(buffConfig.Attribute_id[i],buffConfig.Attribute[i]*plusMinus);
				
			}
		}
	}
}
