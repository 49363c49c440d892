/*
 * Drives the hero screens through their scene paths with TestEnv clicks, then checks both the
 * labels and the game data behind them. xUnit builds a new instance of the class for each test, so
 * the constructor starts the game before every test. The helpers open the hero list from the title
 * screen, open hero 1's info from the team screen at a chosen level, set an exact diamond balance,
 * and close every screen a test may leave open. The game data lives in singletons shared across
 * tests. For that reason the test that unlocks a hero removes it again and saves, and most tests
 * end with CloseAll.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The hero screens as a player uses them: the list from the title screen, a hero's info and
// talents from the team screen of a new game.
public class HeroTests
{
    /// <summary>
    /// Path prefixes under the UI root for the list, info and talent screens; the tests append
    /// child paths to them.
    /// </summary>
    const string List = "UIRoot/HeroListUI/";
    const string Info = "UIRoot/HeroInfoUI/";
    const string Talent = "UIRoot/HeroTalentUI/";

    public HeroTests()
    {
        TestEnv.StartGame();
    }

    static void OpenList()
    {
        // A null transform means the title screen has no object, so it is opened first. The quit
        // request that opening it can raise is then cleared, so the run is not left marked to
        // quit.
        if (LoginUI.Instance.transform == null)
        {
            LoginUI.Instance.Open();
            PlayerLoop.QuitRequested = false;
        }
        TestEnv.Click("UIRoot/LoginUI/Grid/hero");
    }

    static void CloseAll()
    {
        MessageBoxUI.Instance.CloseUI();
        HeroTalentUI.Instance.CloseUI();
        HeroTipUI.Instance.CloseUI();
        HeroInfoUI.Instance.CloseUI();
        HeroListUI.Instance.CloseUI();
        TeamUI.Instance.CloseUI();
        BattleUI.Instance.CloseUI();
        MainUI.Instance.CloseUI();
        // Letting a tenth of a second of frames pass gives the closes time to take effect before
        // the next step reads the scene.
        TestEnv.Run(0.1f);
    }

    // A new game's team, no battle running; the info of hero 1 opened from its card, at the given
    // level.
    static HeroData OpenInfo(int level)
    {
        // Closing first makes the team screen open fresh, even when an earlier test left the info
        // screen up.
        CloseAll();
        TeamUI.Instance.Open(true);
        HeroData hero = Singleton<TeamData>.Instance.GetHeroDataByID(1);
        // Levels are bought one at a time through GoldLevelUp. A level at or below the current one
        // does nothing: OpenInfo(1) on a new game's level 1 hero buys no level.
        while (hero.Level < level)
        {
            hero.GoldLevelUp();
        }
        // Tapping the card named 1 opens the info screen with its team controls, which the title
        // screen's list leaves hidden.
        TestEnv.Click("UIRoot/TeamUI/info/heros/1");
        return hero;
    }

    static void SetDiamonds(int num)
    {
        GameData data = Singleton<GameData>.Instance;
        // Spending the whole balance and then adding num gives an exact balance whatever the save
        // held. For example, SetDiamonds(288) matches the unlock price, so the purchase ends at
        // zero.
        data.UseDiamond(data.GetDiamond());
        data.AddDiamond(num);
    }

    [Fact]
    public void ListShowsOwnedHeroesFirstAndOthersLockedAndFadesOut()
    {
        // The owned ids are read before the list opens; in their stored order, they are expected
        // as the names of the first rows.
        List<int> owned = Singleton<GameData>.Instance.GetMyHeros().ToList();
        OpenList();
        // Only active children count, so inactive rows under the grid are left out of the 17.
        List<Transform> items = GameObject.Find(List + "info/ScrollView/Grid").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf).ToList();

        Assert.Equal(17, items.Count);
        Assert.Equal(owned.Select(id => id.ToString()), items.Take(owned.Count).Select(t => t.name));
        // Every row after the owned ones must show its lock and a black hero texture; the first
        // row, an owned hero, has no lock.
        foreach (Transform item in items.Skip(owned.Count))
        {
            Assert.True(item.Find("lock").gameObject.activeSelf);
            Assert.Equal(Color.black, item.Find("model/Texture").GetComponent<UITexture>().color);
        }
        Assert.False(items[0].Find("lock").gameObject.activeSelf);
        Assert.Equal("剑士", items.First(t => t.name == "1").Find("name").GetComponent<UILabel>().text);

        // The close button fades the panel out. A tenth of a second later its alpha is below full,
        // and after 0.3 seconds in all the screen is gone.
        TestEnv.Click(List + "B/info/Sprite2/Button");
        TestEnv.Run(0.1f);
        Assert.InRange(GameObject.Find("UIRoot/HeroListUI").GetComponent<UIPanel>().alpha, 0f, 0.99f);
        TestEnv.Run(0.2f);
        Assert.False(TestEnv.Shown("UIRoot/HeroListUI"));
    }

    [Fact]
    public void TapOpensInfoWhoseButtonTypesOutTheTip()
    {
        OpenList();
        TestEnv.Click(List + "info/ScrollView/Grid/3");
        HeroConfig mage = Singleton<DataManager>.Instance.GetHeroData(3);
        Assert.Equal("法师", TestEnv.Text(Info + "info/title"));
        // The first attribute label is the base value plus one level's gain, Att_value[0] +
        // Level_att[0]. The second label adds a tenth of Level_att[1] to Att_value[1].
        Assert.Equal((mage.Att_value[0] + mage.Level_att[0]).ToString(), TestEnv.Text(Info + "info/hero/att/1"));
        Assert.Equal((mage.Att_value[1] + mage.Level_att[1] / 10).ToString(), TestEnv.Text(Info + "info/hero/att/2"));
        // The title screen shows the hero without its controls.
        Assert.False(TestEnv.Shown(Info + "B/info/Sprite1"));
        Assert.False(TestEnv.Shown(Info + "info/hero/skillpoint"));

        TestEnv.Click(Info + "info/hero/infobtn");
        Assert.Equal(mage.Name, TestEnv.Text("UIRoot/HeroTipUI/title"));
        // Right after the tap the description is still being typed, so fewer characters show; two
        // seconds later the whole text shows.
        Assert.True(TestEnv.Text("UIRoot/HeroTipUI/desc").Length < mage.Desc.Length);
        TestEnv.Run(2f);
        Assert.Equal(mage.Desc, TestEnv.Text("UIRoot/HeroTipUI/desc"));
        // Tapping the tip's background closes it.
        TestEnv.Click("UIRoot/HeroTipUI/bg");
        Assert.False(TestEnv.Shown("UIRoot/HeroTipUI"));

        // Opened by id alone, an owned hero's skills show unlearned.
        HeroInfoUI.Instance.CloseUI();
        HeroInfoUI.Instance.Open(1);
        // The [FFFFFF] prefix is label colour markup, so the expected text also pins the colour of
        // an unlearned skill's name.
        Assert.Equal("[FFFFFF]斩击", TestEnv.Text(Info + "info/ScrollView/Grid/1/name"));
        CloseAll();
    }

    [Fact]
    public void UnlockCostsDiamondsAndIsSaved()
    {
        GameData data = Singleton<GameData>.Instance;
        // These are the config hero ids not owned yet, in config order; the test uses the first
        // two.
        List<int> locked = Singleton<DataManager>.Instance.GetHeroList().Select(h => h.Id).Where(id => !data.BHaveHero(id)).ToList();
        SetDiamonds(288);
        OpenList();
        TestEnv.Click(List + "info/ScrollView/Grid/" + locked[0]);
        Assert.True(TestEnv.Shown(Info + "info/hero/lock"));
        // Sprite4's button in the info screen's bottom bar is the unlock, shown for a locked hero.
        TestEnv.Click(Info + "B/info/Sprite4/Button");

        Assert.True(data.BHaveHero(locked[0]));
        // Spending 288 from exactly 288 leaves zero, which also sets up the shortage for the
        // second hero.
        Assert.Equal(0, data.GetDiamond());
        Assert.False(TestEnv.Shown(Info + "B/info/Sprite4"));
        Assert.False(TestEnv.Shown(List + "info/ScrollView/Grid/" + locked[0] + "/lock"));
        // The hero is still owned after the save is reloaded, which shows the unlock was written
        // and not only held in memory.
        data.Load();
        Assert.True(data.BHaveHero(locked[0]));

        // Not enough diamonds.
        TestEnv.Click(List + "info/ScrollView/Grid/" + locked[1]);
        // With zero diamonds left, the second unlock only pops the message; the hero stays locked
        // and its button stays shown.
        TestEnv.Click(Info + "B/info/Sprite4/Button");
        Assert.True(TestEnv.Popped("钻石不足"));
        Assert.False(data.BHaveHero(locked[1]));
        Assert.True(TestEnv.Shown(Info + "B/info/Sprite4"));
        CloseAll();
        // Other tests start with the four first heroes.
        data.GetMyHeros().Remove(locked[0]);
        data.Save();
    }

    [Fact]
    public void LevelUpCostsGoldForTheMissingExp()
    {
        HeroData hero = OpenInfo(1);
        TeamData team = Singleton<TeamData>.Instance;
        // A frame run lets the just-opened info screen fill its labels before they are read.
        TestEnv.Run(0.1f);
        Assert.Equal("1", TestEnv.Text(Info + "info/hero/level"));
        Assert.Equal("0/10", TestEnv.Text(Info + "info/hero/exp"));
        // At level 1, hero 1's three attributes read 140, 15 and 4; at level 2 they read 160, 18
        // and 5.
        Assert.Equal(new[] { "140", "15", "4" }, new[] { 1, 2, 3 }.Select(i => TestEnv.Text(Info + "info/hero/att/" + i)));
        Assert.Equal("1", TestEnv.Text(Info + "info/hero/skillpoint/point"));
        // The button label is the gold price: 100 at level 1, with 0 of 10 exp.
        Assert.Equal("100", TestEnv.Text(Info + "B/info/Sprite1/Button/use/Label"));

        // AddGold with the difference makes the balance exactly 100. For example, holding 37 gold
        // adds 63, so one level-up ends at 0 gold.
        team.AddGold(100 - team.GetGold());
        TestEnv.Click(Info + "B/info/Sprite1/Button");
        Assert.Equal(2, hero.Level);
        Assert.Equal(0, team.GetGold());
        Assert.Equal("2", TestEnv.Text(Info + "info/hero/level"));
        Assert.Equal(new[] { "160", "18", "5" }, new[] { 1, 2, 3 }.Select(i => TestEnv.Text(Info + "info/hero/att/" + i)));
        // The next price is 220, more than the 0 gold left, so the second tap below fails.
        Assert.Equal("220", TestEnv.Text(Info + "B/info/Sprite1/Button/use/Label"));
        // The team screen's card label follows the new level too.
        Assert.Equal("Lv.2", TestEnv.Text("UIRoot/TeamUI/info/heros/1/Label"));

        // Not enough gold.
        TestEnv.Click(Info + "B/info/Sprite1/Button");
        Assert.True(TestEnv.Popped("金币不足"));
        Assert.Equal(2, hero.Level);
        CloseAll();
    }

    [Fact]
    public void SkillsAreLearnedWithPointsAndSwappedInSlotTwo()
    {
        // Level 2: two points, one a skill level.
        HeroData hero = OpenInfo(2);
        string rows = Info + "info/ScrollView/Grid/";
        Assert.Equal("学习", TestEnv.Text(rows + "2/btn/Button/Label"));

        // The active skill 2 goes into the empty slot 2; the passive skill 3 into none.
        TestEnv.Click(rows + "2/btn/Button");
        Assert.Equal(1, hero.GetSkillLevel(2));
        // EquipSkillID holds the two slots in order. Skill 1 already sits in slot 1, and the newly
        // learned skill 2 fills slot 2.
        Assert.Equal(new[] { 1, 2 }, hero.EquipSkillID);
        Assert.Equal("Lv.1", TestEnv.Text(Info + "info/hero/skill/2/level"));
        TestEnv.Click(rows + "3/btn/Button");
        Assert.Equal(new[] { 1, 2 }, hero.EquipSkillID);
        // Both points are spent, one on skill 2 and one on skill 3.
        Assert.Equal("0", TestEnv.Text(Info + "info/hero/skillpoint/point"));

        // Not enough points.
        TestEnv.Click(rows + "1/btn/Button");
        Assert.True(TestEnv.Popped("技能点不足"));
        // Skill 1 stays at level 1 when the point is refused.
        Assert.Equal(1, hero.GetSkillLevel(1));

        // Slot 2 through the picker: remove, then put skill 2 back.
        TestEnv.Click(Info + "info/hero/skill/2/bg");
        TestEnv.Click(Info + "selectskill/x/Sprite");
        Assert.Equal(0, hero.EquipSkillID[1]);
        Assert.False(TestEnv.Shown(Info + "selectskill"));
        Assert.False(TestEnv.Shown(Info + "info/hero/skill/2/Texture"));
        TestEnv.Click(Info + "info/hero/skill/2/bg");
        // With slot 2 empty, the picker shows no remove button and offers only the row named 2.
        Assert.False(TestEnv.Shown(Info + "selectskill/x"));
        Assert.Equal(new[] { "2" }, GameObject.Find(Info + "selectskill/Grid").transform.Cast<Transform>().Select(t => t.name));
        // Picking row 2 puts skill 2 back and restores {1, 2}.
        TestEnv.Click(Info + "selectskill/Grid/2/bg");
        Assert.Equal(new[] { 1, 2 }, hero.EquipSkillID);
        CloseAll();
    }

    [Fact]
    public void SkillResetCostsGoldOnceConfirmed()
    {
        // At level 5 the hero has five skill points, the count that the reset later restores.
        HeroData hero = OpenInfo(5);
        TeamData team = Singleton<TeamData>.Instance;
        // Three learns take skill 2 to Lv.3, and the first of them puts it into slot 2.
        for (int i = 0; i < 3; i++)
        {
            TestEnv.Click(Info + "info/ScrollView/Grid/2/btn/Button");
        }
        Assert.Contains("Lv.3", TestEnv.Text(Info + "info/ScrollView/Grid/2/name"));
        // Moved to slot 1 with slot 2 empty, the active skill 2 levels up in its one slot.
        TestEnv.Click(Info + "info/hero/skill/2/bg");
        TestEnv.Click(Info + "selectskill/x/Sprite");
        TestEnv.Click(Info + "info/hero/skill/1/bg");
        TestEnv.Click(Info + "selectskill/Grid/2/bg");
        // The fourth learn leaves {2, 0}: skill 2 is not put into the empty slot 2 while it sits
        // in slot 1.
        TestEnv.Click(Info + "info/ScrollView/Grid/2/btn/Button");
        Assert.Equal(new[] { 2, 0 }, hero.EquipSkillID);

        // Not enough gold.
        team.UseGold(team.GetGold());
        TestEnv.Click(Info + "info/hero/skillpoint/btn/Button");
        // The reset first asks for confirmation in the message box; its confirm button carries the
        // reset out.
        TestEnv.Click("UIRoot/MessageBoxUI/ButtonConfim/Button");
        Assert.True(TestEnv.Popped("金币不足"));
        Assert.Equal(4, hero.GetSkillLevel(2));

        // Paying the 400 price named in the message from 450 gold leaves the 50 checked after
        // confirming.
        team.AddGold(450);
        TestEnv.Click(Info + "info/hero/skillpoint/btn/Button");
        Assert.Contains("400金币", TestEnv.Text("UIRoot/MessageBoxUI/infoLabel"));
        TestEnv.Click("UIRoot/MessageBoxUI/ButtonConfim/Button");
        Assert.Equal(50, team.GetGold());
        // The reset clears skill 2 and puts skill 1 back in slot 1, leaving slot 2 empty.
        Assert.Equal(0, hero.GetSkillLevel(2));
        Assert.Equal(new[] { 1, 0 }, hero.EquipSkillID);
        TestEnv.Run(0.1f);
        // All five points come back.
        Assert.Equal("5", TestEnv.Text(Info + "info/hero/skillpoint/point"));
        Assert.DoesNotContain("Lv.", TestEnv.Text(Info + "info/ScrollView/Grid/2/name"));
        CloseAll();
    }

    [Fact]
    public void TalentsOfABattleHeroAreLearnedWithPointsRerolledAndResetForDiamonds()
    {
        // A new game from the team screen; the first hero in battle, at level 5, tapped.
        Singleton<GameData>.Instance.TeachIndex = 2;
        LoadGameUI.Instance.SelectTeamIndex = 2;
        TeamUI.Instance.Open(true);
        // The team screen's start button begins the battle, and a second of frames lets the battle
        // set up.
        TestEnv.Click("UIRoot/TeamUI/B/info/Sprite1/Button");
        TestEnv.Run(1);
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        // Levelling through heroData raises the battle hero to level 5, which gives it one talent
        // point.
        while (hero.heroData.Level < 5)
        {
            hero.heroData.GoldLevelUp();
        }
        // The battle map item is found by the hero's tile id, then its cloned hero item is tapped.
        TestEnv.Click("UIRoot/BattleUI/ScrollView/" + hero.mapItemLogic.MapID + "/heroitem(Clone)");
        // In battle, the first attribute label ends with /MaxHp, so it reads current over maximum
        // health.
        Assert.EndsWith("/" + hero.MaxHp, TestEnv.Text(Info + "info/hero/att/1"));
        // The point on the talent button marks an unspent talent point.
        Assert.True(TestEnv.Shown(Info + "B/info/Sprite3/Button/point"));

        TestEnv.Click(Info + "B/info/Sprite3/Button");
        Assert.Equal("1", TestEnv.Text(Talent + "info/skillpoint/point"));
        // The free reroll, until an offer raises an attribute.
        List<string> offers;
        SkillConfig talent;
        // Rerolls repeat until the first offer is an ESkillType_AddAtt_Self talent, whose effect
        // GetAtt can read. Each roll must offer four different ids from 10001 to 10021.
        do
        {
            TestEnv.Click(Talent + "B/info/Sprite1/Button");
            offers = GameObject.Find(Talent + "info/ScrollView/Grid").transform.Cast<Transform>().Select(t => t.name).ToList();
            Assert.Equal(4, offers.Distinct().Count());
            Assert.All(offers, name => Assert.InRange(int.Parse(name), 10001, 10021));
            talent = Singleton<DataManager>.Instance.GetSkillConfig(int.Parse(offers[0]));
        } while (talent.Skill_type[0] != (int)ESkillType.ESkillType_AddAtt_Self);

        // Learned for the one point of five levels; the hero in battle gains it at once.
        int att = talent.Skill_value1[0];
        int before = hero.GetAtt(att);
        GameStart.RunCommand("click " + Talent + "info/ScrollView/Grid/" + talent.Id + "/btn/Button");
        Assert.Equal(before + talent.Skill_value2[0], hero.GetAtt(att));
        Assert.Equal(new[] { talent.Id }, hero.heroData.HeroTalentIDList);
        TestEnv.Run(0.1f);
        Assert.Equal("0", TestEnv.Text(Talent + "info/skillpoint/point"));
        // The learned offer loses its button and shows up in the learned grid under ScrollView2.
        Assert.False(TestEnv.Shown(Talent + "info/ScrollView/Grid/" + talent.Id + "/btn"));
        Assert.Equal(new[] { offers[0] }, GameObject.Find(Talent + "info/ScrollView2/Grid").transform.Cast<Transform>().Select(t => t.name));

        // None left.
        TestEnv.Click(Talent + "info/ScrollView/Grid/" + offers[1] + "/btn/Button");
        Assert.True(TestEnv.Popped("天赋点数不足"));
        Assert.Single(hero.heroData.HeroTalentIDList);

        // The reroll offers only talents not learned.
        TestEnv.Click(Talent + "B/info/Sprite1/Button");
        offers = GameObject.Find(Talent + "info/ScrollView/Grid").transform.Cast<Transform>().Select(t => t.name).ToList();
        Assert.DoesNotContain(talent.Id.ToString(), offers);

        // Reset: not enough diamonds, then 5 a talent.
        SetDiamonds(4);
        TestEnv.Click(Talent + "info/skillpoint/btn/Button");
        TestEnv.Click("UIRoot/MessageBoxUI/ButtonConfim/Button");
        Assert.True(TestEnv.Popped("钻石不足"));
        Assert.Single(hero.heroData.HeroTalentIDList);
        SetDiamonds(7);
        TestEnv.Click(Talent + "info/skillpoint/btn/Button");
        Assert.Contains("5钻石", TestEnv.Text("UIRoot/MessageBoxUI/infoLabel"));
        before = hero.GetAtt(att);
        GameStart.RunCommand("click UIRoot/MessageBoxUI/ButtonConfim/Button");
        // The reset takes the attribute bonus back off at once and returns the talent point.
        Assert.Equal(before - talent.Skill_value2[0], hero.GetAtt(att));
        Assert.Equal(2, Singleton<GameData>.Instance.GetDiamond());
        Assert.Empty(hero.heroData.HeroTalentIDList);
        TestEnv.Run(0.1f);
        Assert.Equal("1", TestEnv.Text(Talent + "info/skillpoint/point"));

        // Learned again and closed: the info screen's red dot goes.
        TestEnv.Click(Talent + "info/ScrollView/Grid/" + offers[0] + "/btn/Button");
        TestEnv.Click(Talent + "B/info/Sprite2/Button");
        // 0.3 seconds lets the talent screen's close finish.
        TestEnv.Run(0.3f);
        Assert.False(TestEnv.Shown("UIRoot/HeroTalentUI"));
        // With the point spent, the info screen's red dot is hidden.
        Assert.False(TestEnv.Shown(Info + "B/info/Sprite3/Button/point"));
        CloseAll();
    }

    [Fact]
    public void HeroUpOpensAndCloses()
    {
        HeroUpUI.Instance.Open();
        // The HeroUpUI background closes the screen.
        TestEnv.Click("UIRoot/HeroUpUI/bg");
        Assert.False(TestEnv.Shown("UIRoot/HeroUpUI"));
    }
}
