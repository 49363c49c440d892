/*
 * Loads a saved team into a running battle from save slot 1, then drives the main screen over it.
 * The tests cover the currency labels, the buttons that open other screens, the boost timers and
 * battle speed, the boss list gate, hero swaps on the team screen, reviving a fallen hero and the
 * auto button. Play writes the save through TitleTests.SaveTeam and loads it through the load
 * screen's slot button; it returns the battle singleton that each test then inspects. Dispose
 * closes the screens and zeroes the boost timers so that one test's boosts do not carry into the
 * next.
 */
using System;
using UnityEngine;
using Xunit;

// The main screen over a running battle, entered from a save slot as a player does.
public class MainScreenTests : IDisposable
{
    const string Main = "UIRoot/MainUI/";

    public MainScreenTests()
    {
        TestEnv.StartGame();
    }

    /// <summary>
    /// xUnit calls Dispose after each test, because the class implements IDisposable.
    /// </summary>
    public void Dispose()
    {
        BossListUI.Instance.CloseUI();
        TeamUI.Instance.CloseUI();
        MainUI.Instance.CloseUI();
        BattleUI.Instance.CloseUI();
        // Zeroing the speed timer also puts the battle back to normal speed, as the boost test
        // shows.
        Singleton<GameData>.Instance.DoubleSpeedTime = 0;
        Singleton<GameData>.Instance.DoubleGoldTime = 0;
        TestEnv.Run(0.1f);
    }

    // A team saved at the stage with its first tiles at the given progress, loaded from slot 1.
    static Battlelogic Play(int stage, int tiles = 0, int progress = 100)
    {
        // tiles and progress set how many of the first map tiles are saved and how far along they
        // are. For example, Play(1, 4, 99) saves four tiles at 99.
        TitleTests.SaveTeam(1, stage, tiles, progress);
        LoadGameUI.Instance.Open();
        TestEnv.Click("UIRoot/LoadGameUI/info/Grid/1/Sprite1/Button");
        // A second of frames lets the loaded battle start before the test reads it.
        TestEnv.Run(1f);
        return Singleton<Battlelogic>.Instance;
    }

    [Fact]
    public void LabelsFollowGoldAndDiamondsAndButtonsOpenTheirScreens()
    {
        Play(1);
        // The labels go through GetNumShowStr, so the expected text is built the same way and not
        // as a plain number.
        Singleton<TeamData>.Instance.AddGold(1234);
        Assert.Equal(Function.GetNumShowStr(Singleton<TeamData>.Instance.GetGold()), TestEnv.Text(Main + "TR/Panel/Button1/Label"));
        Singleton<GameData>.Instance.UseDiamond(1);
        Assert.Equal(Function.GetNumShowStr(Singleton<GameData>.Instance.GetDiamond()), TestEnv.Text(Main + "TR/Panel/Button/Label"));

        // Each pair is a main screen button path and the screen name it must create under UIRoot;
        // all three boost buttons open GetAdBuffUI.
        string[][] buttons =
        {
            new[] { "B/Sprite1/Button", "TeamUI" }, new[] { "B/Sprite2/Button", "HeroListUI" }, new[] { "B/Sprite3/Button", "CardUI" },
            new[] { "B/Sprite4/Button", "ShopUI" }, new[] { "TR/btn/Button", "GameSetUI" }, new[] { "TR/btn/Button1", "ChengJiuUI" },
            new[] { "B/Buttonspeed", "GetAdBuffUI" }, new[] { "B/Buttongold", "GetAdBuffUI" }, new[] { "B/Buttonattack", "GetAdBuffUI" },
        };
        foreach (string[] b in buttons)
        {
            TestEnv.Click(Main + b[0]);
            GameObject screen = GameObject.Find("UIRoot/" + b[1]);
            Assert.True(screen != null, b[1]);
            // The screen object is destroyed rather than closed. Unity destroys objects at the end
            // of the frame, so a frame run comes before the next button.
            UnityEngine.Object.Destroy(screen);
            TestEnv.Run(0.1f);
        }
    }

    [Fact]
    public void BoostTimersCountDownAndSetTheBattleSpeed()
    {
        Battlelogic battle = Play(1);
        GameData data = Singleton<GameData>.Instance;
        // 125.5 seconds shows as 00:02:05, with the half second dropped. 5000 seconds, over 83
        // minutes, shows as 00:59:59.
        data.DoubleSpeedTime = 125.5f;
        data.DoubleGoldTime = 5000;
        TestEnv.Run(0.01f);
        Assert.Equal("00:02:05", TestEnv.Text(Main + "B/Buttonspeed/time"));
        Assert.Equal("00:59:59", TestEnv.Text(Main + "B/Buttongold/time"));
        // The attack timer is 0 here, and at zero its label is hidden.
        Assert.False(TestEnv.Shown(Main + "B/Buttonattack/time"));
        // While the speed timer runs, the battle Speed is 2; once the timer runs out, Speed
        // returns to 1.
        Assert.Equal(2f, battle.Speed);

        TestEnv.Run(1f);
        Assert.Equal("00:02:04", TestEnv.Text(Main + "B/Buttonspeed/time"));
        // With 0.01 seconds left, the timer runs out within the next tenth of a second.
        data.DoubleSpeedTime = 0.01f;
        TestEnv.Run(0.1f);
        Assert.False(TestEnv.Shown(Main + "B/Buttonspeed/time"));
        Assert.Equal(1f, battle.Speed);
    }

