/*
 * Static helpers that turn numbers into short display text and scale skill config values.
 */
using UnityEngine;

public class Function
{
    public Function()
    {

    }

    /// <summary>
    /// There are four ranges. Up to 999 is printed as is, negatives included. 1000–9999 gets a
    /// comma after the first digit, so 1234 gives "1,234". Up to 9999999 is divided by 100 with a
    /// point before the last digit, so 12345 → 123 → "12.3K". Larger values are divided by 100000,
    /// so 12345678 → "12.3M".
    /// </summary>
    public static string GetNumShowStr(int num)
    {
        if (num <= 999)
        {
            return num.ToString();
        }
        else if (num >= 1000 && num <= 9999)
        {
            string tnum = num.ToString();
            tnum = tnum.Insert(1, ",");
            return tnum;
        }
        else if (num >= 10000 && num <= 9999999)
        {
            num = num / 100;
            string tnum = num.ToString();
            tnum = tnum.Insert(tnum.Length - 1, ".");
            tnum = tnum + "K";
            return tnum;
        }
        else
        {
            num = num / 100000;
            string tnum = num.ToString();
            tnum = tnum.Insert(tnum.Length - 1, ".");
            tnum = tnum + "M";
            return tnum;
        }
    }

    /// <summary>
    /// Scales the config Cd by 0.1, so a Cd of 15 gives 1.5.
    /// </summary>
    public static float GetSkillCD(SkillConfig skillConfig, int level)
    {
        return skillConfig.Cd * 0.1f ;
    }

    /// <summary>
    /// Same 0.1 scaling applied to Ad, so an Ad of 25 gives 2.5.
    /// </summary>
    public static float GetSkillAD(SkillConfig skillConfig, int level)
    {
        return skillConfig.Ad * 0.1f;
    }
}
