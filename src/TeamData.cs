/*
 * Singleton for one team slot, chosen by TeamIndex, holding the heroes, gold, boss progress, boss
 * attempts and, through MapData, map progress. Gold is stored offset by a random seed, as diamonds
 * are in GameData. init builds a fresh team. Save writes one file per TeamIndex, and Load reads
 * the same layout, with the later blocks tolerating a file that ends early.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class TeamData : Singleton<TeamData>
{
	#region 基本数据
	public int TeamIndex = 1;//玩家序号，多账号记录
    private int randomseed = 10;//欺骗成就
	/// <summary>
	/// Each HeroData looks up its config and resets its skills on construction. Every listed hero
	/// starts active.
	/// </summary>
	public void init(List<int> heroidlist)
    {
		HeroDataList.Clear();
        for (int i = 0; i < heroidlist.Count; i++)
        {
            HeroData hd = new HeroData(heroidlist[i]);
            hd.index = (int)EPointIndex.EPoint_Active;
            HeroDataList.Add(hd);
        }
        randomseed = BattleFuncion.GetRandom(20, 50);
        // Stored offset by a seed from GetRandom(20, 50), so GetGold reports 0 for a new team.
        gold = 0 - randomseed;

        Singleton<MapData>.Instance.ReInit();
        Singleton<MapData>.Instance.mapConfigID = 1;
        Singleton<MapData>.Instance.mapID = 1;

        // Reports the team index as the account to TalkingDataManager.
        TalkingDataManager.GetInstance().TDSetAccount(this.TeamIndex.ToString());

        this.initboss();
    }
	#endregion
    #region BOSS

    public int BossTimes=0;
    public int BossTimesAddTime=0;

    public int[] BossDiamond = new int[5] { 30, 50, 80, 110, 150 };
    public int[] BossCard = new int[5] { 2, 3, 4, 5, 5 };
    private int[] BossID = new int[] { 100, 101, 102, 103, 104 };
    public List<BossData> BossList = new List<BossData>();
    public List<int> OpenBossIDList = new List<int>();
    private void initboss()
    {
        // Creates one BossData per id in BossID. Only the first boss is unlocked, with 6 attempts
        // and no pending refill time.
        this.BossList.Clear();
        for (int i = 0; i < this.BossID.Length; i++)
        {
            BossData bd = new BossData(this.BossID[i]);
            bd.Init();
            this.BossList.Add(bd);
        }

        OpenBossIDList.Clear();
        OpenBossIDList.Add(this.BossID[0]);

        BossTimes = 6;
        BossTimesAddTime = 0;
    }


    public void DelBossTimes()
    {
        this.BossTimes--;
        if (BossTimes < 0)
        {
            BossTimes = 0;
        }
        // The timestamp is only set when none is pending, so the first use starts the timer and
        // later uses do not restart it.
        if (this.BossTimesAddTime == 0)
        {
            TimeSpan ts = System.DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
            BossTimesAddTime = (int)ts.TotalSeconds;
        }
    }
    #endregion
	#region 英雄
    public List<HeroData> HeroDataList = new List<HeroData>();
    
	public HeroData GetHeroData(int hid)
    {
        for (int i = 0; i < HeroDataList.Count; i++)
        {
            if (HeroDataList[i].ID == hid)
            {
                return HeroDataList[i];
            }
        }
        return null;
    }
	
	public int GetTeamNum()
	{
		int num = 0;
		for(int i = 0; i < this.HeroDataList.Count; i++)
		{
			// Counts heroes whose index is not negative; ChangeHeroPos marks benched heroes with
			// -1.
			if(this.HeroDataList[i].index >= 0)
			{
				num ++;
			}
		}
		
		return num;
	}

    public HeroData GetHeroDataByID(int id)
    {
        for (int i = 0; i < this.HeroDataList.Count; i++)
        {
            if (HeroDataList[i].ID == id)
            {
                return this.HeroDataList[i];
            }
        }

        return null;
    }

    public void ChangeHeroPos(List<int> newpos)
    {
        // All heroes are benched first, so any hero missing from newpos stays at -1.
        for (int i = 0; i < HeroDataList.Count; i++)
        {
            this.HeroDataList[i].index = -1;
        }

        // Swaps each requested hero into slot i and marks it active. For [A,B,C] with newpos
        // [C,A], the first step gives [C,B,A] and the second gives [C,A,B], with B benched. newpos
        // must not be longer than HeroDataList, since slot i is read directly.
        for (int i = 0; i < newpos.Count; i++)
        {
            int heroid = newpos[i];
            if (HeroDataList[i].ID == heroid)
            {
                this.HeroDataList[i].index = (int)EPointIndex.EPoint_Active;
            }
            else
            {
                for (int k = 0; k < this.HeroDataList.Count; k++)
                {
                    if (this.HeroDataList[k].ID == heroid)
                    {
                        HeroData tmpp = this.HeroDataList[k];
                        this.HeroDataList[k] = this.HeroDataList[i];
                        this.HeroDataList[i] = tmpp;
                        this.HeroDataList[i].index = (int)EPointIndex.EPoint_Active;
                    }
                }
            }

        }
    }
	#endregion
	#region 货币
	private int gold = 0;
	private int diamond = 0;
    public int GetGold()
    {
        // Removes the storage offset, as GameData.GetDiamond does.
        return gold + randomseed;
    }

    public void AddGold(int num)
    {
        gold += num;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event, null);
    }

    public void UseGold(int num)
    {
        gold -= num;
        // Clamps so the reported gold cannot drop below zero.
        if (gold < -randomseed)
        {
            gold = -randomseed;
        }
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event, null);
    }
	#endregion
    public BossData GetBossData(int id)
    {
        for (int i = 0; i < this.BossList.Count; i++)
        {
            if (this.BossList[i].ID == id)
            {
                return this.BossList[i];
            }
        }

        return null;
    }
	#region 存档
	public string FileName = "teamdata";
    public void Save()
    {
		// The team index is appended to the name, so team 1 saves to "teamdata1".
		string path = FilePath.GetDataFilePath(FileName + TeamIndex, false);
		FileStream fs = new FileStream(path, FileMode.Create);
		
		BinaryWriter w = new BinaryWriter(fs);
        // Layout: seed, gold, heroes, map data, per-hero talents, boss list, unlocked boss ids,
        // boss times, then per-hero experience. Load must follow this order exactly.
        w.Write(randomseed);
        w.Write(gold);
		w.Write(HeroDataList.Count);
		for (int i = 0; i < HeroDataList.Count; i++)
		{	
			HeroDataList[i].Save(w);
		}

        Singleton<MapData>.Instance.Save(w);
        
        //保存没个hero的天赋
        for (int i = 0; i < HeroDataList.Count; i++)
        {
            w.Write(HeroDataList[i].HeroTalentIDList.Count);
            for (int j = 0; j < HeroDataList[i].HeroTalentIDList.Count; j++)
            {
                w.Write(HeroDataList[i].HeroTalentIDList[j]);
            }
        }

        //写入Boss数据
        w.Write(this.BossList.Count);
        for (int i = 0; i < this.BossList.Count; i++)
        {
            BossList[i].Save(w);
        }

        w.Write(OpenBossIDList.Count);
        for (int i = 0; i < OpenBossIDList.Count; i++)
        {
            w.Write(OpenBossIDList[i]);
        }

        w.Write(this.BossTimes);
        w.Write(BossTimesAddTime);

        //保存每个hero的经验
        for (int i = 0; i < HeroDataList.Count; i++)
        {
            w.Write(HeroDataList[i].Exp);
        }
		
		w.Close();
		fs.Close();
	}
	
	public void Load()
    {
		string path = FilePath.GetDataFilePath(FileName + TeamIndex, false);
		using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		
		using BinaryReader r = new BinaryReader(fs);
        randomseed = r.ReadInt32();
        gold = r.ReadInt32();
		int cnt = r.ReadInt32();
		HeroDataList.Clear();
		for (int i = 0; i < cnt; i++)
		{
			HeroData hd = new HeroData();
			// HeroData.Load runs init, so each hero's config is re-fetched as it is read.
			hd.Load(r);
			HeroDataList.Add(hd);
		}

        Singleton<MapData>.Instance.Load(r);
        
		// The talent, boss and experience blocks each catch their own read errors, so a file that
		// ends early, such as one saved before experience was kept, keeps the data read so far.
		try
        {
            //读取到没个hero的天赋
            for (int i = 0; i < HeroDataList.Count; i++)
            {
                int talentcnt = r.ReadInt32();
                HeroDataList[i].HeroTalentIDList.Clear();
                for (int j = 0; j < talentcnt; j++)
                {
                    HeroDataList[i].HeroTalentIDList.Add(r.ReadInt32());
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("team load " + ex);
        }
		
		
        //读取Boss数据
        try
        {
            this.BossList.Clear();
            int bossCount = r.ReadInt32();
            for (int i = 0; i < bossCount; i++)
            {
                BossData bossData = new BossData();
                bossData.Load(r);
                BossList.Add(bossData);
            }

            int openBossCount = r.ReadInt32();
            OpenBossIDList.Clear();
            for (int i = 0; i < openBossCount; i++)
            {
                OpenBossIDList.Add(r.ReadInt32());
            }

            BossTimes = r.ReadInt32();
            BossTimesAddTime = r.ReadInt32();
        }
        catch (Exception ex)
        {
            Debug.LogError("boss load " + ex);
        }

        //读取每个hero的经验
        try
        {
            for (int i = 0; i < HeroDataList.Count; i++)
            {
                // If this block fails, heroes keep the Exp of 0 they were constructed with.
                HeroDataList[i].Exp = r.ReadInt32();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("exp load " + ex);
        }

        // A missing or empty boss block falls back to a fresh boss setup. That setup also resets
        // the unlocked list and attempt counters read above.
        if (this.BossList.Count == 0)
        {
            this.initboss();
        }

		r.Close();
		fs.Close();
    }
	#endregion
}
