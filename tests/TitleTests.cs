/*
 * Tests the title screen and the save slots against one shared game state. SaveTeam writes a
 * slot's team file by setting the TeamData, GameData and MapData singletons and calling Save. The
 * UI tests click LoginUI and LoadGameUI widgets by scene path, then check labels, files and the
 * loaded singletons. The round-trip test saves both data files, loads them over a changed state,
 * and checks each field and the re-saved bytes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The title screen, the save slots, and what the save files bring back.
public class TitleTests
{
    /// <summary>
    /// Prefix for every slot-screen path below; slot n's widgets sit under info/Grid/n.
    /// </summary>
    const string Slots = "UIRoot/LoadGameUI/";

    public TitleTests()
    {
        // xUnit makes a new instance for each test, but StartGame builds the scene only the first
        // time it is called.
        TestEnv.StartGame();
    }

    // A team of the owned heroes saved in the slot, at the stage, its first tiles at the progress
    // (percent); its first hero one level up; the tutorial already seen.
    internal static void SaveTeam(int slot, int stage, int tiles = 0, int progress = 100)
    {
        TeamData team = Singleton<TeamData>.Instance;
        Singleton<GameData>.Instance.TeachIndex = 2;    // no tutorial
        team.TeamIndex = slot;
        team.init(Singleton<GameData>.Instance.GetMyHeros());
        // One GoldLevelUp takes the first hero from Lv.1 to Lv.2, which the slot screen and the
        // load test both check.
        team.HeroDataList[0].GoldLevelUp();
        Singleton<MapData>.Instance.mapID = stage;
        // Only the first tiles entries are set. With tiles 3 and progress 100 the array reads
        // 100,100,100 and then zeros, as the round-trip test expects.
        for (int i = 0; i < tiles; i++)
        {
            Singleton<MapData>.Instance.mapProgress[i] = progress;
        }
        team.Save();
    }

    [Fact]
    public void TitleShowsDiamondsAndHeroOpensItsScreensAndSixQuickTapsGiveDiamondsOnce()
    {
        TestEnv.OpenTitle();
        GameData data = Singleton<GameData>.Instance;
        // The title's hero is found by matching its texture name against each hero's Icon, so the
        // glow colour can be checked against that hero's heroColor entry.
        string tex = GameObject.Find("UIRoot/LoginUI/Grid/hero/Texture").GetComponent<UITexture>().mainTexture.name;
        HeroConfig hero = Singleton<DataManager>.Instance.GetHeroList().Find(h => h.Icon == tex);
        Assert.Equal(BattleConfig.HexToColor(BattleConfig.heroColor[hero.Id]), GameObject.Find("UIRoot/LoginUI/Grid/hero/light").GetComponent<UISprite>().color);

        string[][] buttons =
        {
            new[] { "Grid/new", "LoadGameUI" }, new[] { "Grid/hero", "HeroListUI" }, new[] { "Grid/card", "CardUI" },
            new[] { "Grid/chengjiu", "ChengJiuUI" }, new[] { "TR/btn/Button", "GameSetUI" },
        };
        // Each button must open its screen; the screen is destroyed and 0.1 s is run, so every
        // check starts with the previous screen gone.
        foreach (string[] b in buttons)
        {
            TestEnv.Click("UIRoot/LoginUI/" + b[0]);
            GameObject screen = GameObject.Find("UIRoot/" + b[1]);
            Assert.True(screen != null, b[1]);
            UnityEngine.Object.Destroy(screen);
            TestEnv.Run(0.1f);
        }

        // The first tap starts the run; six more within half a second each pay once.
        int before = data.GetDiamond();
        TestEnv.Run(1f);
        // Fourteen taps would make two runs of seven, yet diamonds rise by 100 only once, so the
        // reward is paid a single time.
        for (int i = 0; i < 14; i++)
        {
            TestEnv.Click("UIRoot/LoginUI/title/bg");
        }
        Assert.Equal(before + 100, data.GetDiamond());
        // The title label must show the new total, not the value it had when the screen opened.
        Assert.Equal((before + 100).ToString(), TestEnv.Text("UIRoot/LoginUI/TR/Panel/Button/Label"));
    }

    [Fact]
    public void SavedSlotShowsItsStageAndTeamAndLoadsIntoTheGame()
    {
        // Slot 3, stage 5, with the first hero at Lv.2.
        SaveTeam(3, 5);
        TestEnv.OpenTitle();
        TestEnv.Click("UIRoot/LoginUI/Grid/new");
        Assert.Equal("存档3:关卡5", TestEnv.Text(Slots + "info/Grid/3/Label"));
        // Grid/0 is the levelled first hero; Grid/3 is the fourth hero, still at Lv.1.
        Assert.Equal("Lv.2", TestEnv.Text(Slots + "info/Grid/3/Grid/0/Label"));
        Assert.Equal("Lv.1", TestEnv.Text(Slots + "info/Grid/3/Grid/3/Label"));

        // The team in memory now is another slot's; loading brings back slot 3's.
        Singleton<TeamData>.Instance.TeamIndex = 2;
        Singleton<TeamData>.Instance.init(new List<int> { 5 });
        // The slot's button loads its file and enters the game; one second is run so MainUI and
        // BattleUI are open before the checks.
        TestEnv.Click(Slots + "info/Grid/3/Sprite1/Button");
        TestEnv.Run(1f);
        Assert.True(TestEnv.Shown("UIRoot/MainUI") && TestEnv.Shown("UIRoot/BattleUI"));
        Assert.False(TestEnv.Shown("UIRoot/LoadGameUI") || TestEnv.Shown("UIRoot/LoginUI"));
        Assert.Equal(3, Singleton<TeamData>.Instance.TeamIndex);
        Assert.Equal(2, Singleton<TeamData>.Instance.HeroDataList[0].Level);
        // The stage saved through MapData must reach Battlelogic's stageID after loading.
        Assert.Equal(5, Singleton<Battlelogic>.Instance.stageID);
        // Closed so later tests find these screens gone; OpenTitle reopens the title.
        MainUI.Instance.CloseUI();
        BattleUI.Instance.CloseUI();
    }

    [Fact]
    public void DeleteModeRemovesASlotOnlyWhenTheMessageBoxConfirms()
    {
        SaveTeam(4, 1);
        string file = FilePath.GetDataFilePath("teamdata4");
        TestEnv.OpenTitle();
        TestEnv.Click("UIRoot/LoginUI/Grid/new");
        // The B button puts the slot screen into delete mode: its label changes and each slot's
        // Sprite1 button is hidden.
        TestEnv.Click(Slots + "B/info/Sprite1/Button");
        Assert.Equal("取消删除", TestEnv.Text(Slots + "B/info/Sprite1/Button/Label"));
        Assert.False(TestEnv.Shown(Slots + "info/Grid/4/Sprite1"));

        // Sprite2 is the delete button; it only opens a MessageBoxUI asking first.
        TestEnv.Click(Slots + "info/Grid/4/Sprite2/Button");
        Assert.Equal("确定要删除这个存档吗？", TestEnv.Text("UIRoot/MessageBoxUI/infoLabel"));
        // Cancel closes the box and leaves both the file and the slot label as they were.
        TestEnv.Click("UIRoot/MessageBoxUI/ButtonCancle/Button");
        Assert.False(TestEnv.Shown("UIRoot/MessageBoxUI"));
        Assert.True(File.Exists(file));
        Assert.Equal("存档4:关卡1", TestEnv.Text(Slots + "info/Grid/4/Label"));

        TestEnv.Click(Slots + "info/Grid/4/Sprite2/Button");
        // Confirm removes teamdata4 and resets the slot to the empty label with the create button.
        TestEnv.Click("UIRoot/MessageBoxUI/ButtonConfim/Button");
        Assert.False(File.Exists(file));
        Assert.Equal("存档4:空", TestEnv.Text(Slots + "info/Grid/4/Label"));
        Assert.Equal("创建", TestEnv.Text(Slots + "info/Grid/4/Sprite1/Button/Label"));
        LoadGameUI.Instance.CloseUI();
    }

    // The singletons live for the whole run, so the files are read back through the Load paths
    // that the start and the save slots use, over a state that differs in every field.
    [Fact]
    public void WhatWasSavedLoadsBackTheSame()
    {
        GameData data = Singleton<GameData>.Instance;
        TeamData team = Singleton<TeamData>.Instance;
        string gameFile = FilePath.GetDataFilePath(data.FileName);
        data.Save();
        // The original bytes are kept so the file can be restored at the end for the tests that
        // follow.
        byte[] original = File.ReadAllBytes(gameFile);

        CardData card = data.CardList.Find(c => c.CardID == 1);
        // The card may not exist yet, so the count starts at 0; the two AddCard calls below then
        // make it cards + 2.
        int cards = card == null ? 0 : card.num;
        data.AddDiamond(7);
        data.AddCard(1);
        data.AddCard(1);
        // After loading only the whole part is checked, since (int)90.5 is 90.
        data.DoubleGoldTime = 90.5f;
        data.ChengjiuStar[2] = 1;
        data.updateShopTime();
        data.freeShopItem.Add(new ShopItem { Type = 1, ID = 1, num = 30, bBuy = true });
        data.TeachIndex = 2;
        data.Save();
        byte[] saved = File.ReadAllBytes(gameFile);
        int diamonds = data.GetDiamond();

        // Slot 1, stage 6, with its first three tiles at 100 percent.
        SaveTeam(1, 6, 3);
        team.AddGold(321);
        team.HeroDataList[1].SkillLevelUp(team.HeroDataList[1].EquipSkillID[0], 2);
        team.HeroDataList[2].HeroTalentIDList.Add(10003);
        team.HeroDataList[2].Exp = 4;
        team.HeroDataList[3].index = -1;
        team.GetBossData(100).KillBoss();
        team.GetBossData(101).SetHP(1, 77);
        team.OpenBossIDList.Add(101);
        team.DelBossTimes();
        team.Save();
        byte[] savedTeam = File.ReadAllBytes(FilePath.GetDataFilePath("teamdata1"));

        data.Init();
        // Init and a team of heroes 5 and 6 give a state that differs from the saved one, so every
        // asserted field must come from the files.
        team.init(new List<int> { 5, 6 });
        data.Load();
        // TeamIndex selects teamdata1 for the Load below.
        team.TeamIndex = 1;
        team.Load();

        Assert.Equal(diamonds, data.GetDiamond());
        Assert.Equal(cards + 2, data.CardList.Find(c => c.CardID == 1).num);
        Assert.Equal(90, (int)data.DoubleGoldTime);
        Assert.Equal(2, data.TeachIndex);
        Assert.Equal(321, team.GetGold());
        Assert.Equal(6, Singleton<MapData>.Instance.mapID);
        Assert.Equal(new[] { 100, 100, 100, 0, 0, 0, 0, 0 }, Singleton<MapData>.Instance.mapProgress);
        Assert.Equal(2, team.HeroDataList[0].Level);
        Assert.Equal(2, team.HeroDataList[1].GetSkillLevel(team.HeroDataList[1].EquipSkillID[0]));
        Assert.Equal(new List<int> { 10003 }, team.HeroDataList[2].HeroTalentIDList);
        Assert.Equal(4, team.HeroDataList[2].Exp);
        Assert.Equal(-1, team.HeroDataList[3].index);
        Assert.Equal(team.GetBossData(100).sceneConfig.Type + 5, team.GetBossData(100).GetLevel());
        Assert.Equal(77, team.GetBossData(101).getBossCurrentHP(1));
        Assert.Equal(new List<int> { 100, 101 }, team.OpenBossIDList);
        Assert.Equal(5, team.BossTimes);
        // Every field: what is saved again is byte for byte what was loaded.
        data.Save();
        team.Save();
        // Both re-saved files must equal the bytes written before the reload, which covers fields
        // the assertions above do not name.
        Assert.Equal(saved, File.ReadAllBytes(gameFile));
        Assert.Equal(savedTeam, File.ReadAllBytes(FilePath.GetDataFilePath("teamdata1")));
        // A save from before experience was kept still loads, with no experience.
        File.WriteAllBytes(FilePath.GetDataFilePath("teamdata1"), savedTeam[..^(4 * team.HeroDataList.Count)]);
        team.Load();
        Assert.Equal(5, team.BossTimes);
        Assert.Equal(0, team.HeroDataList[2].Exp);

        // The original game file is restored and reloaded, so later tests see the game data as it
        // was.
        File.WriteAllBytes(gameFile, original);
        data.Load();
    }
}
