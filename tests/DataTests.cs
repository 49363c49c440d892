/*
 * Checks DataManager's tables and Language lookups. Known ids give rows whose ids point at other
 * rows, unknown ids give null, and a key with no text comes back as itself.
 */
using Xunit;

public class DataTests
{
    [Fact]
    public void DataManagerGivesRowsAndNullForUnknownIds()
    {
        DataManager dm = DataManager.Instance;
        // The tables are loaded twice, and the counts checked after are the single-load values,
        // for example 17 heroes.
        dm.LoadAllTable();
        dm.LoadAllTable();

        HeroConfig hero = dm.GetHeroData(1);
        Assert.NotNull(hero);
        Assert.Equal(1, hero.Id);
        Assert.Equal(3, hero.Att_value.Count);
        Assert.NotNull(dm.GetSkillConfig(hero.Skill_list[0]));
        Assert.NotNull(dm.GetSkillConfig(hero.Team_skill));
        Assert.Equal(17, dm.GetHeroList().Count);
        Assert.NotNull(dm.GetSkillConfig(10021));
        // Scene 104's Bossid names an existing monster row.
        Assert.NotNull(dm.GetMonsterConfig(dm.GetSceneConfig(104).Bossid));
        Assert.NotEmpty(dm.GetItemTable().Data);
        Assert.Equal(4, dm.GetChengjiuConfig(1).Neednum.Count);
        // The table names are listed in the order of DataManager.TXT_NAME_ARRAY.
        Assert.Equal(new[] { "ItemConfig", "HeroConfig", "SkillConfig", "BuffConfig", "LanguageConfig", "SceneConfig", "ChengjiuConfig", "MonsterConfig" }, DataManager.TXT_NAME_ARRAY);

        Assert.Null(dm.GetHeroData(999));
        Assert.Null(dm.GetSkillConfig(0));
        Assert.Null(dm.GetItemConfig(-1));
        Assert.Null(dm.GetMonsterConfig(999));
        Assert.Null(dm.GetSceneConfig(999));
        Assert.Null(dm.GetBuffData(999));
        Assert.Null(dm.GetChengjiuConfig(999));
    }

    [Fact]
    public void LanguageGivesTheTextOfAKey()
    {
        // Language keys are strings equal to their field names, and Type 1 selects the language
        // named 简体中文.
        Language.Type = 1;
        Assert.Equal("queren", Language.queren);
        Assert.Equal("确认", Language.GetLanguage(Language.queren));
        Assert.Equal("简体中文", Language.GetLanguageName());
        HeroConfig hero = DataManager.Instance.GetHeroData(1);
        // A hero's Name looked up as a key gives back the same text.
        Assert.Equal(hero.Name, Language.GetLanguage(hero.Name));
        Assert.Equal("nokey", Language.GetLanguage("nokey"));
    }
}
