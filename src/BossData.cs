/*
 * Tracks one boss's kill count, last kill time and three HP values, and derives its level and
 * maximum HP from the scene config and the kill count. Init and KillBoss both refill the HP values
 * through GetBossMaxHP. GetBossLeftCDTime measures a 600-second cooldown from killTime. Save and
 * Load write and read the same six Int32 values in the same order: ID, killNum, killTime, then the
 * three HP entries.
 */
using System;
using System.IO;
using UnityEngine;

public class BossData
{
    public int ID;

    public SceneConfig sceneConfig;

    /// <summary>
    /// Whole seconds since a fixed UTC epoch at the last kill; Init sets it to 0.
    /// </summary>
    public int killTime;
    int killNum;

    /// <summary>
    /// Index 0 is the value shown by GetBossHpBarValue and uses its own max-HP formula; indices 1
    /// and 2 share the second formula.
    /// </summary>
    int[] HP = new int[3];

    public BossData()
    {
    }

    public BossData(int id)
    {
        ID = id;
        // GetLevel reads sceneConfig.Type, so an instance made with the parameterless constructor
        // needs Load before any HP or level call.
        sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(ID);
    }

    public void SetHP(int index, int value)
    {
        HP[index] = value;
    }

    public void Init()
    {
        killNum = 0;
        killTime = 0;
        // Refills HP only after killNum is reset, so the maxima match the new level.
        reInit();
    }

    void reInit()
    {
        HP[0] = GetBossMaxHP(0);
        HP[1] = GetBossMaxHP(1);
        HP[2] = GetBossMaxHP(2);
    }

    public void KillBoss()
    {
        killNum++;
        TimeSpan t=DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0); 
        killTime = (int)t.TotalSeconds;
        // Runs after killNum++, so the refilled HP uses the raised level.
        reInit();
    }

    public int GetLevel()
    {
        // Each kill adds 5 levels: with Type 3 and two kills the level is 3 + 10 = 13.
        return sceneConfig.Type + killNum * 5;
    }


    public float GetBossHpBarValue()
    {
        return HP[0] * 1.0f / GetBossMaxHP(0);
    }

    public int getBossCurrentHP(int index)
    {
        return HP[index];
    }

    public int GetBossMaxHP(int index)
    {
        int lv = GetLevel();

        int result = 0;

        if (index == 0)
        {
            // Integer arithmetic with truncating division: at level 10 this gives (70 * 70 / 2) *
            // 10 - 13500 = 2450 * 10 - 13500 = 11000.
            result = ((60 + lv) * (60 + lv) / 2) * lv - 13500;
        }
        else
        {
            // At level 10 this gives 60 * 60 = 3600.
            result = (50 + lv) * (50 + lv);
        }

        return result;
    }

    public int GetBossLeftCDTime()
    {
        TimeSpan t = DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0);
        // The time left is 600 minus the seconds since the kill; a kill 100 seconds ago leaves
        // 500.
        int leftTime= 600 - ((int)t.TotalSeconds - killTime);

        if (leftTime < 0)
        {
            leftTime = 0;
        }

        // A killTime later than now pushes the result above 600, and that case also returns 0.
        if (leftTime > 600)
        {
            leftTime = 0;
        }

        return leftTime;
    }

    public void Save(BinaryWriter w)
    {
        w.Write(ID);
        w.Write(killNum);
        w.Write(killTime);

        for (int i = 0; i < 3; i++)
        {
            w.Write(HP[i]);
        }
    }


    public void Load(BinaryReader r)
    {
        ID = r.ReadInt32();
        // The config is looked up before the HP loop because GetBossMaxHP needs it through
        // GetLevel.
        sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(ID);
        killNum = r.ReadInt32();
        killTime = r.ReadInt32();
        
        for (int i = 0; i < 3; i++)
        {
            HP[i] = r.ReadInt32();
            // The clamp runs after killNum has been read, so stored HP is capped at the maximum
            // for the loaded level.
            if(HP[i]>GetBossMaxHP(i)){
                HP[i] = GetBossMaxHP(i);
            }
        }
    }

}
