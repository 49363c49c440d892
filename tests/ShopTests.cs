/*
 * Runs the shop, the rewarded-ad boosts and an achievement claim for a new player on the main
 * screen. NewGame resets GameData, sets a team of heroes 1 to 4 and opens MainUI; SettingsTests
 * uses it too. Purchases and payouts are checked in the data, in the labels and again after Load,
 * which shows they were saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Shop, boosts through the rewarded ad, achievements.
public class ShopTests
{
    const string Shop = "UIRoot/ShopUI/ScrollView/info/";

    // A new player with a team on the main screen.
    internal static GameData NewGame()
    {
        TestEnv.StartGame();
        Singleton<GameData>.Instance.Init();
        Singleton<TeamData>.Instance.init(new List<int> { 1, 2, 3, 4 });
        MainUI.Instance.Open();
        return Singleton<GameData>.Instance;
    }

    static int Cards(int id)
    {
        // A card never gained has no entry in CardList and counts as 0.
        CardData card = Singleton<GameData>.Instance.CardList.Find(c => c.CardID == id);
        return card == null ? 0 : card.num;
    }

    [Fact]
    public void ShopRefreshesThenSellsCardsAndGivesFreeItemsForAnAd()
    {
        GameData gd = NewGame();
        TestEnv.Click("UIRoot/MainUI/B/Sprite4/Button");
        // Opening the shop fills four free items and four card items. Both refresh labels start at
        // 00:05:00 or one second less.
        Assert.Equal(4, gd.freeShopItem.Count);
        Assert.Equal(4, gd.cardShopItem.Count);
        Assert.Contains(TestEnv.Text(Shop + "shop1/time"), new[] { "00:05:00", "00:04:59" });
        Assert.Equal(TestEnv.Text(Shop + "shop1/time"), TestEnv.Text(Shop + "shop2/time"));

        // Within the five minutes the lists stay as they are.
        gd.freeShopItem[0] = new ShopItem { Type = 1, ID = 1, num = 30 };
        gd.freeShopItem[1] = new ShopItem { Type = 2, ID = 5, num = 1 };
        // Reopening the shop inside the refresh window keeps the edited lists, so the label shows
        // 30.
        ShopUI.Instance.Open();
        PlayerLoop.RunFrame();    // the old panel goes
        Assert.Equal("30", TestEnv.Text(Shop + "shop1/Grid/0/diamond/Label"));

        int card = gd.cardShopItem[0].ID, had = Cards(card), diamonds = gd.GetDiamond();
        // The price is read from the button label, so the check holds whatever the card costs.
        int price = int.Parse(TestEnv.Text(Shop + "shop2/Grid/0/Sprite2/Button/Label"));
        TestEnv.Click(Shop + "shop2/Grid/0/Sprite2/Button");
        Assert.Equal(diamonds - price, gd.GetDiamond());
        Assert.Equal(had + 1, Cards(card));
        // After the purchase the row shows haveLabel, and the gem drop sound plays.
        Assert.NotNull(GameObject.Find(Shop + "shop2/Grid/0/haveLabel"));
        TestEnv.Run(0.1f);
        Assert.Contains(GameObject.Find("AudioTools").GetComponentsInChildren<AudioSource>(),
            s => s.isPlaying && s.clip.name == "Drop_Gem_01_soundpkg");

        // The ad pays out through the device's callback, diamonds a second later and saved.
        TestEnv.Click(Shop + "shop1/Grid/0/Sprite1/Button");
        // 1.2 seconds covers the device callback and the one second before the diamonds are added.
        TestEnv.Run(1.2f);
        Assert.True(gd.freeShopItem[0].bBuy);
        Assert.Equal(diamonds - price + 30, gd.GetDiamond());
        gd.Load();
        Assert.Equal(diamonds - price + 30, gd.GetDiamond());

        had = Cards(5);
        TestEnv.Click(Shop + "shop1/Grid/1/Sprite1/Button");
        TestEnv.Run(0.1f);
        // The type 2 free item adds one card 5.
        Assert.Equal(had + 1, Cards(5));
        ShopUI.Instance.CloseUI();
    }

    [Fact]
    public void CardWithoutEnoughDiamondsOnlyShowsAMessage()
    {
        GameData gd = NewGame();
        ShopUI.Instance.Open();
        // With all diamonds spent, the card button only pops the message, and the item stays
        // unbought.
        gd.UseDiamond(gd.GetDiamond());
        int card = gd.cardShopItem[1].ID, had = Cards(card);
        TestEnv.Click(Shop + "shop2/Grid/1/Sprite2/Button");
        Assert.True(TestEnv.Popped(Language.GetLanguage(Language.zhanshibuzu)));
        Assert.False(gd.cardShopItem[1].bBuy);
        Assert.Equal(had, Cards(card));
        ShopUI.Instance.CloseUI();
    }

    [Fact]
    public void AdBoostsAddTheirMinutesAndTheBattleFollows()
    {
        GameData gd = NewGame();
        gd.TeachIndex = 2;    // no tutorial
        BattleUI.Instance.Open();
        BHero hero = Singleton<Battlelogic>.Instance.HeroList[0];
        // Attack is read before the boost so it can be compared with 1.5 times itself; for
        // example, 25 becomes (int)37.5 = 37.
        int attack = hero.Attack;
        gd.DoubleSpeedTime = 100;
        TestEnv.Click("UIRoot/MainUI/B/Buttonspeed");
        TestEnv.Click("UIRoot/GetAdBuffUI/info/btn/Button");
        TestEnv.Run(0.1f);
        Assert.Null(GameObject.Find("UIRoot/GetAdBuffUI"));
        // 100 seconds of speed plus the ad's ten minutes lands from 700 to 701.
        Assert.InRange(gd.DoubleSpeedTime, 700, 701);
        Assert.Equal(2, Singleton<Battlelogic>.Instance.Speed);
        Assert.Contains("Event(ad_pld_adreward)", Umeng.Analytics.Calls);

        TestEnv.Click("UIRoot/MainUI/B/Buttongold");
        // Each boost button sets the ad screen's title to its own text before the ad button is
        // tapped.
        Assert.Equal("获得金币x2", TestEnv.Text("UIRoot/GetAdBuffUI/titleLabel"));
        TestEnv.Click("UIRoot/GetAdBuffUI/info/btn/Button");
        TestEnv.Click("UIRoot/MainUI/B/Buttonattack");
        Assert.Equal("英雄攻击+50%", TestEnv.Text("UIRoot/GetAdBuffUI/titleLabel"));
        TestEnv.Click("UIRoot/GetAdBuffUI/info/btn/Button");
        TestEnv.Run(0.1f);
        Assert.Equal((int)(attack * 1.5f), hero.Attack);
        gd.Load();
        // The gold and attack boosts, starting from zero, come to about 300 seconds each and
        // survive Load.
        Assert.InRange(gd.DoubleGoldTime, 299, 301);
        Assert.InRange(gd.DoubleAttackTime, 299, 301);

        gd.DoubleSpeedTime = 0;
        TestEnv.Run(0.1f);
        // Clearing the speed time sets the battle Speed back to 1 after a frame run.
        Assert.Equal(1, Singleton<Battlelogic>.Instance.Speed);
        BattleUI.Instance.CloseUI();
    }

    [Fact]
    public void ReachedAchievementIsClaimedForItsDiamondsAndSaved()
    {
        GameData gd = NewGame();
        gd.ChengjiuData[3] = 5;    // five bosses: the first tier of achievement 3
        // ChengjiuRedCheck is called directly, so the red dot updates without reopening MainUI.
        MainUI.Instance.ChengjiuRedCheck();
        Assert.NotNull(GameObject.Find("UIRoot/MainUI/TR/btn/Button1/red"));

        TestEnv.Click("UIRoot/MainUI/TR/btn/Button1");
        const string row = "UIRoot/ChengJiuUI/info/ScrollView/Grid/3/";
        Assert.Equal("5/5", TestEnv.Text(row + "progressbar/Label"));
        Assert.NotNull(GameObject.Find(row + "effect"));
        TestEnv.Run(1.5f);
        int diamonds = gd.GetDiamond();
        TestEnv.Click(row + "bg");
        // Claiming gives one star and 30 diamonds and moves the goal to the next tier, shown as
        // 5/30.
        Assert.Equal(1, gd.ChengjiuStar[3]);
        Assert.Equal(diamonds + 30, gd.GetDiamond());
        Assert.Equal("5/30", TestEnv.Text(row + "progressbar/Label"));
        Assert.Equal("c42", GameObject.Find(row + "star0").GetComponent<UISprite>().spriteName);
        Assert.Equal(3, UICurrencyCollect.Instance.transform.childCount);   // 30 diamonds fly as 3 gems

        TestEnv.Click(row + "bg");    // the next tier is not reached
        Assert.Equal(1, gd.ChengjiuStar[3]);
        TestEnv.Click("UIRoot/ChengJiuUI/B/info/Sprite2/Button");
        // Closing ChengJiuUI after the claim clears MainUI's red dot.
        Assert.Null(GameObject.Find("UIRoot/MainUI/TR/btn/Button1/red"));
        gd.ChengjiuStar[3] = 0;
        // Zeroing the star and then reloading shows the claim was saved.
        gd.Load();
        Assert.Equal(1, gd.ChengjiuStar[3]);
    }
}
