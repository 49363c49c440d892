/*
 * Shared enums for asset loading, UI screens, ads, battle AI, skills, buffs, attributes, damage,
 * map state and config tables, plus DamageResult, a struct bundling one hit's damage type, amount,
 * skill colour and attacker. Every member named exactly Max equals the number of members declared
 * before it, so it can serve as a count.
 */
using System;
using UnityEngine;

#region CommonEnum
/// <summary>
/// Start is 0 through Error at 3, so Max is 4.
/// </summary>
public enum ELoadStatus
{
    Start,
    Finish,
    Delete,
    Error,
    Max,
}
/// <summary>
/// Declared internal, so unlike the rest of this file it is visible only within its own assembly;
/// UIMoveType_none is 0.
/// </summary>
internal enum EUIMoveType
{
	UIMoveType_none,
	UIMoveType_left,
	UIMoveType_right,
	UIMoveType_down,
}
/// <summary>
/// LoginUI is 0 and BattleBossResultUI 36, so Max is 37; inserting a screen before an existing one
/// renumbers everything after it, and any addition moves Max.
/// </summary>
public enum EUILogicType
{
    LoginUI = 0,
    LoadingUI,
    MainUI,
    MessageBoxUI,
    GMUI,
    PopWordUI,
    MapUI,
    HeroBodyRenderUI,
    ChoiceTaskUI,
    ChangeDayEffectUI,
    EventUI,
    BuildHouseUI,
    MenuUI,
    BattleUI,
    WaitLoadingUI,
    GameSetUI,
    TeamUI,
    HeroListUI,
    HeroInfoUI,
    CardUI,
    BossBoxOpenUI,
    HeroTipUI,
    ShopUI,
    GetAdBuffUI,
    MonsterTipUI,
    LoadGameUI,
    ChengJiuUI,
    CardAttUI,
    EmailUI,
    ShowCardUI,
    HeroUpUI,
    LanguageUI,
    TeachUI,
    HeroTalentUI,
    BossListUI,
    BattleBossUI,
    BattleBossResultUI,
    Max,
}

/// <summary>
/// Null is 0, so default(AdType) is Null; the actions run from ShowBanner at 1 to ShowSplashAd at
/// 9.
/// </summary>
public enum AdType
{
    Null = 0,
    ShowBanner,
    CloseBanner,
    ShowNativeBanner,
    CloseNativeBanner,
    ShowInterstitialAd,
    ShowReward,
    ShowFullScreenVideo,
    ShowNativeInterstitialAd,
    ShowSplashAd,
}
#endregion

#region BattleEnum
/// <summary>
/// Numbering starts at 1, so default(EAIState), which is 0, names no member; think is 1, playskill
/// 2 and die 3.
/// </summary>
public enum EAIState
{
    EAIState_think = 1,                   //思考
    EAIState_playskill,                   //释放技能
	EAIState_die,                         //死亡
}

public enum ESkillRangeTarget
{
    ESkillRangeTarget_Self = 0,
    ESkillRangeTarget_Target,
}

/// <summary>
/// BuffType_Null is 0 and the rest number themselves from BuffType_Attribute at 1 to
/// BuffType_break_defence at 34, so moving a line changes its value.
/// </summary>
public enum EBuffType
{
	BuffType_Null = 0,
	BuffType_Attribute,			            //属性
	BuffType_jumpCD,			            //跳过CD
	BuffType_DoubleDamage_FHP,	            //双倍伤害
	BuffType_KillEnemy_addBuff,	            //杀死敌人获得buff
	BuffType_huffHp_AddCrit,	            //血量越低暴击越高
    BuffType_AddDefenceByLevel,             //防御越高 伤害越高
    BuffType_enemyhp_dec,                   //敌人血量低 伤害高
    BuffType_KillEnemy_addHP,               //杀死敌人加血
    BuffType_big_zuzou,                     //阻滞
	BuffType_bianyang,			            //变羊
	BuffType_liuxue,			            //流血
	BuffType_wudi,				            //无敌
	BuffType_bingdong,			            //冰冻
	BuffType_zuzhou,			            //诅咒
	BuffType_xuanyun,			            //眩晕
	BuffType_ranshao,			            //燃烧
	BuffType_zhongdu,			            //中毒
	BuffType_zhimang,			            //致盲
    BuffType_hudun,                         //护盾
    BuffType_damageaddHP,                   //免BUFF类伤加血
    BuffType_miss_backdamage,               //闪避获得反伤
    BuffType_jiansu,                        //减速
	BuffType_attack_jiansu,		            //攻击减速
	BuffType_playskill_addhudun,	        //释放技能加护盾
    BuffType_die_addOtherHeroHP,            //其他英雄死亡给自己加血
	BuffType_hp_less_addDamage,	            //血量越低加伤害
	BuffType_attack_zhimang,	            //攻击致盲
	BuffType_fantan,                        //反弹伤害
	BuffType_mianyi,                        //免疫
	BuffType_zhongdu_up1,		            //中毒加伤害
	BuffType_crit_addbuff,		            //暴击加buff
	BuffType_bingdong_re_damage,	        //冰冻被攻击暴击
    BuffType_gongji_pct_addbuff,            //攻击百分比给自己加buff
	BuffType_break_defence,		            //降低护盾
}

