/*
 * Covers the settings panel: its audio switches, tip cycling and the qq gift. It also covers going
 * back to the title screen with a save, the feedback form's checks and mailto fallback, and some
 * small panels. Last come the calls the analytics recorders log for session, slot, stage and
 * device. Audio sources are found under AudioTools by name, and PlayerPrefs holds the Music and
 * Sound switches as 1 or 0. Most tests start the game themselves; the title-screen test builds its
 * game through ShopTests.NewGame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Settings, feedback, audio, the small panels and analytics.
public class SettingsTests
{
    static AudioSource Source(string name)
    {
        return GameObject.Find("AudioTools/" + name).GetComponent<AudioSource>();
    }

    [Fact]
    public void SettingsSwitchMusicAndSoundCycleTipsAndGiveTheQQGiftOnce()
    {
        TestEnv.StartGame();
        Assert.True(Source("MusicSource").isPlaying);    // the title music
        // Both switches start on and the qqcaidan key is removed, so the panel opens in a known
        // state.
        PlayerPrefs.SetString("Music", "1");
        PlayerPrefs.SetString("Sound", "1");
        PlayerPrefs.DeleteKey("qqcaidan");
        GameSetUI.Instance.Open();
        const string set = "UIRoot/GameSetUI/setting/";

        TestEnv.Click(set + "1");
        Assert.Equal("0", PlayerPrefs.GetString("Music"));
        // The first tap stores Music 0 and mutes the music source; a second tap unmutes it.
        Assert.True(Source("MusicSource").mute);
        TestEnv.Click(set + "1");
        Assert.False(Source("MusicSource").mute);

        TestEnv.Click(set + "2");
        Assert.Equal("0", PlayerPrefs.GetString("Sound"));
        Assert.True(Source("SoundSource0").mute);
        AudioSource[] sounds = GameObject.Find("AudioTools").GetComponentsInChildren<AudioSource>();
        AudioClip[] clips = System.Array.ConvertAll(sounds, s => s.clip);
        AudioTools.PlaySound("coin_drop1_soundpkg");
        TestEnv.Run(0.1f);
        // With sound off, PlaySound leaves every source's clip as it was.
        Assert.Equal(clips, System.Array.ConvertAll(sounds, s => s.clip));
        TestEnv.Click(set + "2");
        // Turning sound back on sets the label to the language's kaiqi text and unmutes both kinds
        // of source.
        Assert.Equal(Language.GetLanguage(Language.kaiqi), GameObject.Find(set + "2/Labels").GetComponent<UILabel>().text);
        Assert.False(Source("SoundSource0").mute);
        Assert.False(Source("MusicSource").mute);
        // A new sound plays at its pitch, and pausing it by name pauses it where it plays.
        AudioTools.audiotools.StopAllSound();
        // The number PlaySound returns completes the source name, such as SoundSource0; the last
        // argument, 1.5, is the pitch checked below.
        AudioSource box = Source("SoundSource" + AudioTools.PlaySound("kaibaoxiang_soundpkg", 1f, 1.5f));
        TestEnv.Run(0.1f);
        Assert.Equal(1.5f, box.pitch);
        AudioTools.Pause("kaibaoxiang_soundpkg");
        Assert.False(box.isPlaying);

        UILabel tip = GameObject.Find("UIRoot/GameSetUI/top/tip/info").GetComponent<UILabel>();
        TestEnv.Run(0.2f);
        string first = tip.text;
        TestEnv.Click("UIRoot/GameSetUI/top/tip/Buttonr");
        TestEnv.Run(0.2f);
        // Right then left returns to the first tip. Each tap is followed by 0.2 seconds before the
        // label is read.
        Assert.NotEqual(first, tip.text);
        TestEnv.Click("UIRoot/GameSetUI/top/tip/Buttonl");
        TestEnv.Run(0.2f);
        Assert.Equal(first, tip.text);

        GameData gd = Singleton<GameData>.Instance;
        int diamonds = gd.GetDiamond();
        for (int i = 0; i < 12; i++)
        {
            TestEnv.Click(set + "qq");
        }
        // Twelve taps on qq add 88 diamonds in total, so the gift is given only once across them.
        Assert.Equal(diamonds + 88, gd.GetDiamond());

        TestEnv.Click(set + "5");
        Assert.NotNull(GameObject.Find("UIRoot/EmailUI"));
        EmailUI.Instance.CloseUI();
        TestEnv.Click("UIRoot/GameSetUI/bg");
        // A closed screen's mono is null.
        Assert.Null(GameSetUI.Instance.mono);
    }

    [Fact]
    public void BackToTitleSavesAndOpensTheTitleScreen()
    {
        GameData gd = ShopTests.NewGame();
        LoginUI.Instance.CloseUI();
        // 77 is set before going back and cleared afterwards, so only the save made on the way to
        // the title screen can restore it on Load.
        gd.ChengjiuData[2] = 77;
        TestEnv.Click("UIRoot/MainUI/TR/btn/Button");
        TestEnv.Click("UIRoot/GameSetUI/setting/4");
        TestEnv.Run(0.5f);
        PlayerLoop.QuitRequested = false;    // the title screen's licence check
        Assert.Null(MainUI.Instance.mono);
        Assert.Null(GameSetUI.Instance.mono);
        Assert.NotNull(GameObject.Find("UIRoot/LoginUI"));
        gd.ChengjiuData[2] = 0;
        gd.Load();
        Assert.Equal(77, gd.ChengjiuData[2]);
    }

    [Fact]
    public void FeedbackNeedsSubjectAndBodyThenFallsBackToMailto()
    {
        TestEnv.StartGame();
        EmailUI.Instance.Open();
        const string info = "UIRoot/EmailUI/info/";
        TestEnv.Click(info + "Sprite1/Button");
        // An empty subject pops one message and an empty body another, each taken from its
        // Language key.
        Assert.True(TestEnv.Popped(Language.GetLanguage(Language.qingtianxiezhuti)));
        GameStart.RunCommand("type " + info + "zhuti/Input Bug & crash");
        TestEnv.Click(info + "Sprite1/Button");
        Assert.True(TestEnv.Popped(Language.GetLanguage(Language.qingtianxieneirong)));

        GameStart.RunCommand("type " + info + "neirong/Input Hero stuck?");
        List<string> logs = new List<string>();
        // The URL opened is caught from the log, where it appears with an OpenURL: prefix.
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        TestEnv.Click(info + "Sprite1/Button");
        Application.logMessageReceived -= log;
        // Subject and body are URL-encoded: spaces become %20, & becomes %26 and ? becomes %3F.
        // The end of the URL is matched ignoring case.
        Assert.Contains(logs, l => l.StartsWith("OpenURL: mailto:feedback@mail.example?subject=Bug%20%26%20crash%20")
            && l.EndsWith("&body=Hero%20stuck%3F", System.StringComparison.OrdinalIgnoreCase));
        EmailUI.Instance.CloseUI();
    }

    [Fact]
    public void SmallPanelsOpenAndClose()
    {
        TestEnv.StartGame();
        GMUI.Instance.Open();
        // The GM panel opens without its UI child until BtnOpenGM is tapped, and closebtn removes
        // the child again.
        Assert.Null(GameObject.Find("UIRoot/GMUI/UI"));
        TestEnv.Click("UIRoot/GMUI/BtnOpenGM");
        TestEnv.Click("UIRoot/GMUI/UI/item/Button");
        TestEnv.Click("UIRoot/GMUI/UI/closebtn");
        Assert.Null(GameObject.Find("UIRoot/GMUI/UI"));
        GMUI.Instance.CloseUI();

        LanguageUI.Instance.Open();
        TestEnv.Click("UIRoot/LanguageUI/setting/Grid/2");
        TestEnv.Click("UIRoot/LanguageUI/bg");
        Assert.Null(GameObject.Find("UIRoot/LanguageUI"));

        WaitLoadingUI.Instance.Show();
        Assert.NotNull(GameObject.Find("UIRoot/WaitLoadingUI"));
        // Hide removes the loading panel, and a later Show brings it back.
        WaitLoadingUI.Instance.Hide();
        Assert.Null(GameObject.Find("UIRoot/WaitLoadingUI"));
        WaitLoadingUI.Instance.Show();
        Assert.NotNull(GameObject.Find("UIRoot/WaitLoadingUI"));
        WaitLoadingUI.Instance.CloseUI();
    }

    [Fact]
    public void AnalyticsFollowSessionSlotStageAndDevice()
    {
        TestEnv.StartGame();
        Assert.Contains("TalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_ID, cn)", TalkingDataGA.Calls);
        Assert.Contains("StartWithAppKeyAndChannelId(YOUR_UMENG_APP_KEY, umeng)", Umeng.Analytics.Calls);

        Singleton<TeamData>.Instance.TeamIndex = 3;
        Singleton<TeamData>.Instance.init(new List<int> { 1, 2 });
        TalkingDataManager.GetInstance().TDSetLevel(7);
        // With TeamIndex 3 and a team initialised, the account id ends in 3, and TDSetLevel(7) is
        // the last call recorded.
        Assert.Equal("TDGAAccount.SetLevel(TDGA-STANDIN-DEVICE3, 7)", TalkingDataGA.Calls[TalkingDataGA.Calls.Count - 1]);

        // The counts are taken before pausing, so only the calls made after them are compared.
        int td = TalkingDataGA.Calls.Count, um = Umeng.Analytics.Calls.Count;
        PlayerLoop.SetPaused(true);
        PlayerLoop.SetPaused(false);
        Application.Quit();
        // Quit sets the request flag, which is cleared so the run goes on.
        PlayerLoop.QuitRequested = false;
        Assert.Equal(new[] { "onPause()", "onResume()", "onKillProcess()" }, Tail(Umeng.Analytics.Calls, um));
        // The session recorder ends and then starts again across the pause and resume.
        Assert.Equal("TalkingDataGA.OnEnd()", TalkingDataGA.Calls[td]);
        Assert.Equal("TalkingDataGA.OnStart(YOUR_TALKINGDATA_APP_ID, cn)", TalkingDataGA.Calls[td + 1]);
    }

    /// <summary>
    /// Copies the calls from index from to the end. For example, with 5 recorded calls and from 3,
    /// it returns the last two.
    /// </summary>
    static List<string> Tail(IReadOnlyList<string> calls, int from)
    {
        List<string> tail = new List<string>();
        for (int i = from; i < calls.Count; i++) tail.Add(calls[i]);
        return tail;
    }
}
