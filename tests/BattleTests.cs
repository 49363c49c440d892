/*
 * Drives the battle end to end through its real screens. Each test starts a fresh team from the
 * team screen, then advances frames with PlayerLoop and TestEnv. It checks both game state (gold,
 * map progress, hero stats, buffs) and the UI tree, found by path under the battle scroll view.
 * Tiles are addressed by their index under that view, and 99 is the boss tile. Waits go through
 * RunUntil, which bounds each one in game seconds, and Dispose closes the screens after every
 * test.
 */
using System;
using UnityEngine;
using Xunit;

// The battle, as a new team plays it: tiles, monsters, boxes, the boss and the next stage; dragging
// heroes; the monster tip; the tutorial.
public class BattleTests : IDisposable
{
    /// <summary>
    /// Root of the battle map; a tile's objects sit under View plus its index, and the boss under
    /// View plus "99".
    /// </summary>
    const string View = "UIRoot/BattleUI/ScrollView/";

    // The battle screen is the battle's only driver: closing it stops the battle for later tests.
    public void Dispose()
    {
        BattleUI.Instance.CloseUI();
        TeachUI.Instance.CloseUI();
    }

    // A new team in save slot 4, started with the team screen's button (tutorial already seen).
    static void NewGame(int teachIndex = 2)
    {
        TestEnv.StartGame();
        GameData game = Singleton<GameData>.Instance;
        // The default of 2 skips the tutorial; only the tutorial test passes 0.
        game.TeachIndex = teachIndex;
        // Timers and cards are cleared so that gold, speed and stat expectations start from base
        // values whatever an earlier test left behind.
        game.DoubleGoldTime = 0;
        game.DoubleSpeedTime = 0;
        game.CardList.Clear();
        // The slot must be chosen before the team screen opens, so that its button starts this
        // slot.
        LoadGameUI.Instance.SelectTeamIndex = 4;
        TeamUI.Instance.Open(true);
        TestEnv.Click("UIRoot/TeamUI/B/info/Sprite1/Button");
        // One game second lets the battle screen open and place the heroes on their tiles.
        TestEnv.Run(1);
    }