/// <summary>
/// Unlike ETargetType, where ETarget_self is 0, this enum keeps 0 for ECTT_Null, so ECTT_Self is 1
/// and the two can't be swapped by number.
/// </summary>
public enum ECastTargetType
{
	ECTT_Null = 0,
	ECTT_Self,                  //自己
	ECTT_SingleEnemy,           //单体敌人
	ECTT_SingleFriend,          //单体朋友
	ECTT_AllFriend,             //全体朋友
	ECTT_AllEnemy,              //全体敌人
	ECTT_DieFriend,             //死掉的朋友
	ECTT_randomFriend,          //随机一个朋友
}


/// <summary>
/// EBRT_Null is -1, so a zero-initialised field reads as EBRT_Single, not EBRT_Null.
/// </summary>
public enum ESkillRangeType
{
    EBRT_Null = -1,
    EBRT_Single = 0,                          //单体
    EBRT_All,                                 //全体
}

public enum ESkillType
{
    ESkillType_Null,                          //非法技能
    ESkillType_Damage,                        //基础伤加技能
	ESkillType_Heal,						  //回血技能
	ESkillType_adbuff,						  //指定i加buff
	ESkillType_damageAndHeal,				  //造成伤害回血
	ESkillType_damageAndHealminhpfirend,	  //造成伤害给血量最少的朋友加血
	ESkillType_breakEnemySkill,				  //打断施法
	ESkillType_HealMaxHPPct,				  //回血百分比blood_num
	ESkillType_damage_hplimit_damage,		  //对小怪技能
	ESkillType_randomdamage,				  //技能随机伤害
    ESkillType_randomdamage_boss_big,         //技能随机伤害(boss的物品)
    ESkillType_huanxue,                       //回血加到攻击血量最低的朋友身上
    ESkillType_Damage_1_big,                  //技能一直对一个目标打伤害
    ESkillType_damage_bufftype_damage,        //技能对有buff的目标伤害高 
    ESkillType_fuhou,                         //给最少血量护盾（叠加）
    ESkillType_jindutiao,                     //制造一个进度条 如果到进度条满 敌方某个技能恢复回来 装备卡牌里
    ESkillType_refreshcd,                     //随机给自己加几个技能冷却时间技能（装备卡牌里）
    ESkillType_randomGold,                    //随机给 我和怪金币 怪的金币收益加倍 我无所谓
    ESkillType_killAddGold,                   //杀死怪物加钱
    ESkillType_randomdamage_limit_addbuff,    //随机伤害，最高象限多美状态不攻击
    ESkillType_taotai,						  //PVP的技能					   
	/// <summary>
	/// The numbering jumps to 100, so implicit entries after ESkillType_taotai (20) can fill 21 to
	/// 99 before colliding; ESkillType_AddAtt_ALL is then 101 and ESkillType_AddAtt_fashi 102.
	/// </summary>
	ESkillType_AddAtt_Self = 100,		      //提升自主角随从
	ESkillType_AddAtt_ALL,				      //提升所有角色属性
	ESkillType_AddAtt_fashi,	              //提升所有法系随从（带扣速）

}

public enum EAttID
{
    EAID_Null,
    EAID_MaxHP,
    EAID_Attack,                //攻击力
    EAID_Defence,               //防御力
    EAID_Miss,
    EAID_Hit,                   //命中
    EAID_Crit,
    EAID_CritDamage,
    EAID_CritRate,
    EAID_DamageAdd_num,
    EAID_DamageAdd_pct,
    EAID_DamageDec_num,
    EAID_DamageDec_pct, 
    EAID_SkillCDDec_pct,
    EAID_SkillADDec_pct,
    EAID_KillMonsterGold_pct,       //杀怪获得金币
    EAID_OpenBoxGold_pct,           //开宝箱获得金币
    EAID_ExpAdd_pct,                //经验加成
    /// <summary>
    /// The three six-entry colour blocks follow ESkill_Color_type's order of black, green, blue,
    /// purple, orange and red, taking 18-23 for damageadd, 24-29 for cdDec and 30-35 for ADDec.
    /// </summary>
    EAID_Skill_color_black_damageadd_pct,
    EAID_Skill_color_green_damageadd_pct,
    EAID_Skill_color_blue_damageadd_pct,
    EAID_Skill_color_purple_damageadd_pct,
    EAID_Skill_color_orange_damageadd_pct,
    EAID_Skill_color_red_damageadd_pct,
    EAID_Skill_color_black_cdDec_pct,
    EAID_Skill_color_green_cdDec_pct,
    EAID_Skill_color_blue_cdDec_pct,
    EAID_Skill_color_purple_cdDec_pct,
    EAID_Skill_color_orange_cdDec_pct,
    EAID_Skill_color_red_cdDec_pct,
    EAID_Skill_color_black_ADDec_pct,
    EAID_Skill_color_green_ADDec_pct,
    EAID_Skill_color_blue_ADDec_pct,
    EAID_Skill_color_purple_ADDec_pct,
    EAID_Skill_color_orange_ADDec_pct,
    EAID_Skill_color_red_ADDec_pct,
    EAID_HealADD_pct,
    EAID_Search_Tiem_dec_pct,
    EAID_openbox_Tiem_dec_pct,
    EAID_DieTime_dec_pct,
    EAID_bossAddDamagepct,             //增加对boss的伤害
    EAID_AddHp_pct,                    // 命中就加自己的血量百分比  
    EAID_AddAttack_pct,                // 命中就加自己的伤害百分比
    EAID_AddHp_num,                    // 战斗开始的时候加生命
    EAID_AttSpeed,
	/// <summary>
	/// The implicit values end at EAID_AttSpeed = 44. Only 45 to 49 remain, and an implicit value
	/// would reach 50 and collide with EAID_max.
	/// </summary>
	EAID_max = 50,
}

