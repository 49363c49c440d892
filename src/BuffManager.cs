/*
 * Keeps one unit's buff list. Update ticks each buff with the battle delta time, and AddBuff
 * filters and creates buffs. The removal methods either drop an entry directly or run a buff's
 * RemoveBuffLogic, which calls RemoveBuff(Buff) itself to leave the list. BuffChangeEvent fires
 * when a buff with Bshow above 0 is added or removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class BuffManager
{
	BUnitbase carrier;
	public List<Buff>buffList=new List<Buff>();
	public BuffManager(BUnitbase unit)
	{
		carrier=unit;
	}
	public void Update()
	{
		for(int i=0;i<buffList.Count;i++)
		{
			Buff buff=buffList[i];
			buff.Update(Singleton<Battlelogic>.Instance.GetDTime());
			// A buff that ran out has left the list, so the next one is now at i.
			if(!buffList.Contains(buff))
				i--;
		}
	}

	public List<Buff> GetBuffbyType(EBuffType type)
	{
		List<Buff>list=new List<Buff>();
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffType==type)
			{
				list.Add(buffList[i]);
			}
		}
		return list;
	}
	
	public bool BHaveBuffByID(int  id)//id唯一
	{
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffID==id)
			{
				return true;
			}
		}
		return false;
	}
	public bool BHaveBuffType(EBuffType  btype)
	{
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffType==btype)
			{
				return true;
			}
		}
		return false;
		
	}
	
	public Buff AddBuff(int buffID,BUnitbase addunit)
	{
		
		if(buffID==0)
			
		{
			
			return null;
			
		}
		
		BuffConfig  buffData=Singleton<DataManager>.Instance.GetBuffData(buffID);//用buffID来获取BuffData,简称BUFF
		
		if(buffData==null)
			
		{
			Debug.LogError("@@@  添加buff失败  数据空  id="+buffID);
			return null;
			
		}
		
		// A mianyi buff whose Value1 equals the new buff's Buff_type blocks it, and null is
		// returned.
		if(BHaveBuffType(EBuffType.BuffType_mianyi))
		{
			List<Buff> mianyiList=GetBuffbyType(EBuffType.BuffType_mianyi);
			for(int i=0;i<mianyiList.Count;i++)
			{
				if(mianyiList[i].buffConfig.Value1==buffData.Buff_type)
				{
					return null;
				}
			}
		}
		// With a non-zero Priority, no second copy of the same config id is added; the existing
		// one is reset and returned.
		if(carrier!=null&&buffData.Priority!=0)//优先级图标
		{
			for(int i=0;i<buffList.Count;i++)
			{
				if(buffList[i].buffConfig.Id==buffData.Id)
				{
					
					buffList[i].ReInit();//重置
					return buffList[i];
				}
			}
			
		}
		
		
		Buff buff=new Buff(carrier,buffID);
		buff.addunit=addunit;
		buffList.Add(buff);
		if(buff.buffConfig.Bshow>0)
		{
			carrier.BuffChangeEvent();
		}
		return buff;
	}
	
	public void RemoveBuff(Buff buff)
	{
		if(!buffList.Contains(buff))
			return;
		buffList.Remove(buff);
		if(buff.buffConfig.Bshow>0)
		{
			carrier.BuffChangeEvent();
		}
	}
	
	public void RemoveBuff(EBuffType btype)
	{
		
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffType==btype)
			{
				buffList[i].RemoveBuffLogic();
				// Only the first buff of the type is removed.
				return;
			}
		}
		
	}
	
	public void RemoveCDBuff()//移除含有CD的BUFF在westOut移除
	{
		
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffTime!=-1)
			{
				buffList[i].RemoveBuffLogic();
				// RemoveBuffLogic has already taken this buff out of the list, so the index steps
				// back.
				i--;
				
			}
		}
		carrier.BuffChangeEvent();
	}
	
	public void RemoveNotCDBuff()//移除非即时BUFF在HurtOut移除
	{
		
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].BuffTime==-1)
			{
				buffList[i].RemoveBuffLogic();
				i--;
			}
		}
		carrier.BuffChangeEvent();
	}
	
	
	public void EnemyRemoveAllBuff()
	{
		// Clears the list without RemoveBuffLogic, so no end effects run and attribute changes
		// stay.
		buffList.Clear();
	}
	
	public List<Buff> GetCDBuffList()
	{
		// Selects by Bshow above 0, the same test that triggers BuffChangeEvent.
		List<Buff>list=new List<Buff>();
		for(int i=0;i<buffList.Count;i++)
		{
			if(buffList[i].buffConfig.Bshow>0)
			{
				list.Add(buffList[i]);
			}
		}
		return list;
	}
}
