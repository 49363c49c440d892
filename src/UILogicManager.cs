/*
 * Maps each EUILogicType member name to one UILogicBase instance, so a UI can be fetched by enum
 * value or by its name string. The table is filled once in the static constructor, which runs
 * before any static member is used. Both lookup overloads go through the same string-keyed
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILogicManager
{
    /// <summary>
    /// Keys are enum member names from ToString(), and the default comparer makes lookups
    /// case-sensitive.
    /// </summary>
    private static Dictionary<string, UILogicBase> m_uiLogic;

    /// <summary>
    /// Returns the same string used as the dictionary key, so GetUILogic(GetUIName(t)) finds the
    /// same entry as GetUILogic(t).
    /// </summary>
    public static string GetUIName(EUILogicType uitype)
    {
        return uitype.ToString();
    }
    /// <summary>
    /// Logs an error and returns null for a null or empty name, or for a name that was never
    /// registered.
    /// </summary>
    public static UILogicBase GetUILogic(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("UILogicManager GetUILogic name =null");
            return null;
        }
        if (m_uiLogic.ContainsKey(name))
        {
            return m_uiLogic[name];
        }
        Debug.LogError("UILogicManager GetUILogic notfind" + name);
        return null;
    }
    /// <summary>
    /// An enum value with no named member turns into a number string such as "99", which is not a
    /// key, so the result is null.
    /// </summary>
    public static UILogicBase GetUILogic(EUILogicType ltype)
    {
        return GetUILogic(ltype.ToString());
    }


    static UILogicManager()
    {
        // Dictionary.Add throws on a duplicate key, so each enum member can be registered only
        // once. The table is built in a local and stored only after every Add has succeeded.
        Dictionary<string, UILogicBase> temp = new Dictionary<string, UILogicBase>();
        temp.Add(EUILogicType.LoginUI.ToString(), LoginUI.Instance);
        temp.Add(EUILogicType.LoadingUI.ToString(), LoadingUI.Instance);
        temp.Add(EUILogicType.MainUI.ToString(), MainUI.Instance);
        temp.Add(EUILogicType.GMUI.ToString(), GMUI.Instance);
        temp.Add(EUILogicType.MessageBoxUI.ToString(), MessageBoxUI.Instance);
        temp.Add(EUILogicType.PopWordUI.ToString(), PopWordUI.Instance);
        temp.Add(EUILogicType.ChangeDayEffectUI.ToString(), ChangeDayEffectUI.Instance);
        temp.Add(EUILogicType.WaitLoadingUI.ToString(), WaitLoadingUI.Instance);
        temp.Add(EUILogicType.GameSetUI.ToString(), GameSetUI.Instance);
        temp.Add(EUILogicType.BattleUI.ToString(), BattleUI.Instance);
        temp.Add(EUILogicType.TeamUI.ToString(), TeamUI.Instance);
        temp.Add(EUILogicType.HeroListUI.ToString(), HeroListUI.Instance);
        temp.Add(EUILogicType.HeroInfoUI.ToString(), HeroInfoUI.Instance);
        temp.Add(EUILogicType.CardUI.ToString(), CardUI.Instance);
        temp.Add(EUILogicType.BossBoxOpenUI.ToString(), BossBoxOpenUI.Instance);
        temp.Add(EUILogicType.HeroTipUI.ToString(), HeroTipUI.Instance);
        temp.Add(EUILogicType.ShopUI.ToString(), ShopUI.Instance);
        temp.Add(EUILogicType.GetAdBuffUI.ToString(), GetAdBuffUI.Instance);
        temp.Add(EUILogicType.MonsterTipUI.ToString(), MonsterTipUI.Instance);
        temp.Add(EUILogicType.LoadGameUI.ToString(), LoadGameUI.Instance);       
        temp.Add(EUILogicType.ChengJiuUI.ToString(), ChengJiuUI.Instance);
        temp.Add(EUILogicType.CardAttUI.ToString(), CardAttUI.Instance);       
        temp.Add(EUILogicType.EmailUI.ToString(), EmailUI.Instance);
        temp.Add(EUILogicType.ShowCardUI.ToString(), ShowCardUI.Instance);
        temp.Add(EUILogicType.HeroUpUI.ToString(), HeroUpUI.Instance);
        temp.Add(EUILogicType.LanguageUI.ToString(), LanguageUI.Instance);
        temp.Add(EUILogicType.TeachUI.ToString(), TeachUI.Instance);
        temp.Add(EUILogicType.HeroTalentUI.ToString(), HeroTalentUI.Instance);
        temp.Add(EUILogicType.BossListUI.ToString(), BossListUI.Instance);
        temp.Add(EUILogicType.BattleBossUI.ToString(), BattleBossUI.Instance);
        temp.Add(EUILogicType.BattleBossResultUI.ToString(), BattleBossResultUI.Instance);
        m_uiLogic = temp;
    }
}
