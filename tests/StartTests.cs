/*
 * Drives the game from its start to the title screen and beyond. The first test checks that the
 * start quit on the licence check and reads the title's diamond label. The second test deletes
 * slot 2's team file and clicks through the slot and team screens. It then checks that the file is
 * written again and loads back the owned heroes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheTitleScreenAndQuitsOnTheLicenceCheck()
    {
        TestEnv.StartGame();
        Assert.True(TestEnv.QuitOnLicence);
        Assert.Equal("288", TestEnv.TitleDiamondText);
    }

    [Fact]
    public void NewTeamMadeForAnEmptySlotIsSavedInThatSlot()
    {
        TestEnv.StartGame();
        string path = FilePath.GetDataFilePath("teamdata2");
        FileUtils.DeleteFile(path);
        LoginUI.Instance.Open();
        PlayerLoop.QuitRequested = false;
        TestEnv.Click("UIRoot/LoginUI/Grid/new");
        // The call count taken here lets the assertion below look only at analytics calls made by
        // the clicks that follow.
        int calls = TalkingDataGA.Calls.Count;
        TestEnv.Click("UIRoot/LoadGameUI/info/Grid/2/Sprite1/Button");
        TestEnv.Click("UIRoot/TeamUI/B/info/Sprite1/Button");
        TestEnv.Run(1f);
        Assert.Single(TalkingDataGA.Calls.Skip(calls), c => c.StartsWith("TDGAAccount.SetAccount("));

        Assert.True(FileUtils.FileExists(path));
        TeamData team = Singleton<TeamData>.Instance;
        // The hero list is emptied first, so the ids compared below can only come from the loaded
        // file.
        team.HeroDataList.Clear();
        team.Load();
        List<int> ids = team.HeroDataList.ConvertAll(h => h.ID);
        Assert.Equal(Singleton<GameData>.Instance.GetMyHeros(), ids);
        Assert.NotNull(GameObject.Find("UIRoot/BattleUI"));
        BattleUI.Instance.CloseUI();
        TeachUI.Instance.CloseUI();
        MainUI.Instance.CloseUI();
    }
}
