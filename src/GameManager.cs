using UnityEngine;

/// <summary>
/// 游戏流程: the logic step asked for with RequestChangeLogic is entered on the next Update.
/// Logic_Main loads the tables, makes sure the save folder exists, opens the title screen and
/// closes the loading screen.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// 当前场景, told when a level has loaded (AppMain.OnLevelWasLoaded); null while there is none.
    /// </summary>
    public interface IScene
    {
        void OnLevelLoadEnd(int level);
    }

    public IScene CurScene;

    private eLogicStep curStep = eLogicStep.Logic_Null;
    private eLogicStep nextStep = eLogicStep.Logic_Null;

    /// <summary>
    /// Asks for a step; the current step is entered again only when bForce is set.
    /// </summary>
    public void RequestChangeLogic(eLogicStep step, bool bForce)
    {
        if (step == curStep && !bForce)
        {
            return;
        }
        nextStep = step;
    }

    public void Update()
    {
        if (nextStep == eLogicStep.Logic_Null)
        {
            return;
        }
        curStep = nextStep;
        nextStep = eLogicStep.Logic_Null;
        if (curStep == eLogicStep.Logic_Main)
        {
            EnterMain();
        }
    }

    void EnterMain()
    {
        Singleton<DataManager>.Instance.LoadAllTable();
        // 存档目录 persistentDataPath/android/
        FileUtils.ensureFolder(FilePath.GetDataFilePath(""));
        LoginUI.Instance.Open();
        LoadingUI.Instance.CloseUI();
    }
}
