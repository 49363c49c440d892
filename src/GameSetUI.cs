/*
 * Drives the settings panel from a lazily created singleton. On wake it binds the music, sound,
 * language, back-to-main, mail and background-close buttons, then fills the labels from
 * PlayerPrefs. It also sets up a tip carousel that cycles Language.tipinfos, and a hidden click
 * counter on the "qq" button that grants diamonds once. Music and sound state live in the "Music"
 * and "Sound" PlayerPrefs strings, where "0" means off.
 */
using UnityEngine;
using Thrift;
using Thrift.Collections;

public class GameSetUI : UILogicBase
{
    private static GameSetUI _instance;
    /// <summary>
    /// Counts consecutive clicks on the "qq" button that each come less than 0.5 seconds after the
    /// previous one.
    /// </summary>
    private int clickindex;
    /// <summary>
    /// Time.time of the last "qq" click, compared on the next click.
    /// </summary>
    private float clicktime;
    /// <summary>
    /// Index into Language.tipinfos of the tip currently shown.
    /// </summary>
    private int tipindex;
    public static GameSetUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSetUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.GameSetUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("setting/1").gameObject, musicSet);
        mono.AddClick(transform.Find("setting/2").gameObject, soundSet);
        mono.AddClick(transform.Find("setting/3").gameObject, LanguageSet);
        mono.AddClick(transform.Find("setting/4").gameObject, BackMain);
        mono.AddClick(transform.Find("bg").gameObject, Close);

        init();

        // The back-to-main button is hidden while LoginUI has a live mono, and shown otherwise.
        if (LoginUI.Instance.mono != null)
        {
            transform.Find("setting/4").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("setting/4").gameObject.SetActive(true);
        }

        mono.AddClick(transform.Find("setting/5").gameObject, EmailOpen);

        tipindex = BattleFuncion.GetRandom(0, Language.tipinfos.Length - 1);
        mono.AddClick(transform.Find("top/tip/Buttonr").gameObject, (o) =>
        {
            // Wraps forward. With 5 tips, index 4 moves to 0.
            tipindex++;
            if (tipindex >= Language.tipinfos.Length)
            {
                tipindex = 0;
            }
            showTipInfo();
        });
        mono.AddClick(transform.Find("top/tip/Buttonl").gameObject, (o) =>
        {
            // Wraps backward. With 5 tips, index 0 moves to 4.
            tipindex--;
            if (tipindex < 0)
            {
                tipindex = Language.tipinfos.Length - 1;
            }
            showTipInfo();
        });
        showTipInfo();

        clickindex = 0;
        mono.AddClick(transform.Find("setting/qq").gameObject, (GameObject obj) => {
            // Fast clicks raise the count, and a slow click resets it. The first click of a streak
            // resets, so six quick follow-ups, seven clicks in all, reach the threshold.
            if ((Time.time - clicktime) < 0.5f)
            {
                clickindex++;
                if (clickindex >= 6)
                {
                    int i = PlayerPrefs.GetInt("qqcaidan");
                    // The "qqcaidan" pref set to 6 marks the reward as claimed, so the 88 diamonds
                    // are granted only once per device.
                    if (i != 6) {
                        clickindex = 0;
                        PlayerPrefs.SetInt("qqcaidan", 6);

                        Vector3 targetpos = Vector3.zero;
                        // The coin animation flies toward the login UI's button if that UI exists,
                        // otherwise toward the main UI's button, otherwise toward the origin.
                        if(LoginUI.Instance.transform != null)
                        {
                            targetpos = LoginUI.Instance.transform.Find("TR/Panel/Button").position;
                        }else if(MainUI.Instance.transform != null)
                        {
                            targetpos = MainUI.Instance.transform.Find("TR/Panel/Button").position;
                        }
                        Vector3 startpos = transform.Find("setting/qq").position; ;
                        UICurrencyCollect.Instance.BoombToCollectCurrency(88, startpos, targetpos);

                        Singleton<GameData>.Instance.AddDiamond(88);

                        // Saves right after adding, so the granted diamonds persist.
                        Singleton<GameData>.Instance.Save();
                    }
                }
            }
            else
            {
                clickindex = 0;
            }
            clicktime = Time.time;
        });
    }
    void showTipInfo()
    {
        TweenAlpha t = transform.Find("top/tip/info").gameObject.GetComponent<TweenAlpha>();
        // Restarts the fade on the info label and swaps its text 0.1 seconds later, so the new tip
        // appears during the fade.
        t.ResetToBeginning();
        t.PlayForward();
        mono.BehaviourInvoke(() =>
        {
            transform.Find("top/tip/info").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.tipinfos[tipindex]);
        }, 0.1f);
    }
    private void EmailOpen(GameObject go)
    {
        EmailUI.Instance.Open();
    }
    private void BackMain(GameObject go)
    {

        // Saves game and team data before the transition, then saves again after the screens
        // switch.
        Singleton<GameData>.Instance.Save();
        Singleton<TeamData>.Instance.Save();
        ChangeDayEffectUI.Instance.Open(0.9f);
        // After 0.3 seconds of the 0.9 day-change effect, the callback disposes its own tick
        // handler. It then closes the main, battle and settings UIs and opens the login UI.
        Singleton<TimerManager>.Instance.Schedule(0.3f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.CloseUI();
            BattleUI.Instance.CloseUI();
            CloseUI();
            LoginUI.Instance.Open();

            Singleton<GameData>.Instance.Save();
            Singleton<TeamData>.Instance.Save();
        }, true);
      
        
    }
    private void Close(GameObject obj)
    {
        CloseUI();
    }
    void init()
    {
        // Any stored value other than "0" reads as on.
        if (PlayerPrefs.GetString("Music") == "0")
        {
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
        else
        {
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);
        }
        if (PlayerPrefs.GetString("Sound") == "0")
        {
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
        else
        {
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);
        }
        transform.Find("setting/1/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinyue);
        transform.Find("setting/2/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinxiao);
        transform.Find("setting/titleLabel").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.youxishezhi);
        transform.Find("setting/3/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguageName();
    }
   void musicSet(GameObject obj)
    {
        // Flips the music pref and applies it through AudioTools before updating the label.
        if (PlayerPrefs.GetString("Music") == "0")
        {
            PlayerPrefs.SetString("Music", "1");
            AudioTools.SetMusic(true);
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);
        }
        else
        {
            AudioTools.SetMusic(false);
            PlayerPrefs.SetString("Music", "0");
            transform.Find("setting/1/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
    }
   void soundSet(GameObject obj)
    {
        if (PlayerPrefs.GetString("Sound") == "0")
        {
            PlayerPrefs.SetString("Sound", "1");
            // Passes the current music state together with the new sound state, so music is left
            // as it is.
            AudioTools.audiotools.AudioSetting(PlayerPrefs.GetString("Music") != "0", true);
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.kaiqi);
        }
        else
        {
            PlayerPrefs.SetString("Sound", "0");
            AudioTools.audiotools.AudioSetting(PlayerPrefs.GetString("Music") != "0", false);
            transform.Find("setting/2/Labels").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.guangbi);
        }
    }
   void LanguageSet(GameObject obj)
    {
    }
}
