/*
 * Base for timed buffs: the constructor reads the buff's config by ID and scales its duration and
 * tick period by a global factor, and each Update call advances both timers and calls the virtual
 * tick and remove hooks that subclasses override.
 */
using UnityEngine;

public class BuffBase
{
    public int BuffID;
    public BuffConfig buffConfig;

    public EBuffType BuffType;            // buff类型
    public float BuffTime;                 // buff持续时间

    public float currentBuffTime = 0;

    public float BuffTickTime;            // buff生效时间
    public float currentBuffTickTime;      // buff生效时间

    public int Priority;                  //优先级

    public BuffBase(int id)
    {
        BuffID = id;
        buffConfig = Singleton<DataManager>.Instance.GetBuffData(id);
        BuffType = (EBuffType)buffConfig.Buff_type;
        BuffTime = buffConfig.Time * GlobalVariable.TIME_CHANGE;
        BuffTickTime = buffConfig.Tick_time * GlobalVariable.TIME_CHANGE;
        currentBuffTime = 0;

        // -1 marks a buff that never ticks; a period of zero would otherwise tick on every call.
        if (BuffTickTime <= 0)
        {
            BuffTickTime = -1;
        }

        // -1 marks a buff with no expiry, while a duration of zero expires on the first Update.
        if (BuffTime < 0)
        {
            BuffTime = -1;
        }
    }

    public void ReInit()
    {
        currentBuffTime = 0;
    }


    public virtual void Update(float time)
    {
        if (BuffTickTime != -1)
        {
            currentBuffTickTime += time;
            // At most one tick per call, keeping the remainder: with a period of 1, 0.9 plus 0.3
            // ticks once and leaves 0.2.
            if (currentBuffTickTime > BuffTickTime)
            {
                currentBuffTickTime -= BuffTickTime;
                TickBuffLogic();
            }
        }


        if (BuffTime != -1)
        {
            currentBuffTime += time;

            // The elapsed time keeps growing past the limit, so the remove hook fires again on
            // every later call until ReInit resets it.
            if (currentBuffTime >= BuffTime)
            {
                RemoveBuffLogic();
            }
        }
    }

    public virtual void TickBuffLogic()
    {

    }

    public virtual void addBuffLogic()
    {

    }

    public virtual void RemoveBuffLogic()
    {

    }

}
