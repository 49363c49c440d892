/*
 * Drives the title screen. It wires the menu buttons to other panels, loads or initialises the
 * save data once per run, and shows a random hero portrait and the diamond count. It also plays
 * the login music and hides a tap-counting reward on the title. Open shows a word pop-up and
 * creates the panel, after which Awake binds everything. The diamond label follows the gold-change
 * event until Destroy unregisters it. Awake ends by comparing the app identifier and the MD5 of
 * the first package signature against fixed values, and quits the app on a mismatch.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class LoginUI : UILogicBase
{
    private static LoginUI _instance;
    /// <summary>
    /// Created lazily on first access. The one instance keeps its fields between panel openings, so
    /// bfirstopen and the tap counters survive closing the panel.
    /// </summary>
    public static LoginUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoginUI();
            }
            return LoginUI._instance;
        }
    }
    public void Open()
    {
        PopWordUI.Instance.Open();
        PanelManager.Instance.CreatePanel(EUILogicType.LoginUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        transform.Find("Grid").gameObject.SetActive(true);
        mono.AddClick(transform.Find("Grid/new").gameObject, NewGame);
        mono.AddClick(transform.Find("Grid/hero").gameObject, OpenHero);
        mono.AddClick(transform.Find("Grid/card").gameObject, OpenCard);
        mono.AddClick(transform.Find("Grid/chengjiu").gameObject, OpenChengjiu);

        //载入 hud
        Singleton<ResourceManager>.Instance.CreateResource(GlobalVariable.HudTextName, null, null, null);

        //设置按钮
        mono.AddClick(transform.Find("TR/btn/Button").gameObject, OpenSetting);

        //初始化
        if (bfirstopen)
        {
            // bfirstopen lives on the singleton, so the save is read only on the first Awake of
            // the run. An existing save file is loaded; otherwise fresh data is initialised.
            string tmepPath = FilePath.GetDataFilePath(Singleton<GameData>.Instance.FileName);
            if (FileUtils.FileExists(tmepPath))
            {
                Singleton<GameData>.Instance.Load();
            }
            else
            {
                Singleton<GameData>.Instance.Init();
            }
            bfirstopen = false;
        }

        // Registered here and undone in Destroy. The direct call with null fills the label once
        // without waiting for an event.
        Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.GoldChange_event, updateDiamond);
        updateDiamond(null);

        // Only one reroll is made when the first roll is 15 or 12, and the second result is used
        // whatever it is. herrid also indexes heroColor for the glow tint below.
        int herrid = BattleFuncion.GetRandom(1, 17);
        if (herrid == 15 || herrid == 12)
        {
            herrid = BattleFuncion.GetRandom(1, 17);
        }


        HeroConfig data = Singleton<DataManager>.Instance.GetHeroData(herrid);
        mono.SetUITexture(transform.Find("Grid/hero/Texture").gameObject.GetComponent<UITexture>(), data.Icon);

        transform.Find("Grid/hero/light").gameObject.GetComponent<UISprite>().color =  BattleConfig.HexToColor(BattleConfig.heroColor[herrid]);

        AudioTools.PlayMusic("bgm_login_soundpkg",0.3f, true);
        transform.Find("mask").gameObject.SetActive(true);

        clickindex = 0;
        // Hidden reward: a tap less than 0.5 s after the previous one raises clickindex, a slower
        // tap resets it to 0, and clicktime is updated on every tap. For example, a first tap
        // resets the count, then six quick taps reach 6. PlayerPrefs.GetInt returns 0 for a
        // missing key, so storing 3 makes the 100-diamond grant happen once per device.
        mono.AddClick(transform.Find("title/bg").gameObject, delegate (GameObject obj)
        {
            if (Time.time - clicktime < 0.5f)
            {
                clickindex++;
                if (clickindex >= 6)
                {
                    int hasclick = PlayerPrefs.GetInt("logincaidan");
                    if (hasclick != 3)
                    {
                        PlayerPrefs.SetInt("logincaidan", 3);
                        Vector3 pos = Vector3.zero;
                        pos = transform.Find("TR/Panel/Button").position;
                        Vector3 pos1 = transform.Find("title/bg").position;
                        // Plays the collect effect from the title to the diamond button. The real
                        // amount is added and saved just below.
                        UICurrencyCollect.Instance.BoombToCollectCurrency(100, pos1, pos);

                        Singleton<GameData>.Instance.AddDiamond(100);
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

        // Quits when the package identifier differs from the fixed one. The next check then
        // compares the signature fingerprint.
        if (Application.identifier != "com.pelnotix.dilaotanxian")
        {
            Application.Quit();
            return;
        }

        // A null result, from an empty signature list, also differs from the fixed string, so the
        // app quits then too.
        if (GetSignatureMD5Hash() != "50:9A:CD:99:68:51:D9:B8:1C:58:9B:4D:0D:29:C9:88")
        {
            Application.Quit();
            return;
        }
    }

    void updateDiamond(object o)
    {
        // Ignores events that arrive while no panel is bound.
        if (mono == null)
        {
            return;
        }
        transform.Find("TR/Panel/Button/Label").gameObject.GetComponent<UILabel>().text = Singleton<GameData>.Instance.GetDiamond() + "";
    }

    void OpenSetting(GameObject go)
    {
        GameSetUI.Instance.Open();
    }

    void OpenCard(GameObject go)
    {
        CardUI.Instance.Open();
    }

    void OpenChengjiu(GameObject go)
    {
        ChengJiuUI.Instance.Open();
    }

    void NewGame(GameObject obj)
    {
        LoadGameUI.Instance.Open();
    }

    void OpenHero(GameObject obj)
    {
        HeroListUI.Instance.Open();
    }

    void startGame()
    {
    }

    /// <summary>
    /// Unregisters the handler added in Awake, so the long-lived singleton stops receiving gold
    /// events once the panel goes away.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        Singleton<GameEventMgr>.Instance.UnRegisterEvent(BattleConfig.GoldChange_event, updateDiamond);
    }

    /// <summary>
    /// Asks Android, through JNI, for the package's signatures and formats the MD5 of the first one
    /// as uppercase hex pairs joined by colons. For example, hex "a1b2c3" becomes "A1:B2:C3".
    /// Returns null when the list is empty.
    /// </summary>
    String GetSignatureMD5Hash()
    {
        // 调用java层代码
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass PackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
        string PackageName = currentActivity.Call<string>("getPackageName");
        int GET_SIGNATURES = PackageManager.GetStatic<int>("GET_SIGNATURES");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", PackageName, GET_SIGNATURES);
        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");

        // 签名信息
        if (signatures != null && signatures.Length > 0)
        {
            byte[] data = signatures[0].Call<byte[]>("toByteArray");
            // 计算MD5值
            string strmd5 = GetMD5Hash(data);
            strmd5 = strmd5.ToUpper();
            StringBuilder strb = new StringBuilder();
            for (int i = 0; i < strmd5.Length; i++)
            {
                // A colon goes before every even index except 0, so it always falls between whole
                // bytes.
                if (i > 0 && i % 2 == 0)
                {
                    strb.Append(':');
                }
                strb.Append(strmd5[i]);
            }
            return strb.ToString();
        }
        return null;
    }
    /// <summary>
    /// Hashes the bytes with MD5 and writes each of the 16 result bytes as two lowercase hex
    /// digits, giving 32 characters. Any failure is rethrown with its message prefixed.
    /// </summary>
    string GetMD5Hash(byte[] bytedata)
    {
        try
        {
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(bytedata);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception e)
        {
            throw new Exception("GetMD5Hash() fail,error:" + e.Message);
        }

    }
    /// <summary>
    /// Cleared after the first save load in Awake.
    /// </summary>
    private bool bfirstopen = true;
    /// <summary>
    /// Tap counter and time of the last title tap, used by the hidden reward.
    /// </summary>
    private int clickindex = 0;
    private float clicktime = 0;

}
