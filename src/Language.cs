/// <summary>
/// Texts by key from the LanguageConfig table, in the language Language.Type names (1 simplified
/// Chinese, 2 traditional Chinese, 3 English). The key fields hold the keys; GetLanguage gives the
/// text. A key missing from the table comes back as itself.
/// </summary>
public static class Language
{
    public static int Type = 1;

    /// <summary>
    /// PlayerPrefs key of the chosen language type.
    /// </summary>
    public static string LanguageTag = "LanguageType";

    /// <summary>
    /// Keys of the tips that the settings screen cycles through.
    /// </summary>
    public static string[] tipinfos = new string[] { "tipinfo1", "tipinfo2", "tipinfo3", "tipinfo4", "tipinfo5", "tipinfo6" };

    public static string yuyan = "yuyan";                               //当前语言的名字
    public static string Cancle = "Cancle";
    public static string queren = "queren";
    public static string chongzhijineng = "chongzhijineng";
    public static string chongzhitianfu = "chongzhitianfu";
    public static string chuangjian = "chuangjian";
    public static string chuangshuo = "chuangshuo";
    public static string cundang = "cundang";
    public static string kong = "kong";
    public static string fuben = "fuben";
    public static string fasongchenggong = "fasongchenggong";
    public static string guangbi = "guangbi";
    public static string kaiqi = "kaiqi";
    public static string jiangli = "jiangli";
    public static string jinbibuzu = "jinbibuzu";
    public static string jinengdianbuzu = "jinengdianbuzu";
    public static string jinengdianshu = "jinengdianshu";
    public static string mianyi = "mianyi";
    public static string putong = "putong";
    public static string qingtianxieneirong = "qingtianxieneirong";
    public static string qingtianxiezhuti = "qingtianxiezhuti";
    public static string quedingshangchuncundangma = "quedingshangchuncundangma";
    public static string talenttip = "talenttip";
    public static string tianfudianshubuzu = "tianfudianshubuzu";
    public static string weijisha = "weijisha";
    public static string xiyou = "xiyou";
    public static string xuexi = "xuexi";
    public static string yinxiao = "yinxiao";
    public static string yinyue = "yinyue";
    public static string youxishezhi = "youxishezhi";
    public static string zhanshibuzu = "zhanshibuzu";                   //钻石不足
    public static string zuanshi = "zuanshi";

    public static string GetLanguage(string key)
    {
        if (string.IsNullOrEmpty(key))
            return string.Empty;
        LanguageConfig config = Singleton<DataManager>.Instance.GetLanguageConfig(key);
        if (config == null)
            return key;
        string text = config.Text1;
        if (Type == 2)
            text = config.Text2;
        else if (Type == 3)
            text = config.Text3;
        // 没有翻译时用简体中文
        if (string.IsNullOrEmpty(text))
            text = config.Text1;
        return text ?? string.Empty;
    }

    /// <summary>
    /// The name of the current language, in that language.
    /// </summary>
    public static string GetLanguageName()
    {
        return GetLanguage(yuyan);
    }
}
