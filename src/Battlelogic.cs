/*
 * BattleConfig holds static tuning values, colour tables and a hex-to-Color helper. Battlelogic is
 * the singleton for the main map. InitBattle lays out eight ordinary tiles and the boss tile (ID
 * 99) in the scroll view, then places the team's heroes on tiles. Update ticks heroes, then tiles.
 * BBossMapLock reports whether any ordinary tile is unfinished. AutoTask and bShowAutoTaskEffect
 * use it to move heroes from finished tiles to free ones, or onto the boss. MapItemLogicClear
 * reacts to a cleared tile; when the boss tile clears, it advances stageID, picks a new scene
 * config, resets every tile and saves. stageID and sceneConfig drive GetMonsterID, GetBossID and
 * GetLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleConfig
{


    /// <summary>
    /// Expects at least six hex digits with no prefix, read as RR, GG and BB pairs; shorter input
    /// makes Substring throw. For "FF8000" the result is (1, 128/255, 0) with alpha 1.
    /// </summary>
    public static Color HexToColor(string hex)
    {

        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        return new Color(r, g, b);
    }

    public static int Search_max_time = 5;
    public static int Box_open_time = 5;
    public static int Search_box_pct = 25;
    public static int Hero_die_time = 12;
    public static int Hero_die_Level_money = 80;

    public static int HeroLevelUp_event = 1000;
    public static int HeroRefresh_event = 1001;
    public static int HeroRefreshSkill_event = 1002;
    public static int GoldChange_event = 1100;

    public static float MapProgress_M_value = 0.25f;

    /// <summary>
    /// Six entries, in the same order as the six strings in SkillColorStr.
    /// </summary>
    public static Color[] SkillColor = new Color[] {
        new Color (80 / 255.0f, 80 / 255.0f, 80 / 255.0f),
        new Color (54 / 255.0f, 226 / 255.0f, 48 / 255.0f),
        new Color (47 / 255.0f, 190 / 255.0f, 1),
        new Color (221 / 255.0f, 0 / 255.0f, 221 / 255.0f),
        new Color (1, 172 / 255.0f, 0),
        new Color (1, 20 / 255.0f, 0),
    };

    /// <summary>
    /// Six-digit hex colours in square brackets, the inline colour form NGUI labels read.
    /// </summary>
    public static string[] SkillColorStr = new string[]
    {
        "[FFFFFF]","[00FF24]","[2FBEFF]","[DE00DE]","[FFAC00]","[FF1400]"
    };

    public static int[] SkillLevelUpUseGold = new int[] { 100, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

    /// <summary>
    /// Entries 1 to 17 are six-digit hex strings in the form HexToColor parses.
    /// </summary>
    public static string[] heroColor = new string[18]
    {
        "",
        "347FFF","B400FF","FFA419","FF2DDB","B74FFF",
        "326EFF","324EF3","3DFDDE","FF2C1C","29FF19",
        "00CFFF","FF4D3E","FF8519","EAE272","88FFAD",
        "5DFF85","FFED1A"
    };
}

public class Battlelogic : Singleton<Battlelogic>
{
    //战斗环境
    List<MapItemLogic> MapItemList = new List<MapItemLogic>();
    public List<BHero> HeroList = new List<BHero>();

    /// <summary>
    /// The boss tile created in InitBattle; AutoTask moves heroes onto it and MapItemLogicClear
    /// resets its display.
    /// </summary>
    BossMapItemLogic bossLogic = null;

    public int stageID = 1;
    /// <summary>
    /// Multiplier applied by GetDTime to the frame time.
    /// </summary>
    public float Speed = 1;

    UIScrollBar scrollBar;

    public bool bShowTeach = false;
    /// <summary>
    /// The current scene; CreateSceneData compares against it to avoid repeating a scene.
    /// </summary>
    SceneConfig sceneConfig = null;

    public void InitBattle()
    {
        stageID = Singleton<MapData>.Instance.mapID;

        BattleUI.Instance.SetStage(stageID);
        sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(Singleton<MapData>.Instance.mapConfigID);

        //地图环境生成
        BattleFuncion.SetRandomSeed(100 + UnityEngine.Random.Range(1, 100));

        Transform trans = BattleUI.Instance.transform.Find("ScrollView").transform;
        GameObject mapItem = BattleUI.Instance.transform.Find("mapitem").gameObject;

        scrollBar = BattleUI.Instance.transform.Find("ProgressBar").gameObject.GetComponent<UIScrollBar>();
        scrollBar.AimSpeed = 0.05f;

        MapItemList.Clear();

        // Tile art is a random sprite name from 1 to 44; stages 1 and 2 always use 11.
        int ranMapId = BattleFuncion.GetRandom(1, 44);
        if (stageID < 3)
            ranMapId = 11;

        mapItem.transform.Find("map/map/s1").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";
        mapItem.transform.Find("map/map/s2").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";
        BattleUI.Instance.transform.Find("bossmapitem/map/map/s1").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";

        // Two columns: even tiles at x = -176, odd at 176; y = 200 - 320*(i/2) gives rows at 200,
        // -120, -440 and -760. The boss tile later goes below them at -1150.
        for (int i = 0; i < 8; i++)
        {
            GameObject tile = GameObject.Instantiate(mapItem);
            tile.transform.parent = trans;
            tile.transform.localScale = Vector3.one;
            tile.name = i + "";

            int posx = 176;
            if (i % 2 == 0)
            {
                posx = -176;
            }


            tile.transform.localPosition = new Vector3(posx, 200 - 320 * (i / 2), 0);

            MapItemLogic mapItemLogic = new MapItemLogic(i, tile.transform);
            // Stored progress is a percentage; 50 becomes 0.5, and 1 or more counts as finished.
            mapItemLogic.SetProgress(Singleton<MapData>.Instance.mapProgress[i] * 0.01f);
            MapItemList.Add(mapItemLogic);
        }

        mapItem.SetActive(false);

        //地图环境生成
        Transform bossmapitemtrans = BattleUI.Instance.transform.Find("bossmapitem");
        // The boss tile is moved into the scroll view and given ID 99 so GetMapItemLogic and list
        // scans treat it like any other tile.
        bossmapitemtrans.parent = trans;
        bossmapitemtrans.name = 99 + string.Empty;
        bossmapitemtrans.localPosition = new Vector3(0, -1150, 0);

        bossLogic = new BossMapItemLogic(99, bossmapitemtrans, true);
        MapItemList.Add(bossLogic);

        GameObject heroItemObj = BattleUI.Instance.transform.Find("heroitem").gameObject;
        heroItemObj.SetActive(true);

        HeroList.Clear();

        int offset = 0;
        // When every ordinary tile is already finished, hero slots shift by 4. Team position 2
        // then lands on tile 6 instead of tile 2.
        if (!BBossMapLock())
        {
            offset = 4;
        }

        for (int i = 0; i < Singleton<TeamData>.Instance.HeroDataList.Count; i++)
        {
            if (Singleton<TeamData>.Instance.HeroDataList[i].index >= 0)
            {
                GameObject gameObject = GameObject.Instantiate(heroItemObj);
                BHero hero = new BHero(Singleton<TeamData>.Instance.HeroDataList[i].ID, i, gameObject, false);
                HeroList.Add(hero);

                // The tile's box is set up before the hero is assigned to it.
                GetMapItemLogic(i + offset).SetMapbox();
                hero.SetMapItem(GetMapItemLogic(i + offset), false);
            }
        }
        heroItemObj.SetActive(false);

        // Heroes are initialised only after all of them have tiles.
        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroList[i].Init();
        }

        // The tutorial opens once per set flag, and only while TeachIndex is 1 or lower.
        if (bShowTeach && Singleton<GameData>.Instance.TeachIndex <= 1)
        {
            bShowTeach = false;
            TeachUI.Instance.Open();
        }

        // With all ordinary tiles finished, the view scrolls toward the lower tiles; otherwise
        // AutoTask spreads the heroes over unfinished tiles.
        if (!BBossMapLock())
        {
            scrollBar.AimValue = 0.75f;
        }
        else
        {
            AutoTask();
        }
    }

    /// <summary>
    /// Returns the first hero with the ID, or null.
    /// </summary>
    public BHero GetHeroByID(int id)
    {
        for (int i = 0; i < HeroList.Count; i++)
        {
            if (HeroList[i].ID == id)
            {
                return HeroList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the living hero with the lowest HP slider. On a tie the earlier hero is kept; if all
    /// are dead, it returns null.
    /// </summary>
    public BHero GetHeroMinHp()
    {
        BHero hero = null;
        for (int i = 0; i < HeroList.Count; i++)
        {
            if (!HeroList[i].BDie())
            {
                if (hero == null)
                    hero = HeroList[i];
                else
                {
                    if (hero.GetHPSliderValue() > HeroList[i].GetHPSliderValue())
                        hero = HeroList[i];
                }
            }
        }
        return hero;
    }

    /// <summary>
    /// Linear search by MapID; on a miss it logs an error and returns null, and callers use the
    /// result directly.
    /// </summary>
    public MapItemLogic GetMapItemLogic(int mapid)
    {
        for (int i = 0; i < MapItemList.Count; i++)
        {
            if (MapItemList[i].MapID == mapid)
            {
                return MapItemList[i];
            }
        }
        Debug.LogError("not find mapitemlogic");
        return null;
    }

    public void ReSetHeroAtt()
    {
        //待开放界面还未生成
        if (BattleUI.Instance.gameObject == null)
            return;

        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroList[i].initAttHero();
        }
    }

    public void Update()
    {
        // Heroes are ticked before tiles each frame.
        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroList[i].Update();
        }
        for (int i = 0; i < MapItemList.Count; i++)
        {
            MapItemList[i].Update();
        }
    }

    /// <summary>
    /// With Speed 2 and a 0.016 s frame, this returns 0.032.
    /// </summary>
    public float GetDTime()
    {
        return Time.deltaTime * Speed;
    }

    public void SetHeroBoxEnable(bool enable)
    {
        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroList[i].heroobj.GetComponent<BoxCollider>().enabled = enable;
        }
    }

    /// <summary>
    /// True while any ordinary (non-boss) tile has progress below 1. False once all of them are
    /// finished, which opens the boss.
    /// </summary>
    public bool BBossMapLock()
    {
        for (int i = 0; i < MapItemList.Count; i++)
        {
            if (!MapItemList[i].Bboss && MapItemList[i].mapprogress < 1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Unlocked: every hero leaves its tile for the boss tile, and the view scrolls almost to the
    /// end. Locked: each hero on a finished tile moves to the first free unfinished tile, if there
    /// is one. The view then scrolls toward the lowest tile ID that still has a hero working on it.
    /// </summary>
    public void AutoTask()
    {
        if (!BBossMapLock())
        {
            for (int i = 0; i < HeroList.Count; i++)
            {
                BHero hero = HeroList[i];
                hero.mapItemLogic.RemoveHero(hero);
                hero.SetBossMapItem(bossLogic);
            }

            scrollBar.AimValue = 0.98f;
        }
        else
        {
            int min = 1000;
            for (int i = 0; i < HeroList.Count; i++)
            {
                BHero hero = HeroList[i];
                if (hero.mapItemLogic.mapprogress >= 1)
                {
                    MapItemLogic map = GetTaskNullHeroItem();
                    if (map != null)
                    {
                        hero.mapItemLogic.RemoveHero(hero);
                        hero.SetMapItem(map, true);
                    }
                }
            }

            for (int i = 0; i < HeroList.Count; i++)
            {
                BHero hero = HeroList[i];
                if (hero.mapItemLogic.mapprogress < 1 && min > hero.mapItemLogic.MapID)
                {
                    min = hero.mapItemLogic.MapID;
                }
            }
            // For example, min 2 gives 0.4 and min 6 gives 0.8. If no hero sits on an unfinished
            // tile, min stays 1000 and the scroll target is left as it is.
            if (min <= 1)
            {
                scrollBar.AimValue = 0;
            }
            else if (min <= 3)
            {
                scrollBar.AimValue = 0.4f;
            }
            else if (min <= 5)
            {
                scrollBar.AimValue = 0.75f;
            }
            else if (min <= 7)
            {
                scrollBar.AimValue = 0.8f;
            }
        }
    }

    /// <summary>
    /// Tells whether AutoTask would change anything. Locked: only if some hero is on a finished
    /// tile and an unfinished tile with no hero exists. Unlocked: true unless a hero is already on
    /// the boss tile.
    /// </summary>
    public bool bShowAutoTaskEffect()
    {
        if (BBossMapLock())
        {
            bool bmapcomplete = false;
            for (int i = 0; i < HeroList.Count; i++)
            {
                BHero hero = HeroList[i];
                if (hero.mapItemLogic.mapprogress >= 1)
                {
                    bmapcomplete = true;
                    break;
                }
            }
            if (bmapcomplete)
            {
                for (int i = 0; i < MapItemList.Count; i++)
                {
                    if (!MapItemList[i].Bboss && MapItemList[i].mapprogress < 1 && MapItemList[i].bHero == null)
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < HeroList.Count; i++)
            {
                BHero hero = HeroList[i];
                if (hero.mapItemLogic.Bboss)
                    return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first ordinary tile in list order that is unfinished and has no hero, or null.
    /// </summary>
    MapItemLogic GetTaskNullHeroItem()
    {
        for (int i = 0; i < MapItemList.Count; i++)
        {
            if (!MapItemList[i].Bboss && MapItemList[i].mapprogress < 1 && MapItemList[i].bHero == null)
            {
                return MapItemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Called when a tile is cleared. If an ordinary tile was the last one left, the boss display
    /// resets and the view scrolls to it, unless the left mouse button is held. If the boss tile
    /// was cleared, the whole map is rebuilt for the next stage.
    /// </summary>
    public void MapItemLogicClear(MapItemLogic logic)
    {
        if (logic.Bboss == false)
        {
            if (!BBossMapLock())
            {
                bossLogic.ResetShow();
                if (!Input.GetMouseButton(0))
                {
                    scrollBar.AimValue = 0.95f;
                }
            }
        }
        else
        {
            //生成新场景
            stageID = stageID + 1;
            // Same art rule as InitBattle, applied to the new stageID.
            int ranMapId = BattleFuncion.GetRandom(1, 44);
            if (stageID < 3)
                ranMapId = 11;

            CreateSceneData();

            for (int i = 0; i < MapItemList.Count; i++)
            {
                // Every tile is reset; ordinary tiles get both sprites and the boss tile only s1.
                MapItemList[i].ResetLogic();
                if (!MapItemList[i].Bboss)
                {
                    MapItemList[i].mapTrans.Find("map/map/s1").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";
                    MapItemList[i].mapTrans.Find("map/map/s2").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";
                }
                else
                {
                    MapItemList[i].mapTrans.Find("map/map/s1").gameObject.GetComponent<UISprite>().spriteName = ranMapId + "";
                }
            }
            for (int i = 0; i < HeroList.Count; i++)
            {
                // Hero i goes back to tile i with no offset, so the heroes restart on the first
                // tiles.
                HeroList[i].SetMapItem(GetMapItemLogic(i), false);
            }
            scrollBar.value = 0;
            scrollBar.AimValue = 0;

            //自动存档
            Singleton<GameData>.Instance.UpdateStage(stageID);
            // The new stage is written to GameData and MapData, and both GameData and TeamData are
            // saved, so a reload starts at this stage.
            Singleton<MapData>.Instance.mapID = stageID;
            Singleton<MapData>.Instance.ReInit();
            BattleUI.Instance.SetStage(stageID);
            MainUI.Instance.UpdateAutoTaskEffect();
            TalkingDataManager.GetInstance().TDSetLevel(stageID);

            Singleton<GameData>.Instance.Save();
            Singleton<TeamData>.Instance.Save();
        }
    }

    /// <summary>
    /// Stage 1 uses config 1 and stage 2 uses config 4. Later stages draw from 2 to 38 and redraw
    /// once if the draw matches the current scene, so a repeat is less likely but still possible.
    /// The choice is stored in MapData and cached in sceneConfig.
    /// </summary>
    void CreateSceneData()
    {
        int sceneConfigId = 1;
        if (stageID < 3)
        {
            if (stageID == 1)
            {
                sceneConfigId = 1;
            }
            else if (stageID == 2)
            {
                sceneConfigId = 4;
            }
        }
        else
        {
            sceneConfigId = BattleFuncion.GetRandom(2, 38);
            if (sceneConfig != null && sceneConfigId == sceneConfig.Id)
            {
                sceneConfigId = BattleFuncion.GetRandom(2, 38);
            }
        }
        Singleton<MapData>.Instance.mapConfigID = sceneConfigId;
        sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(sceneConfigId);
    }

    /// <summary>
    /// Gathers the scene's positive monster IDs. Cards with Att_type 51 or 52 raise two chances by
    /// Att_value times the card count. A 25% roll can then return fixed ID 62 or 61. Otherwise the
    /// function returns a random ID from the scene's pool.
    /// </summary>
    public int GetMonsterID()
    {
        List<int> monsterIDs = new List<int>();
        for (int i = 0; i < sceneConfig.Monster_id.Count; i++)
        {
            if (sceneConfig.Monster_id[i] > 0)
            {
                monsterIDs.Add(sceneConfig.Monster_id[i]);
            }
        }

        int agiPct = 2;
        int strPct = 2;
        for (int i = 0; i < Singleton<GameData>.Instance.CardList.Count; i++)
        {
            ItemConfig itemConfig = Singleton<DataManager>.Instance.GetItemConfig(Singleton<GameData>.Instance.CardList[i].CardID);
            if (itemConfig.Att_type == 51)
            {
                agiPct += itemConfig.Att_value * Singleton<GameData>.Instance.CardList[i].num;
            }
            else if (itemConfig.Att_type == 52)
            {
                strPct += itemConfig.Att_value * Singleton<GameData>.Instance.CardList[i].num;
            }
        }

        if (BattleFuncion.GetRandomPCT() < 25)
        {
            // Each chance is halved by integer division. With no cards both start at 2, so each
            // becomes 1. The second check uses a new roll.
            if (BattleFuncion.GetRandomPCT() < agiPct / 2)
            {
                return 62;
            }
            else if (BattleFuncion.GetRandomPCT() < strPct / 2)
            {
                return 61;
            }
        }

        // A scene with no positive monster ID logs an error and falls back to a random ID from 2
        // to 60.
        if (monsterIDs.Count == 0)
        {
            Debug.LogError("GetMonsterID error");
            return BattleFuncion.GetRandom(2, 60);
        }

        return monsterIDs[BattleFuncion.GetRandom(0, monsterIDs.Count - 1)];
    }

    public int GetBossID()
    {
        return sceneConfig.Bossid;
    }

    /// <summary>
    /// The level is simply the current stage number.
    /// </summary>
    public int GetLevel()
    {
        return stageID;
    }
}