    [Fact]
    public void BossListStaysLockedBeforeStage8()
    {
        // From a stage 7 save the tap only pops the message; from a stage 8 save the boss list
        // opens.
        Play(7);
        TestEnv.Click(Main + "B/Sprite/Button");
        Assert.True(TestEnv.Popped("通关副本8开启"));
        Assert.False(TestEnv.Shown("UIRoot/BossListUI"));

        Play(8);
        TestEnv.Click(Main + "B/Sprite/Button");
        Assert.True(TestEnv.Shown("UIRoot/BossListUI"));
    }

    [Fact]
    public void TeamScreenSwapsTwoHeroesWhenOneCardIsDroppedOnAnother()
    {
        Play(1);
        TeamData team = Singleton<TeamData>.Instance;
        // a and b are the ids at team positions 0 and 2.
        int a = team.HeroDataList[0].ID, b = team.HeroDataList[2].ID;
        TestEnv.Click(Main + "B/Sprite1/Button");
        // The drag command drops card a onto card b, which swaps the two list entries.
        GameStart.RunCommand("drag UIRoot/TeamUI/info/heros/" + a + " UIRoot/TeamUI/info/heros/" + b);
        TestEnv.Run(0.3f);
        Assert.Equal(b, team.HeroDataList[0].ID);
        Assert.Equal(a, team.HeroDataList[2].ID);
        // Card a ends at x 90, slot 2's place, while slot 0's place is -270, as checked below.
        Assert.Equal(90f, GameObject.Find("UIRoot/TeamUI/info/heros/" + a).transform.localPosition.x);
        // The team button shows the first hero's icon with a_iconpkg in place of _iconpkg; for
        // example, hero_iconpkg becomes heroa_iconpkg.
        string icon = team.HeroDataList[0].GetIcon().Replace("_iconpkg", "a_iconpkg");
        Assert.Equal(icon, GameObject.Find(Main + "B/Sprite1/Button/Texture").GetComponent<UITexture>().mainTexture.name);

        // A card dropped away from the others goes back to its place.
        GameStart.RunCommand("drag UIRoot/TeamUI/info/heros/" + b + " UIRoot/TeamUI/B/info/Sprite2/Button");
        TestEnv.Run(0.5f);
        Assert.Equal(b, team.HeroDataList[0].ID);
        // Card b is back at -270, slot 0's place.
        Assert.Equal(-270f, GameObject.Find("UIRoot/TeamUI/info/heros/" + b).transform.localPosition.x);
    }

    [Fact]
    public void FallenHeroShowsItsRevivePriceAndATapRevivesItForGold()
    {
        // Level 1 heroes fall fast at stage 30.
        Battlelogic battle = Play(30);
        BHero hero = null;
        // The loop waits up to 600 steps of 0.1 seconds, 60 seconds in all, for any hero to die.
        for (int i = 0; i < 600 && hero == null; i++)
        {
            TestEnv.Run(0.1f);
            hero = battle.HeroList.Find(h => h.AIState == EAIState.EAIState_die);
        }
        Assert.NotNull(hero);
        string icon = Main + "BR/Grid/" + hero.ID;
        // The label is a frame behind the falling timer, less than one gold at these levels.
        int price = Math.Max(1, (int)(80 * hero.Level * hero.dieTime / 12));
        Assert.InRange(int.Parse(TestEnv.Text(icon + "/num")), price, price + 1);

        TeamData team = Singleton<TeamData>.Instance;
        // With zero gold the tap only pops the message, and the hero stays dead.
        team.UseGold(team.GetGold());
        TestEnv.Click(icon);
        Assert.True(TestEnv.Popped("金币不足"));
        Assert.Equal(EAIState.EAIState_die, hero.AIState);

        team.AddGold(1000);
        // The price is worked out again just before the paying tap, from the hero's dieTime at
        // that moment.
        price = Math.Max(1, (int)(80 * hero.Level * hero.dieTime / 12));
        GameStart.RunCommand("click " + icon);
        Assert.Equal(1000 - price, team.GetGold());
        TestEnv.Run(0.2f);
        // After 0.2 seconds the revived hero has left the die state, and its icon is hidden.
        Assert.NotEqual(EAIState.EAIState_die, hero.AIState);
        Assert.False(TestEnv.Shown(icon));
    }

    [Fact]
    public void AutoButtonSendsIdleHeroesToUnfinishedTilesOrToTheUnlockedBoss()
    {
        // The first four tiles are all but cleared: their heroes finish and wait.
        Battlelogic battle = Play(1, 4, 99);
        // The loop waits up to 300 steps of 0.1 seconds for every hero's tile to reach progress 1.
        // One more step follows so the auto button's effect can show.
        for (int i = 0; i < 300 && !battle.HeroList.TrueForAll(h => h.mapItemLogic.mapprogress >= 1); i++)
        {
            TestEnv.Run(0.1f);
        }
        TestEnv.Run(0.1f);
        Assert.True(TestEnv.Shown(Main + "BR/Buttonauto/effect"));
        TestEnv.Click(Main + "BR/Buttonauto");
        // The click moves every hero to an unfinished tile at index 4 or above, and the effect
        // goes.
        Assert.True(battle.HeroList.TrueForAll(h => h.mapItemLogic.MapID >= 4 && h.mapItemLogic.mapprogress < 1));
        Assert.False(TestEnv.Shown(Main + "BR/Buttonauto/effect"));

        // Every tile cleared: the boss is unlocked.
        battle = Play(1, 8);
        TestEnv.Click(Main + "BR/Buttonauto");
        Assert.True(battle.HeroList.TrueForAll(h => h.mapItemLogic.Bboss));
    }
}
