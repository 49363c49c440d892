using Xunit;

public class BattleFuncionTests
{
    // A monster-type unit (its Attack does not read the save's double-attack boost), with a buff
    // manager as Enemy gives it.
    private static BUnitbase Unit(int attack, int defence)
    {
        BUnitbase unit = new BUnitbase();
        unit.unitType = EUnitType.Monster;
        unit.buffManager = new BuffManager(unit);
        unit.SetBaseAtt(EAttID.EAID_Attack, attack);
        unit.SetBaseAtt(EAttID.EAID_Defence, defence);
        return unit;
    }

    // A real skill of monster 1 (the first stage's slime), with a config of the test's own so
    // that Hit_must is known.
    private static BSkill Skill(BUnitbase player)
    {
        int id = Singleton<DataManager>.Instance.GetMonsterConfig(1).Skill_list.Find(x => x != 0);
        BSkill skill = new BSkill(id, player, null);
        skill.skillConfig = new SkillConfig();
        return skill;
    }

    [Fact]
    public void CalculateDamageMissesHitsAndCrits()
    {
        BattleFuncion.SetRandomSeed(123);
        BUnitbase atk = Unit(100, 0);
        BUnitbase def = Unit(50, 20);
        BSkill skill = Skill(atk);

        // Miss: the target dodges 200%, far above the attacker's 100 + Hit 0.
        def.SetBaseAtt(EAttID.EAID_Miss, 200);
        DamageResult miss = BattleFuncion.CalculateDamage(atk, def, skill, 150);
        Assert.Equal(EDamageType.Miss, miss.Type);
        Assert.Equal(0, miss.Damage);
        Assert.Same(atk, miss.AttackUnit);
        Assert.Equal(skill.colorType, miss.skillCtype);

        // Hit_must ignores the dodge: a plain hit of 100 * 150% - 20.
        skill.skillConfig.Hit_must = 1;
        DamageResult hit = BattleFuncion.CalculateDamage(atk, def, skill, 150);
        Assert.Equal(EDamageType.Normal, hit.Type);
        Assert.Equal(130, hit.Damage);
        Assert.Same(atk, hit.AttackUnit);
        Assert.Equal(skill.colorType, hit.skillCtype);

        // Crit: a certain crit rate doubles the hit.
        skill.skillConfig.Hit_must = 0;
        def.SetBaseAtt(EAttID.EAID_Miss, 0);
        atk.SetBaseAtt(EAttID.EAID_CritRate, 100);
        DamageResult crit = BattleFuncion.CalculateDamage(atk, def, skill, 150);
        Assert.Equal(EDamageType.Crit, crit.Type);
        Assert.Equal(260, crit.Damage);
    }
}
