/*
 * Starts the game. It opens the loading panel, picks a language type, and after one second asks
 * GameManager to switch to the main logic step.
 */
using UnityEngine;
using System;

public class GameStartLogic : MonoBehaviour {

    void Start () {


        PanelManager.Instance.CreatePanel(EUILogicType.LoadingUI);

        int tag = PlayerPrefs.GetInt(Language.LanguageTag);
        tag = 1;
        if (tag > 0 && tag < 4)
        {
            Language.Type = tag;
        }
        else
        {
            String sysLa = Application.systemLanguage.ToString();
            // Simplified or generic Chinese maps to 1, traditional Chinese to 2, and every other
            // system language to 3.
            if (sysLa.CompareTo("ChineseSimplified") == 0 || sysLa.CompareTo("Chinese") == 0)
            {
                Language.Type = 1;
            }else if(sysLa.CompareTo("ChineseTraditional") == 0)
            {
                Language.Type = 2;
            }
            else
            {
                Language.Type = 3;
            }
        }


        Singleton<TimerManager>.Instance.Schedule(1f, (timer) => {
            // The callback disposes its own tick handler before requesting the switch to
            // Logic_Main.
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);

            Singleton<GameManager>.Instance.RequestChangeLogic(eLogicStep.Logic_Main,true);
        }, true);

    }



    void LoginUICreateBack()
    {
        // Removes only this component from its GameObject, not the GameObject itself.
        Destroy(this);
    }

}
