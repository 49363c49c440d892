/*
 * Singleton holding account-wide progress: the diamond balance, owned hero ids, cards, ten
 * achievement counters with stars, shop refresh time and item lists, and the tutorial step. Init
 * resets everything to a fresh account. The mutators keep the counters in ChengjiuData current as
 * play happens. Save and Load move all of it through one binary file, and both must walk the
 * fields in exactly the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class GameData : Singleton<GameData>
{
    public void Clear()
    {

    }

    /// <summary>
    /// Order matters here: the heroes are added before the achievement arrays are replaced, so the
    /// counts have to be rebuilt afterwards.
    /// </summary>
    public void Init()
    {
		HeroIDList.Clear();
		
		AddHero(1);
        AddHero(2);
        AddHero(3);
        AddHero(4);
 
        // Diamonds are stored offset by a random base (100–999): diamond starts at -baseRandom, so
        // GetDiamond reports 0 before the starting grant.
        baseRandom = UnityEngine.Random.Range(100,1000);
        diamond = -baseRandom;
        DoubleSpeedTime = 0;
        DoubleGoldTime = 0;
        DoubleAttackTime = 0;

		ChengjiuData = new int[10];
		ChengjiuStar = new int[10];
		// The heroes above were counted into the old array.
		ChengjiuCheck();

        ShopUpdateTime = 0;

        freeShopItem.Clear();
        cardShopItem.Clear();
        TeachIndex = 0;
        // Runs after the arrays are replaced, so ChengjiuData[7] records 288 in the new array; it
        // also raises the gold-change event.
        AddDiamond(288);
    }

    /// <summary>
    /// Achievement counters by index: 1 highest stage, 2 monsters killed, 3 bosses killed, 4
    /// distinct cards, 5 heroes owned, 6 boxes opened, 7 diamond balance.
    /// </summary>
    public int[] ChengjiuData = new int[10];
    public int[] ChengjiuStar = new int[10];

    public void ChengjiuCheck()
    {
        ChengjiuData[5] = this.HeroIDList.Count;
    }

    public float DoubleGoldTime;
    public float DoubleSpeedTime;
    public float DoubleAttackTime;

    private int ShopUpdateTime;
    public List<ShopItem> freeShopItem = new List<ShopItem>();//每5分钟更新
    public List<ShopItem> cardShopItem = new List<ShopItem>();//花钻石刷新   

    public int TeachIndex = 0;

    
    //刷新免费物品状态
    public void updateShopTime()
    {
        // Stores the current time as whole seconds since a fixed UTC epoch; GetShopLeftTime
        // measures against the same epoch.
        TimeSpan ts = System.DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
        ShopUpdateTime = (int)ts.TotalSeconds;
    }

    public int GetShopLeftTime()
    {
        TimeSpan ts = System.DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
        // Counts down a 300-second window from the last refresh, so a refresh 120 s ago leaves
        // 180. Once the window has passed, the result is clamped to 0.
        int leftTime = 300 - (((int)ts.TotalSeconds) - ShopUpdateTime);
        if (leftTime < 0)
        {
            leftTime = 0;
        }
        return leftTime;
    }



    private int baseRandom = 0;
    private int diamond = 0;
    public int GetDiamond()
    {
        // Undoes the storage offset: with baseRandom 500 and diamond -212, this reports 288.
        return diamond + baseRandom;
    }

    public void AddDiamond(int num)
    {
        diamond += num;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event, null);
        ChengjiuData[7] = this.GetDiamond();
    }

    public void UseDiamond(int num)
    {
        diamond -= num;
        // Clamps so the reported balance cannot go below zero. For example, with base 500 and 288
        // held, using 300 gives -512, which is reset to -500, so 0 is shown.
        if (diamond < -baseRandom)
        {
            diamond = -baseRandom;
        }

        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event, null);

        ChengjiuData[7] = this.GetDiamond();
    }

    private List<int> HeroIDList = new List<int>();
    /// <summary>
    /// Ignores duplicate ids but refreshes the hero count achievement either way.
    /// </summary>
    public void AddHero(int heroid)
    {
        if (!HeroIDList.Contains(heroid))
        {
            HeroIDList.Add(heroid);
        }

        ChengjiuData[5] = this.HeroIDList.Count;
    }

    public List<int> GetMyHeros()
    {
        // Returns the live list itself, so changes made by callers alter the owned heroes.
        return this.HeroIDList;
    }

    public bool BHaveHero(int id)
    {
        for (int i = 0; i < HeroIDList.Count; i++)
        {
            if (HeroIDList[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateStage(int id)
    {
        if (ChengjiuData[1] < id)
        {
            ChengjiuData[1] = id;
        }
    }

    public void AddKillMonster()
    {
        this.ChengjiuData[2]++;
    }

    public void AddKillBoss()
    {
        this.ChengjiuData[3]++;
    }

    public void AddOpenBox()
    {
        this.ChengjiuData[6]++;
    }

    public List<CardData> CardList = new List<CardData>();
    /// <summary>
    /// A duplicate card only raises that card's num and returns early. A new card is added with num
    /// 1, and ChengjiuData[4] is set to the number of distinct cards.
    /// </summary>
    public void AddCard(int id)
    {
        for (int i = 0; i < CardList.Count; i++)
        {
            if (CardList[i].CardID == id)
            {
                CardList[i].num ++;
                return;
            }
        }

        CardData cd = new CardData(id);
        cd.num = 1;
        CardList.Add(cd);

        this.ChengjiuData[4] = this.CardList.Count;
    }
	
	public void Save()
	{
		string path = FilePath.GetDataFilePath(FileName, false) ;
		// FileMode.Create overwrites any earlier save.
		FileStream fs = new FileStream(path, FileMode.Create);
		
		BinaryWriter w = new BinaryWriter(fs);
		w.Write(baseRandom);
		w.Write(diamond);
		// The timers are cast to int, so any fractional seconds are dropped from the save.
		w.Write((int)DoubleSpeedTime);
		w.Write((int)DoubleGoldTime);
		w.Write((int)DoubleAttackTime);

		w.Write(HeroIDList.Count);
		for (int i = 0; i < HeroIDList.Count; i++)
		{
			w.Write(HeroIDList[i]);
		}

        w.Write(CardList.Count);
		for (int i = 0; i < CardList.Count; i++)
		{	
			CardList[i].Save(w);
		}

		// The ten counter/star pairs are interleaved, and Load reads them back in the same
		// interleaved order.
		for(int i = 0; i < 10; i++)
		{
			w.Write(ChengjiuData[i]);
			w.Write(ChengjiuStar[i]);
		}
		
		w.Write(ShopUpdateTime);
		w.Write(freeShopItem.Count);
		for (int i = 0; i < freeShopItem.Count; i++)
		{	
			freeShopItem[i].Save(w);
		}
		
		w.Write(cardShopItem.Count);
		for (int i = 0; i < cardShopItem.Count; i++)
		{	
			cardShopItem[i].Save(w);
		}
		w.Write(this.TeachIndex);
		
		w.Close();
		fs.Close();
	}
	
	public string FileName = "gamedata";
    public void Load()
    {
        string path = FilePath.GetDataFilePath(FileName, false) ;
		using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);

		using BinaryReader r = new BinaryReader(fs);
		baseRandom = r.ReadInt32();
		diamond = r.ReadInt32();
		// These reads mirror Save field for field; any change to the write order must be made here
		// too.
		DoubleSpeedTime = r.ReadInt32();
		DoubleGoldTime = r.ReadInt32();
		DoubleAttackTime = r.ReadInt32();
		int cnt = r.ReadInt32();
		HeroIDList.Clear();
		for (int i = 0; i < cnt; i++)
		{
			HeroIDList.Add(r.ReadInt32());
		}


        cnt = r.ReadInt32();
        CardList.Clear();
		for (int i = 0; i < cnt; i++)
		{
            CardData card = new CardData();
            card.Load(r);
			CardList.Add(card);
		}

		// Fills the existing arrays in place, so they must already hold 10 entries.
		for(int i = 0; i < 10; i++)
		{
			ChengjiuData[i] = r.ReadInt32();
			ChengjiuStar[i] = r.ReadInt32();
		}
		
		ShopUpdateTime = r.ReadInt32();

		freeShopItem.Clear();
		cnt = r.ReadInt32();
		for (int i = 0; i < cnt; i++)
		{
			ShopItem item = new ShopItem();
			item.Load(r);
			freeShopItem.Add(item);
		}
		
		cardShopItem.Clear();
		cnt = r.ReadInt32();
		for (int i = 0; i < cnt; i++)
		{
			ShopItem item = new ShopItem();
			item.Load(r);
			cardShopItem.Add(item);
		}

		this.TeachIndex = r.ReadInt32();
				
		r.Close();
		fs.Close();
    }
}
