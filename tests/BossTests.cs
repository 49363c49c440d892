/*
 * Drives boss mode and the stage boss's box through the screens the way a player would. Each fact
 * builds a game with InGame, clicks object paths under UIRoot, and advances game time with
 * TestEnv.Run or RunUntil. It then checks labels, singleton state, and what the save files hold
 * after a Load. The path constants name the boss list, boss 100's row, the fight screen and the
 * result screen. Dispose closes every boss window and shows the main screen again, because the
 * singletons carry over into the next fact.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Boss mode (list, fight, result) and the stage boss's box, as a player uses them.
public class BossTests : IDisposable
{
    const string List = "UIRoot/BossListUI/";
    /// <summary>
    /// Rows in the list's grid are named by boss id, so the same prefix pattern reaches row 101
    /// below.
    /// </summary>
    const string Boss100 = List + "info/ScrollView/Grid/100/";
    const string Fight = "UIRoot/BattleBossUI/";
    const string Result = "UIRoot/BattleBossResultUI/";

    // A new team in the game (tutorial done), its map at the given stage as a saved map loads it;
    // cleared: all eight tiles done, so the stage boss is open.
    static void InGame(int stage, bool cleared = false)
    {
        TestEnv.StartGame();
        GameData.Instance.TeachIndex = 2;
        // The team is built from GetMyHeros before any screen opens, because the fight and the
        // list read TeamData's team and boss data.
        TeamData.Instance.init(GameData.Instance.GetMyHeros());
        MapData.Instance.mapID = stage;
        // The loop test includes cleared, so the body never runs when cleared is false. When
        // cleared is true, tiles 0 to 7 are set to 100.
        for (int i = 0; cleared && i < 8; i++)
        {
            MapData.Instance.mapProgress[i] = 100;
        }
        // Both doubling timers start at zero. The box fact can then see them set to about 20 s,
        // and the battle speed is not already doubled.
        GameData.Instance.DoubleSpeedTime = 0;
        GameData.Instance.DoubleGoldTime = 0;
        MainUI.Instance.Open();
        BattleUI.Instance.Open();
        // A tenth of a second lets the newly opened screens run their first frames before any
        // click arrives.
        TestEnv.Run(0.1f);
    }

    public void Dispose()
    {
        // A player closes the result only once its close button shows, after its timers ran.
        if (BattleBossResultUI.Instance.transform != null)
        {
            // This waits the same 2.6 s that the win fact waits before it clicks the result's
            // close button.
            TestEnv.Run(2.6f);
        }
        BossListUI.Instance.CloseUI();
        BattleBossResultUI.Instance.CloseUI();
        BattleBossUI.Instance.CloseUI();
        BossBoxOpenUI.Instance.CloseUI();
        MainUI.Instance.Show();
    }

    /// <summary>
    /// Returns whole seconds since a fixed UTC point. This is the scale BossTimesAddTime uses,
    /// since the cooldown fact compares it with now - 300.
    /// </summary>
    static int Now()
    {
        return (int)(DateTime.UtcNow - new DateTime(2010, 1, 1)).TotalSeconds;
    }

    // From the main screen into the fight with boss 100.
    static BossData StartFight()
    {
        // The main screen's button opens the list. Sprite1/Button on a row is the fight button,
        // which only open bosses have; row 101 shows lock instead.
        TestEnv.Click("UIRoot/MainUI/B/Sprite/Button");
        TestEnv.Click(Boss100 + "Sprite1/Button");
        TestEnv.Run(0.6f);
        // Returns the live BossData, so later asserts see its level and HP change as the fight
        // goes on.
        return TeamData.Instance.GetBossData(100);
    }

    /// <summary>
    /// Steps one frame at a time until done returns true or the given seconds of game time pass. A
    /// timeout returns quietly, so the asserts that follow report the failure.
    /// </summary>
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; !done() && Time.time < end;)
        {
            PlayerLoop.RunFrame();
        }
    }

    [Fact]
    public void BossListOpensFromTheMainScreenAtStageEight()
    {
        // At stage 7 the boss button only raises a pop word, and no list opens.
        InGame(7);
        TestEnv.Click("UIRoot/MainUI/B/Sprite/Button");
        Assert.Null(GameObject.Find("UIRoot/BossListUI"));
        Assert.Contains(GameObject.Find("UIRoot/PopWordUI").GetComponentsInChildren<UILabel>(), l => l.text == "通关副本8开启");

        InGame(8);
        TestEnv.Click("UIRoot/MainUI/B/Sprite/Button");
        Assert.Equal(5, GameObject.Find(List + "info/ScrollView/Grid").transform.childCount);
        Assert.Equal(DataManager.Instance.GetMonsterConfig(31).Name, TestEnv.Text(Boss100 + "name"));
        Assert.Equal("Lv.10", TestEnv.Text(Boss100 + "level"));
        // The row shows a reward of x30 diamonds and x2 cards, matching the 30 diamonds and two
        // card items that the win fact receives.
        Assert.Equal("x30", TestEnv.Text(Boss100 + "reward/dnum"));
        Assert.Equal("x2", TestEnv.Text(Boss100 + "reward/knum"));
        Assert.NotNull(GameObject.Find(Boss100 + "funcbar"));
        Assert.NotNull(GameObject.Find(List + "info/ScrollView/Grid/101/lock"));
        Assert.Null(GameObject.Find(List + "info/ScrollView/Grid/101/Sprite1"));
        // A fresh team starts at the cap of six attempts.
        Assert.Equal("6/6", TestEnv.Text(List + "info/time/num"));
        TestEnv.Click(List + "B/info/Sprite2/Button");
        Assert.Null(GameObject.Find("UIRoot/BossListUI"));
    }

    [Fact]
    public void KilledBossCoolsDownAndAttemptsComeBackOnePerTenMinutes()
    {
        InGame(8);
        int now = Now();
        // The kill raises boss 100 from Lv.10 to Lv.15 and starts its ten-minute cooldown.
        TeamData.Instance.GetBossData(100).KillBoss();
        TeamData.Instance.BossTimes = 3;
        // The refill clock is set 1500 s back. Attempts return one per 600 s, and 1500 = 2 × 600 +
        // 300, so opening the list adds two (3 → 5). It also moves the clock to now - 300, so the
        // leftover 300 s count toward the next attempt.
        TeamData.Instance.BossTimesAddTime = now - 1500;
        TestEnv.Click("UIRoot/MainUI/B/Sprite/Button");
        Assert.Null(GameObject.Find(Boss100 + "Sprite1"));
        // Either string is accepted because a second may tick between setup and the read.
        Assert.Contains(TestEnv.Text(Boss100 + "times"), new[] { "00:10:00", "00:09:59" });
        Assert.Equal("Lv.15", TestEnv.Text(Boss100 + "level"));
        // 1500 s give two attempts; the 300 s left count on.
        Assert.Equal("5/6", TestEnv.Text(List + "info/time/num"));
        Assert.Equal(now - 300, TeamData.Instance.BossTimesAddTime);
        Assert.Contains(TestEnv.Text(List + "info/time/times"), new[] { "00:05:00", "00:04:59" });

        // 700 s covers one full 600 s step, so 5 + 1 reaches the cap of 6. At the cap the clock
        // resets to 0 and the countdown label goes away.
        TeamData.Instance.BossTimesAddTime = now - 700;
        TestEnv.Click("UIRoot/MainUI/B/Sprite/Button");
        Assert.Equal("6/6", TestEnv.Text(List + "info/time/num"));
        Assert.Equal(0, TeamData.Instance.BossTimesAddTime);
        Assert.Null(GameObject.Find(List + "info/time/times"));
    }

    [Fact]
    public void KillingTheBossPaysOpensTheNextAndReturnsToTheList()
    {
        InGame(8);
        // The boss's HP is lowered before the fight so that the team finishes it within RunUntil's
        // 20 s.
        TeamData.Instance.GetBossData(100).SetHP(0, 1);
        int diamonds = GameData.Instance.GetDiamond();
        BossData boss = StartFight();
        Assert.Null(GameObject.Find("UIRoot/MainUI"));
        Assert.Null(GameObject.Find("UIRoot/BossListUI"));
        Assert.Equal("Lv.10", TestEnv.Text(Fight + "bossmapitem/level"));
        // The fight screen has one damage row per team member.
        Assert.Equal(TeamData.Instance.GetTeamNum(), GameObject.Find(Fight + "out/Grid").transform.childCount);

        RunUntil(() => GameObject.Find("UIRoot/BattleBossResultUI") != null, 20f);
        Assert.Equal("x30", TestEnv.Text(Result + "info/get/diamond"));
        Assert.Equal(diamonds + 30, GameData.Instance.GetDiamond());
        Assert.Equal(2, GameObject.Find(Result + "info/get/Grid").transform.childCount);
        Assert.Equal(15, boss.GetLevel());
        // Entering the fight spent one of the six attempts.
        Assert.Equal(5, TeamData.Instance.BossTimes);
        TestEnv.Run(2.6f);
        TestEnv.Click(Result + "B/info/Sprite2/Button");
        TestEnv.Run(0.5f);
        Assert.Null(GameObject.Find("UIRoot/BattleBossResultUI"));
        Assert.Null(GameObject.Find("UIRoot/BattleBossUI"));
        Assert.NotNull(GameObject.Find("UIRoot/MainUI"));
        // After the win, boss 101 has a fight button and boss 100 shows its cooldown.
        Assert.NotNull(GameObject.Find(List + "info/ScrollView/Grid/101/Sprite1/Button"));
        Assert.NotNull(GameObject.Find(Boss100 + "times"));

        // Both files hold the win.
        GameData.Instance.Load();
        Assert.Equal(diamonds + 30, GameData.Instance.GetDiamond());
        TeamData.Instance.Load();
        Assert.Equal(15, TeamData.Instance.GetBossData(100).GetLevel());
        Assert.Contains(101, TeamData.Instance.OpenBossIDList);
    }

    [Fact]
    public void KillCardsAreTheDrawnItemsIds()
    {
        InGame(8);
        ItemConfigTable table = DataManager.Instance.GetItemTable();
        // Seed 7 is set and two ids are drawn over the item table's index range. The seed is then
        // reset so that Open draws the same two.
        BattleFuncion.SetRandomSeed(7);
        int[] ids = { table.Data[BattleFuncion.GetRandom(0, table.Data.Count - 1)].Id, table.Data[BattleFuncion.GetRandom(0, table.Data.Count - 1)].Id };
        // held sums the counts of both ids, so a duplicate draw still adds 2.
        Func<int> held = () => GameData.Instance.CardList.Where(c => ids.Contains(c.CardID)).Sum(c => c.num);
        int before = held();
        BattleFuncion.SetRandomSeed(7);
        // Open is called directly with boss 100 and true, with no fight before it.
        BattleBossResultUI.Instance.Open(100, true, 0);
        Assert.Equal(before + 2, held());
        Transform card = GameObject.Find(Result + "info/get/Grid").transform.GetChild(0);
        Assert.StartsWith(DataManager.Instance.GetItemConfig(ids[0]).Name + " ", card.Find("Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void RetreatCostsNothingAndATimeoutKeepsTheBossHurt()
    {
        InGame(8);
        StartFight();
        TestEnv.Click(Fight + "B/info/Sprite2/Button");
        Assert.Null(GameObject.Find("UIRoot/BattleBossUI"));
        Assert.NotNull(GameObject.Find("UIRoot/MainUI"));
        // Retreating through the fight's close button leaves all six attempts.
        Assert.Equal(6, TeamData.Instance.BossTimes);

        BossData boss = StartFight();
        BattleBossLogic fight = BattleBossUI.Instance.bossLogic;
        BHero fallen = fight.HeroList[0];
        // A hero at 0 HP is dead within a second and no longer dead 13 s later, so fallen heroes
        // rise again during the fight.
        fallen.HP = 0;
        TestEnv.Run(1f);
        Assert.Equal(EAIState.EAIState_die, fallen.AIState);
        TestEnv.Run(12f);
        Assert.NotEqual(EAIState.EAIState_die, fallen.AIState);
        // With no boss kill, the result is still absent 40 s after the fall was set up and present
        // 2.5 s later, so the fight's time limit ends between the two.
        TestEnv.Run(27f);
        Assert.Null(GameObject.Find("UIRoot/BattleBossResultUI"));
        TestEnv.Run(2.5f);
        string name = DataManager.Instance.GetMonsterConfig(31).Name;
        Assert.Equal(Language.GetLanguage(Language.weijisha) + " " + name, TestEnv.Text(Result + "info/fail"));
        Assert.Null(GameObject.Find(Result + "info/get"));
        // The result's damage figure is the sum of every hero's OutPut, and each fight row shows
        // its own hero's OutPut.
        int damage = fight.HeroList.Sum(h => h.OutPut);
        Assert.True(damage > 0);
        Assert.Equal(Function.GetNumShowStr(damage), TestEnv.Text(Result + "info/damage"));
        Transform rows = GameObject.Find(Fight + "out/Grid").transform;
        for (int i = 0; i < fight.HeroList.Count; i++)
        {
            Assert.Equal(Function.GetNumShowStr(fight.HeroList[i].OutPut), rows.GetChild(i).Find("bar/num").GetComponent<UILabel>().text);
        }
        // Boss slot 0 keeps the HP the live fight left, hurt but above zero. Slot 2 matches
        // EnemyList[1].
        Assert.InRange(boss.getBossCurrentHP(0), 1, boss.GetBossMaxHP(0) - 1);
        Assert.Equal(fight.boss.HP, boss.getBossCurrentHP(0));
        Assert.Equal(fight.EnemyList[1].HP, boss.getBossCurrentHP(2));
        // A timeout spends an attempt, unlike a retreat.
        Assert.Equal(5, TeamData.Instance.BossTimes);
        TeamData.Instance.Load();
        Assert.Equal(fight.boss.HP, TeamData.Instance.GetBossData(100).getBossCurrentHP(0));
    }

    [Fact]
    public void StageBossBoxPaysAndTheNextStageRunsDoubled()
    {
        // Stage 12 with all tiles cleared, so map item 99 is the open stage boss.
        InGame(12, true);
        TestEnv.Click("UIRoot/BattleUI/ScrollView/99/map/battlebtn/Button");
        // The boss is left at 1 HP so it dies within the 20 s wait.
        Battlelogic.Instance.GetMapItemLogic(99).boss.HP = 1;
        RunUntil(() => GameObject.Find("UIRoot/BossBoxOpenUI") != null, 20f);
        int diamonds = GameData.Instance.GetDiamond();
        TestEnv.Click("UIRoot/BossBoxOpenUI/bg");
        int num = int.Parse(TestEnv.Text("UIRoot/BossBoxOpenUI/info/Panel/item/Label"));
        // The box pays 5 or 6 diamonds.
        Assert.InRange(num, 5, 6);
        Assert.Equal(diamonds + num, GameData.Instance.GetDiamond());
        // About a second after paying, the box closes, the map moves on to stage 13, and both
        // doubling timers run at about 20 s with speed 2.
        TestEnv.Run(1.1f);
        Assert.Null(GameObject.Find("UIRoot/BossBoxOpenUI"));
        Assert.Equal(13, Battlelogic.Instance.stageID);
        Assert.InRange(GameData.Instance.DoubleSpeedTime, 19f, 20f);
        Assert.InRange(GameData.Instance.DoubleGoldTime, 19f, 20f);
        Assert.Equal(2f, Battlelogic.Instance.Speed);
    }

    [Fact]
    public void UntouchedBoxOpensItselfAfterFourSecondsAndPaysOnce()
    {
        InGame(12, true);
        // The box is opened directly on map item 99, with no boss fight first.
        BossBoxOpenUI.Instance.Open((BossMapItemLogic)Battlelogic.Instance.GetMapItemLogic(99));
        int diamonds = GameData.Instance.GetDiamond();
        // At 3.9 s the panel is still hidden, and by 4.1 s the box has opened itself.
        TestEnv.Run(3.9f);
        Assert.Null(GameObject.Find("UIRoot/BossBoxOpenUI/info/Panel"));
        TestEnv.Run(0.2f);
        int num = int.Parse(TestEnv.Text("UIRoot/BossBoxOpenUI/info/Panel/item/Label"));
        // A tap after the self-open adds nothing, so the total rises by num exactly once.
        TestEnv.Click("UIRoot/BossBoxOpenUI/bg");
        Assert.Equal(diamonds + num, GameData.Instance.GetDiamond());
        TestEnv.Run(1f);
        Assert.Equal(13, Battlelogic.Instance.stageID);
    }
}
