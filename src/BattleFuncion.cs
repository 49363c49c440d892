using System;

/// <summary>
/// Battle random numbers and the damage formula. The random stream has its own seed, so a battle
/// seeded with the same value draws the same numbers.
/// </summary>
public class BattleFuncion
{
    static System.Random random = new System.Random();

    public static void SetRandomSeed(int seed)
    {
        random = new System.Random(seed);
    }

    /// <summary>
    /// Both ends are included: GetRandom(0, Count - 1) is an index. Reversed bounds are swapped.
    /// </summary>
    public static int GetRandom(int min, int max)
    {
        if (max < min)
        {
            int t = min;
            min = max;
            max = t;
        }
        return random.Next(min, max + 1);
    }

    /// <summary>
    /// 0 to 99.
    /// </summary>
    public static int GetRandomPCT()
    {
        return random.Next(100);
    }

    /// <summary>
    /// Hit chance is 100 + attacker Hit - defender Miss (percent): a hero (Hit 150) hits every
    /// monster, and a monster (Hit 0) misses a hero as often as the hero's Miss. Hit_must skips
    /// the roll. Crit chance is Crit + CritRate percent.
    /// Damage = (Attack * pct% * (1 + colour bonus) * (1 + DamageAdd_pct%) * (1 - target
    /// DamageDec_pct%) * (1 + bossAddDamagepct% against a boss) - target Defense + DamageAdd_num
    /// - target DamageDec_num), then times (200 + CritDamage)% on a crit, at least 1.
    /// For example Attack 100, pct 150, no bonus, Defense 20: 130, or 260 on a crit.
    /// </summary>
    public static DamageResult CalculateDamage(BUnitbase atk, BUnitbase def, BSkill skill, int pct)
    {
        DamageResult dr = new DamageResult();
        dr.AttackUnit = atk;
        dr.skillCtype = skill.colorType;

        //命中
        int hit = 100 + atk.GetAtt(EAttID.EAID_Hit) - def.GetAtt(EAttID.EAID_Miss);
        if (skill.skillConfig.Hit_must == 0 && GetRandomPCT() >= hit)
        {
            dr.Type = EDamageType.Miss;
            dr.Damage = 0;
            return dr;
        }

        float damage = atk.Attack * pct * 0.01f;
        //技能颜色加成
        damage = damage * (1 + skill.GetColorDamageADD());
        damage = damage * (1 + atk.GetAtt(EAttID.EAID_DamageAdd_pct) * 0.01f);
        damage = damage * (1 - def.GetAtt(EAttID.EAID_DamageDec_pct) * 0.01f);
        //对boss伤害加成
        if (def.bBoss)
        {
            damage = damage * (1 + atk.GetAtt(EAttID.EAID_bossAddDamagepct) * 0.01f);
        }
        damage = damage - def.Defense + atk.GetAtt(EAttID.EAID_DamageAdd_num) - def.GetAtt(EAttID.EAID_DamageDec_num);

        //暴击
        int crit = atk.GetAtt(EAttID.EAID_Crit) + atk.GetAtt(EAttID.EAID_CritRate);
        if (GetRandomPCT() < crit)
        {
            dr.Type = EDamageType.Crit;
            damage = damage * (200 + atk.GetAtt(EAttID.EAID_CritDamage)) * 0.01f;
        }
        else
        {
            dr.Type = EDamageType.Normal;
        }

        dr.Damage = Math.Max(1, (int)damage);
        return dr;
    }
}
