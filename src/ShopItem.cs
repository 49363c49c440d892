/*
 * A single shop entry with its type, id, count and bought flag. Save and Load write and read three
 * ints and a bool in the same order.
 */
using System;
using System.IO;
using UnityEngine;

public class ShopItem
{
	public int Type;//type=1时,ID表示装备ID,type=0时,ID表示item物品ID
	public int ID;	
	public int num;		
	public bool bBuy = false;
	
	public void Save(BinaryWriter w)
	{
		w.Write(Type);
		w.Write(ID);
		w.Write(num);
		w.Write(bBuy);
	}
	
	public void Load(BinaryReader r)
	{
		Type = r.ReadInt32();
		ID = r.ReadInt32();
		num = r.ReadInt32();
		bBuy = r.ReadBoolean();
	}
}
