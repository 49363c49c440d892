/// <summary>
/// Holds program-wide settings and names as public static fields that are not readonly, so any code
/// can read or reassign them at runtime. Each settings toggle sits beside the string key stored
/// with it. Other groups give effect and model package names, child names for head UI parts,
/// dynamic attach-point names, integer agent priorities, scale factors, resource file paths, and
/// integer event ids, each a different number. The scale factors convert stored integers by
/// multiplication: with PCT_CHANGE_100, 50 becomes 0.5; with PCT_CHANGE_1, 5000 becomes 0.5; with
/// TIME_CHANGE or METRE_CHANGE, 25 becomes 2.5.
/// </summary>
public static class GlobalVariable
{
    public static float g_fAssetKeepTime = 30;
    public static bool isResourcePath = true;

    //设置项
    public static bool BShake = true; //震动开关
    public static string key_shake = "shake";//震动开关
    public static bool BBloom = true; //泛光开关
    public static string key_bloom = "bloom";//泛光开关
    public static int enCrype = 0x01010101;

    //ui部分
    //name
    public static string HudTextName = "eff_ui_HudText_effectpkg";
	public static float ANIM_CROSS_TIME = 0.1f;
	public static string UNIT_COMMON_BASE = "modelbase_modelpkg";
    
    public static string UNIT_POINT = "point_modelpkg";
    public static string UNIT_HEAD_TEXT = "Text";
     public static string UNIT_HEAD_BLOODBAR = "BloodBar";
    public static string UNIT_HEAD_TITLE = "Title";
    public static string UNIT_HEAD_NAME = "Name";
    public static string UNIT_HEAD_NAME_BG = "BG";
    public static string UNIT_HEAD_GUIDICON = "GuidIcon";
    public static string UNIT_HEAD_TAG = "Tag";

    public static int Agent_Priority_Boss_Move = 30;
    public static int Agent_Priority_Normal_Move = 40;
    public static int Agent_Priority_Normal_Idle = 50;
    public static int Agent_Priority_NotMove = 10;

    //动态挂接点变量
    public static string V_WEAPON_POINT = "tag01"; //武器挂点
    public static string V_UNIT_HEAD_POINT = "point_tou"; //跳字头顶挂点
    public static string V_UNIT_FOOT_POINT = "point_jiao"; //角色脚部
    	public static string V_UNIT_BODY_POINT = "point_xiong"; //角色胸部
    
    public static string UNIT_ATTACK_EFFECT_POINT = "w_effect"; //特效挂点
    

	public static float PCT_CHANGE_100 = 0.01f;  //百分数
	public static float PCT_CHANGE_1 = 0.0001f;  //万分数
	public static float TIME_CHANGE = 0.1f; //时间单位
		public static float METRE_CHANGE = 0.1f;  //米

    public static string Enemy_Find_Enemy_Effect_res = "st_010_tanhao_effectpkg";
    public static string Lader_Foot_effect = "st_008_duizhang_effectpkg";
    public static string firend_Foot_effect = "st_008_duiyou_effectpkg";
    public static string Battle_guid_effect = "st_011_daoxiang_effectpkg";

     //资源文件路径
	public static string Resource_AssetBundle_Info_Name = "Version/ResourceData.bytes";
	public static string Resource_AssetBundle_Depends_Name = "ResBundle/Depends.assetBundle";

    //nodirect event name
	public static int Event_LoadingUITip = 10001;
	public static int Event_LoadingProgressbar = 10002;
	public static int Event_HttpError = 10004;
	public static int Event_SocketError = 10005;
	public static int Event_ConnetOk = 10100;
	public static int Event_CloseWaitLoading = 10200;
	public static int Event_battle_seccess = 10500;
	public static int Event_battle_fail = 10501;

    public static int Event_Exp_Change = 11001; //经验改变
    public static int Event_LevelUp = 11002; //等级提升
    public static int Event_Gold_Change = 11003; //金币改变
}