public enum EBuffCheckType 
{
	EBCT_Null,
	EBCT_Attack,	            //攻击
	EBCT_Defense,				//防御
}

public enum ETargetType
{
    ETarget_self = 0,            //自己
	ETarget_friend_one,          //单体朋友
    ETarget_friend_all,         //全体朋友
	ETarget_enemy_one,           //单体敌人
	ETarget_enemy_all,           //全体敌人
}

/// <summary>
/// EBTT_Null is 0, so EBTT_Self is 1 and EBTT_Enemy 2.
/// </summary>
public enum EBufferTargetType
{
	EBTT_Null = 0,
    EBTT_Self,                  //自己
	EBTT_Enemy,                 //敌人
}

/// <summary>
/// ECast_Normal is 0 and so the default value.
/// </summary>
public enum ECastType 
{
	ECast_Normal,		        //一般性技能
	ECast_Active,		        //主动性技能
	ECast_Passive,		        //被动性技能
}

public enum EUnitType
{
    Hero = 0,
    Monster,
    Max
}

/// <summary>
/// None is 0, so a zeroed field is None; Disapper is 6 and Max 9.
/// </summary>
public enum ELifeState
{
    None,
    Idle,
    Move,
    Attack,
    Attacked,
    Die,
    Disapper,
    Born,
    Abnormal,
    Max
}

//伤害结果
public struct DamageResult
{
    /// <summary>
    /// In default(DamageResult) every field is zeroed: Type is Normal, Damage 0, skillCtype
    /// ESkill_Color_black, and AttackUnit holds its type's default.
    /// </summary>
    public EDamageType Type;
    public int Damage;
    public ESkill_Color_type skillCtype;
    public BUnitbase AttackUnit;                            //谁打的我
}

/// <summary>
/// Normal is 0, the value a new DamageResult starts with.
/// </summary>
public enum EDamageType
{
    Normal,                 //一般性伤害
    Miss,                   //miss伤害
    Crit,                   //暴击伤害
    Mianyi,                 //免疫
    Buff,
}

/// <summary>
/// ESkill_Color_black is 0 and Eskill_Color_red 5, making Max 6.
/// </summary>
public enum ESkill_Color_type       //技能分类
{
	ESkill_Color_black,			//黑色
	ESkill_Color_green,			//绿色
	Eskill_Color_blue,          //蓝色
	Eskill_Color_purple,        //紫色
	Eskill_Color_orange,        //橙色
	Eskill_Color_red,		    //红色
	Max
}

public enum EBloodBarType
{
    Enemy,
    EnemyBoss,
    Friend,
    ControlHero
}

public enum EHeroHeadTextLevel
{
    HP,
    Miss,
    Gold,
}

#endregion

public enum EUseAssetType
{
	File,
	Memory,
	WWW,
	Max,
}

/// <summary>
/// EQuality_Green through EQuality_Red take 1 to 5, the same numbers as the matching
/// ESkill_Color_type colours; EQuality_None holds the 0 that black has there.
/// </summary>
public enum EQualityType
{
    EQuality_None = 0,
	EQuality_Green,         //绿色
    EQuality_Blue,          //蓝色
    EQuality_Purple,        //紫色
    EQuality_Orange,        //橙色
    EQuality_Red,           //红色
	EQuality_Max,
}

/// <summary>
/// MapState_null is 0, so a fresh field reads as MapState_null.
/// </summary>
public enum EMapState
{
    MapState_null = 0,
    MapState_search,
    MapState_battle,
    MapState_boxOpen,
    MapState_checkHero,
    MapState_MapBox,
}

public enum ELoigc_Event
{
    Camera_HitClick,
    Camera_HitTarget,
    Camera_HitTrigger,
    Camera_HitMove,
    Camera_Double,
}

#region TEXT
/// <summary>
/// ItemConfig is 0 and MonsterConfig 7, so Max is 8.
/// </summary>
public enum ETXT_NAME
{
    ItemConfig = 0,
    HeroConfig,
    SkillConfig,
    BuffConfig,
    LanguageConfig,
    SceneConfig,
    ChengjiuConfig,
	MonsterConfig,
    Max,
}
#endregion