    /// <summary>
    /// Runs whole frames until done holds or the game clock passes the limit, then returns the
    /// final check for the caller to assert. If done already holds, no frame runs. The limit is in
    /// scaled Time.time, so a changed timeScale changes how many frames fit.
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done() && Time.time < end)
        {
            PlayerLoop.RunFrame();
        }
        return done();
    }

    // Cards of one kind, held by every hero in battle at once.
    static void AddCards(int id, int num)
    {
        for (int i = 0; i < num; i++)
        {
            Singleton<GameData>.Instance.AddCard(id);
        }
        // Recomputes the attributes of the heroes already fighting; without it the added cards
        // would not reach them.
        Singleton<Battlelogic>.Instance.ReSetHeroAtt();
    }

    static MapItemLogic Tile(int id) { return Singleton<Battlelogic>.Instance.GetMapItemLogic(id); }
    static int Gold() { return Singleton<TeamData>.Instance.GetGold(); }

    // The newest floating text of a HUD.
    static UILabel Hud(string path)
    {
        Transform hud = GameObject.Find(path).transform;
        // Floating texts are added as children, so the last child is the newest; a missing HUD
        // path throws rather than returning null.
        return hud.GetChild(hud.childCount - 1).GetComponent<UILabel>();
    }

    [Fact]
    public void HeroesFightUntilATileIsClearedAndKillsAndItsChestPayTheCardBonus()
    {
        NewGame();
        AddCards(12, 10);   // 金币卡: +50% gold for a kill
        AddCards(13, 10);   // 宝箱卡: +50% gold from a chest
        Assert.True(RunUntil(() => Tile(0).enemy != null && !Tile(0).enemy.BDie(), 30));
        Enemy enemy = Tile(0).enemy;
        int gold = Gold();
        // Damage equal to the whole HP kills the enemy in one call.
        DamageResult dr = new DamageResult();
        dr.Damage = enemy.HP;
        enemy.DecHp(dr);
        // Kill gold plus half again from the gold cards, with integer division: an enemy worth 7
        // pays 7 + 3 = 10.
        Assert.Equal(gold + enemy.Gold + enemy.Gold / 2, Gold());

        int[] progress = Singleton<MapData>.Instance.mapProgress;
        // Waits for any tile to reach 100, meaning its hero has cleared it.
        Assert.True(RunUntil(() => Array.IndexOf(progress, 100) >= 0, 120));
        int t = Array.IndexOf(progress, 100);
        BHero hero = Tile(t).bHero;
        // The hero that cleared the tile must have gained experience or a level.
        Assert.True(hero.heroData.Level > 1 || hero.heroData.Exp > 0);
        Assert.NotNull(GameObject.Find(View + t + "/taskovertip"));

        gold = Gold();
        GameStart.RunCommand("click " + View + t + "/Panel/box");
        Assert.Equal(gold + 9, Gold());   // stage 1: 1 × 6, and half of that
        Assert.Null(GameObject.Find(View + t + "/Panel"));
    }

    [Fact]
    public void ABoxFoundWhileSearchingPaysOnlyOnItsTapAndTwiceUnderDoubleGoldPlusTheCardBonus()
    {
        NewGame();
        // A positive timer turns double gold on for the whole test.
        Singleton<GameData>.Instance.DoubleGoldTime = 1000;
        AddCards(13, 10);   // 宝箱卡: +50%
        // Scans tiles 0 to 3 for a box found while searching, giving -1 while none has appeared.
        Func<int> boxTile = () => Array.FindIndex(new[] { 0, 1, 2, 3 }, i => GameObject.Find(View + i + "/map/box") != null);
        Assert.True(RunUntil(() => boxTile() >= 0, 120));
        int t = boxTile();
        int gold = Gold();
        GameStart.RunCommand("click " + View + t + "/Panel/box");   // the tile's chest is not open yet
        Assert.Equal(gold, Gold());
        GameStart.RunCommand("click " + View + t + "/map/box/sprite");
        Assert.Equal(gold + 10, Gold());   // stage 1: 4, doubled, and half of 4
        // The HUD shows the amount actually paid.
        Assert.Equal("G+10", Hud(View + t + "/hudtext/eff_ui_HudText_effectpkg(Clone)").text);
        Assert.Null(GameObject.Find(View + t + "/map/box"));
    }

    [Fact]
    public void ClearingAllTilesUnlocksTheBossWhoseBoxStartsTheNextSavedStage()
    {
        NewGame();
        MapData map = Singleton<MapData>.Instance;
        for (int i = 0; i < 8; i++)
        {
            // Tiles 0 to 3 are left unfinished and 4 to 7 cleared, so the boss stays locked until
            // the heroes finish the first four.
            map.mapProgress[i] = i < 4 ? 75 : 100;
        }
        // Reopening rebuilds the map from the edited progress.
        BattleUI.Instance.Open();
        string boss = View + "99";
        TestEnv.Run(0.1f);
        Assert.NotNull(GameObject.Find(boss + "/lock"));
        Assert.True(RunUntil(() => GameObject.Find(boss + "/lock") == null, 60));

        // One hero is dragged onto the boss, the auto button sends the others.
        GameStart.RunCommand("drag " + View + "0/heroitem(Clone) " + boss);
        Assert.NotNull(GameObject.Find(boss + "/heropos/1/heroitem(Clone)"));
        Assert.False(Tile(0).bPause);
        TestEnv.Click("UIRoot/MainUI/BR/Buttonauto");
        Assert.NotNull(GameObject.Find(boss + "/heropos/4/heroitem(Clone)"));

        Assert.True(RunUntil(() => GameObject.Find("UIRoot/BossBoxOpenUI") != null, 120));
        int diamond = Singleton<GameData>.Instance.GetDiamond();
        TestEnv.Click("UIRoot/BossBoxOpenUI/bg");
        // The boss box pays 3 or 4 diamonds.
        Assert.InRange(Singleton<GameData>.Instance.GetDiamond() - diamond, 3, 4);
        // Gives the next stage time to load before its label is read.
        TestEnv.Run(1.5f);
        Assert.Equal(Language.GetLanguage(Language.fuben) + ":2", TestEnv.Text("UIRoot/BattleUI/TR/stage/0/Label"));
        // The new stage starts with every tile's progress at zero.
        Assert.Equal(new int[8], map.mapProgress);
        Assert.NotNull(GameObject.Find(boss + "/lock"));
        Assert.NotNull(GameObject.Find(View + "3/heroitem(Clone)"));

        // Clearing the field and reloading the save shows that the new stage was written out, not
        // just held in memory.
        map.mapID = 0;
        Singleton<TeamData>.Instance.Load();
        Assert.Equal(2, map.mapID);
        Assert.Equal(4, map.mapConfigID);
    }

    [Fact]
    public void ADraggedHeroTakesAFreeTileAndTheAutoButtonRefillsTheTileItLeft()
    {
        NewGame();
        // Tile 5 is marked cleared before the screen opens, so it holds no hero and can take one.
        Singleton<MapData>.Instance.mapProgress[5] = 100;
        BattleUI.Instance.Open();
        TestEnv.Run(0.1f);
        BHero hero = Tile(0).bHero;
        // A hero tile and the locked boss send it back.
        GameStart.RunCommand("drag " + View + "0/heroitem(Clone) " + View + "1");
        TestEnv.Run(1);
        GameStart.RunCommand("drag " + View + "0/heroitem(Clone) " + View + "99");
        TestEnv.Run(1);
        Assert.Same(hero, Tile(0).bHero);

        // A cleared tile with no hero is a free tile, so the drag is accepted there.
        GameStart.RunCommand("drag " + View + "0/heroitem(Clone) " + View + "5");
        TestEnv.Run(0.2f);
        Assert.Same(hero, Tile(5).bHero);
        Assert.False(Tile(0).bPause);
        Assert.NotNull(GameObject.Find(View + "5/map/funcbar"));
        // The tile the hero left shows its no-hero mask.
        Assert.NotNull(GameObject.Find(View + "0/map/map/masknohero"));

        // The hero on the cleared tile goes back to the first unfinished free tile and searches.
        TestEnv.Click("UIRoot/MainUI/BR/Buttonauto");
        TestEnv.Run(0.2f);
        Assert.Same(hero, Tile(0).bHero);
        Assert.NotNull(GameObject.Find(View + "0/map/funcbar"));
    }

    [Fact]
    public void TappingAMonsterShowsItsTipAndTheBossTipFollowsItsHp()
    {
        NewGame();
        // Every tile is cleared.
        for (int i = 0; i < 8; i++)
        {
            Singleton<MapData>.Instance.mapProgress[i] = 100;
        }
        BattleUI.Instance.Open();   // heroes on tiles 4 to 7, the boss unlocked
        string tip = "UIRoot/MonsterTipUI/info/";
        Assert.True(RunUntil(() => Tile(4).enemy != null && !Tile(4).enemy.BDie(), 30));
        Enemy enemy = Tile(4).enemy;
        TestEnv.Click(View + "4/map/enemy/Texture");
        Assert.Equal(enemy.mConfig.Name, TestEnv.Text(tip + "name"));
        // Monsters on stage 1 are level 1.
        Assert.Equal("Lv.1", TestEnv.Text(tip + "name/level"));
        Assert.EndsWith(Singleton<DataManager>.Instance.GetSkillConfig(enemy.mConfig.Skill_list[0]).Name, TestEnv.Text(tip + "skill1/1/name"));
        TestEnv.Click("UIRoot/MonsterTipUI/bg");
        Assert.Null(GameObject.Find("UIRoot/MonsterTipUI"));

        Enemy boss = Tile(99).boss;
        // The boss's object is named "texture" in lower case, and Find compares names exactly.
        TestEnv.Click(View + "99/map/enemy/texture");
        Assert.Equal("Boss", TestEnv.Text(tip + "name/level"));
        Assert.NotNull(GameObject.Find(tip + "skill/2/name"));
        // The battle button sends heroes at the boss, so its HP starts to fall.
        TestEnv.Click(View + "99/map/battlebtn/Button");
        Assert.True(RunUntil(() => boss.HP < boss.MaxHp, 20));
        UISlider bar = GameObject.Find(tip + "funcbar").GetComponent<UISlider>();
        // The tip's bar mirrors the boss's own HP bar rather than keeping a value of its own.
        Assert.Equal(boss.HpBar.value, bar.value);
        Assert.True(bar.value < 1);
        Assert.Equal(Function.GetNumShowStr(boss.HP) + "/" + Function.GetNumShowStr(boss.MaxHp), TestEnv.Text(tip + "att/1"));
        TestEnv.Click("UIRoot/MonsterTipUI/bg");
    }

    [Fact]
    public void AFallenHeroComesBackWithFullHpWhenItsTimerEnds()
    {
        NewGame();
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        DamageResult dr = new DamageResult();
        dr.Damage = hero.HP;
        // Damage equal to the hero's HP puts it into the die state.
        hero.DecHp(dr);
        Assert.Equal(EAIState.EAIState_die, hero.AIState);
        // After 11 s the hero is still down; by 12.5 s it is back, so its timer ends between the
        // two.
        TestEnv.Run(11);
        Assert.True(hero.BDie());
        TestEnv.Run(1.5f);
        Assert.Equal(hero.MaxHp, hero.HP);
    }

    [Fact]
    public void CardsAndLevelUpsReachTheHeroesInBattle()
    {
        NewGame();
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        int hp = hero.MaxHp;
        AddCards(1, 1);   // 生命卡: +20 HP
        Assert.Equal(hp + 20, hero.MaxHp);

        // Adds exactly the experience still needed, so the hero gains one level and keeps 0
        // experience.
        hero.heroData.AddExp(hero.heroData.MaxExp - hero.heroData.Exp, hero);
        Assert.Equal(hero.heroData.Level.ToString(), TestEnv.Text(View + hero.mapItemLogic.MapID + "/heroitem(Clone)/level"));
        Assert.True(hero.MaxHp > hp + 20);
        // A level-up refills HP to the new maximum.
        Assert.Equal(hero.MaxHp, hero.HP);

        AddCards(14, 10);   // 经验卡: +50% experience
        // 4 experience with the +50% cards gives 4 × 1.5 = 6 on top of the 0 left after the
        // level-up.
        hero.heroData.AddExp(4, hero);
        Assert.Equal(6, hero.heroData.Exp);

        // A lasting passive buff is put on again at each level-up, not once more, even one that
        // stacks (荆棘, with priority 0 here).
        BuffConfig thorns = Singleton<DataManager>.Instance.GetBuffData(21);
        // The config comes from the shared DataManager, so its priority is restored before the
        // assertion to keep the change from leaking into later tests.
        thorns.Priority = 0;
        hero.heroData.HeroTalentIDList.Add(10017);
        // Two level-ups: with one buff expected afterwards, neither adds a second copy.
        hero.heroData.GoldLevelUp();
        hero.heroData.GoldLevelUp();
        thorns.Priority = 1;
        Assert.Single(hero.buffManager.buffList, b => b.BuffID == 21);
    }

    [Fact]
    public void AColourCooldownBonusShortensTheCooldownAndASkillsBuffChanceIsAPercent()
    {
        NewGame();
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        // A 50% cut on black cooldowns halves 斩击's 2 s to the 1.0 shown.
        hero.SetBaseAtt(EAttID.EAID_Skill_color_black_cdDec_pct, 50);
        hero.ReSetSkill();   // 斩击: black, 2 s
        Assert.Equal("1.0", TestEnv.Text(View + hero.mapItemLogic.MapID + "/heroitem(Clone)/skill/1/cd"));

        // Damage of 150% that stuns at a chance of 100%.
        Assert.True(RunUntil(() => hero.Enemy != null && !hero.Enemy.BDie(), 30));
        Enemy enemy = (Enemy)hero.Enemy;
        BSkill skill = new BSkill(1, hero, null);
        skill.skillConfig = new SkillConfig { Skill_type = { (int)ESkillType.ESkillType_randomdamage_limit_addbuff },
            Skill_target_list = { 2 }, Skill_value1 = { 150 }, Skill_value2 = { 100 }, Skill_value3 = { 4 } };
        // Fires the skill's effect directly, bypassing its cooldown and targeting by the hero's
        // AI.
        skill.SkillEffect();
        Assert.True(enemy.buffManager.BHaveBuffByID(4));
    }

    [Fact]
    public void TheHudShowsMissesAndCritsAShieldTakesOneHitAndPoisonWearsOff()
    {
        NewGame();
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        string path = View + hero.mapItemLogic.MapID + "/heroitem(Clone)/model/";
        int hp = hero.HP;
        DamageResult dr = new DamageResult();
        // Another hero serves as the attacker, so the damage has a source without an enemy being
        // needed.
        dr.AttackUnit = Singleton<Battlelogic>.Instance.HeroList[1];
        dr.Damage = 3;
        dr.Type = EDamageType.Miss;
        // A miss shows "Miss" and costs no HP, as the later check of hp - 3 confirms.
        hero.DecHp(dr);
        Assert.Equal("Miss", Hud(path + "eff_ui_HudText_effectpkg(Clone)").text);

        hero.buffManager.AddBuff(10, hero);   // 护盾
        Assert.NotNull(GameObject.Find(path + "buff/Grid/10"));
        dr.Type = EDamageType.Crit;
        // The shield absorbs this crit and shows the immune text instead of damage.
        hero.DecHp(dr);
        Assert.Equal(Language.GetLanguage(Language.mianyi), Hud(path + "eff_ui_HudText_effectpkg(Clone)").text);
        // The shield is used up, so this hit lands, and as a crit its text is drawn larger.
        hero.DecHp(dr);
        Assert.Equal(hp - 3, hero.HP);
        UILabel crit = Hud(path + "eff_ui_HudText_effectpkg(Clone)");
        Assert.Equal("-3", crit.text);
        Assert.True(crit.fontSize > 20);
        // One frame lets the spent shield's icon be removed.
        PlayerLoop.RunFrame();
        Assert.Null(GameObject.Find(path + "buff/Grid/10"));

        hero.buffManager.AddBuff(1, dr.AttackUnit);   // 中毒, 5 s
        Assert.NotNull(GameObject.Find(path + "buff/Grid/1"));
        // 5.5 s outlasts the poison's 5 s duration.
        TestEnv.Run(5.5f);
        Assert.False(hero.buffManager.BHaveBuffType(EBuffType.BuffType_zhongdu));
        Assert.Null(GameObject.Find(path + "buff/Grid/1"));
    }

    [Fact]
    public void ANewTeamsFirstBattleShowsTheTutorialStepByStep()
    {
        // A tutorial index of 0 makes the first battle open the tutorial.
        NewGame(0);
        string button = "UIRoot/TeachUI/B/info/Sprite1/Button";
        // The main screen stays hidden until the tutorial ends.
        Assert.Null(GameObject.Find("UIRoot/MainUI"));
        Assert.Equal("教程[1/8]", TestEnv.Text("UIRoot/TeachUI/info/titleLabel"));
        for (int step = 2; step <= 8; step++)
        {
            TestEnv.Click(button);
            Assert.Null(GameObject.Find(button));   // hidden while the tip fades in
            // 0.9 s covers the fade-in before the next step's title is read.
            TestEnv.Run(0.9f);
            Assert.Equal("教程[" + step + "/8]", TestEnv.Text("UIRoot/TeachUI/info/titleLabel"));
        }
        TestEnv.Click(button);
        Assert.Null(GameObject.Find("UIRoot/TeachUI"));
        Assert.NotNull(GameObject.Find("UIRoot/MainUI"));
        // After the tutorial, the finger hint on the auto button stays hidden.
        Assert.False(TestEnv.Shown("UIRoot/MainUI/BR/Buttonauto/finger"));
    }
}
