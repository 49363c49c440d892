/*
 * Checks the card screens as a player reaches them. This covers the collection opened from the
 * title screen, its hidden diamond reward for quick taps, and a new-card popup whose button
 * applies the card to every hero in battle. The constructor starts a fresh game before each fact.
 * OpenCards goes through the title screen so that CardUI is built as it is in play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The card screens as a player uses them: the collection from the title screen, a new card shown
// as the shop shows it.
public class CardTests
{
    const string Cards = "UIRoot/CardUI/";

    public CardTests()
    {
        TestEnv.StartGame();
    }

    static void OpenCards()
    {
        TestEnv.OpenTitle();
        TestEnv.Click("UIRoot/LoginUI/Grid/card");
    }

    [Fact]
    public void CollectionIsSortedByQualityThenCountWithValuesAndTotals()
    {
        GameData data = Singleton<GameData>.Instance;
        data.CardList.Clear();
        // Id 2 is added three times, and four distinct cards result, which is where the x3 on the
        // third row comes from.
        foreach (int id in new[] { 1, 2, 4, 2, 10, 2 })
        {
            data.AddCard(id);
        }
        OpenCards();
        List<Transform> items = GameObject.Find(Cards + "info/ScrollView/Grid").transform.Cast<Transform>().ToList();

        Assert.Equal(new[] { "冷却卡", "闪避卡", "力量卡", "生命卡" }, items.Select(t => t.Find("name").GetComponent<UILabel>().text));
        Assert.Equal("q4", items[0].Find("Texture/quality").GetComponent<UISprite>().spriteName);
        // 闪避卡 is a percentage, 力量卡 a flat value held three times.
        Assert.Equal(new[] { "2%", "2%", "x1" }, new[] { "att", "allatt", "num" }.Select(n => items[1].Find(n).GetComponent<UILabel>().text));
        // The third row shows 3 for one card, 9 for all three held, and a count of x3.
        Assert.Equal(new[] { "3", "9", "x3" }, new[] { "att", "allatt", "num" }.Select(n => items[2].Find(n).GetComponent<UILabel>().text));
        Assert.Null(GameObject.Find(Cards + "info/item"));

        TestEnv.Click(Cards + "B/info/Sprite1/Button");
        Assert.NotNull(GameObject.Find("UIRoot/CardAttUI"));
        TestEnv.Click("UIRoot/CardAttUI/bg");
        Assert.Null(GameObject.Find("UIRoot/CardAttUI"));
        TestEnv.Click(Cards + "B/info/Sprite2/Button");
        Assert.Null(GameObject.Find("UIRoot/CardUI"));
    }

    [Fact]
    public void SevenQuickTapsGive200DiamondsOnce()
    {
        GameData data = Singleton<GameData>.Instance;
        // The reward flag is cleared so the tap sequence can pay.
        PlayerPrefs.SetInt("cardcaidan", 0);
        OpenCards();
        int diamonds = data.GetDiamond();
        System.Action<int> taps = (n) =>
        {
            for (int i = 0; i < n; i++)
            {
                TestEnv.Click(Cards + "info/Label");
            }
        };

        // A slow tap starts the count again.
        taps(4);
        TestEnv.Run(0.6f);
        taps(6);
        Assert.Equal(diamonds, data.GetDiamond());
        taps(1);
        Assert.Equal(diamonds + 200, data.GetDiamond());
        // cardcaidan set to 1 records that the reward was paid.
        Assert.Equal(1, PlayerPrefs.GetInt("cardcaidan"));

        // With the flag at 1, a new run of seven quick taps pays nothing.
        TestEnv.Run(0.6f);
        taps(7);
        Assert.Equal(diamonds + 200, data.GetDiamond());
        CardUI.Instance.CloseUI();
    }

    [Fact]
    public void ANewCardIsShownAndItsButtonRefreshesEveryHero()
    {
        // A new game in battle.
        ShowCardUI.Instance.CloseUI();
        // Tutorial marked done, team 3 chosen and started, then one second of running so the
        // battle's HeroList is filled.
        Singleton<GameData>.Instance.TeachIndex = 2;
        LoadGameUI.Instance.SelectTeamIndex = 3;
        TeamUI.Instance.Open(true);
        TestEnv.Click("UIRoot/TeamUI/B/info/Sprite1/Button");
        TestEnv.Run(1);
        List<BHero> heroes = Singleton<Battlelogic>.Instance.HeroList;

        // As the shop does: the card is added, then shown.
        Singleton<GameData>.Instance.AddCard(1);
        ShowCardUI.Instance.Open(1);
        Assert.Equal("生命卡:", TestEnv.Text("UIRoot/ShowCardUI/info/card/name"));
        Assert.Equal("20", TestEnv.Text("UIRoot/ShowCardUI/info/card/name/Label"));
        Assert.Equal("[普通]", TestEnv.Text("UIRoot/ShowCardUI/info/card/q"));

        // 生命卡: +20 HP for every hero.
        List<int> hp = heroes.Select(h => h.GetAtt(EAttID.EAID_MaxHP)).ToList();
        // The click goes through GameStart.RunCommand as a "click <path>" string rather than
        // through TestEnv.Click.
        GameStart.RunCommand("click UIRoot/ShowCardUI/info/shouji/Button");
        // Every hero's max HP rose by exactly the card's 20.
        Assert.Equal(hp.Select(v => v + 20), heroes.Select(h => h.GetAtt(EAttID.EAID_MaxHP)));
        TestEnv.Run(0.1f);
        Assert.Null(GameObject.Find("UIRoot/ShowCardUI"));
        BattleUI.Instance.CloseUI();
        MainUI.Instance.CloseUI();
    }
}
