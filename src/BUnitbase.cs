/*
 * Handles the shared battle behaviour of heroes and monsters. Attributes are kept as base and
 * added arrays, HP changes through damage and healing, and a three-state AI (think, playskill,
 * die) runs once per frame from Update, along with the matching UI widgets, tweens and floating
 * head text. DecHp runs the buff modifiers of both attacker and target, subtracts HP, and reports
 * death through ChangeDie and the virtual OnDie. In the think state UpdateThink starts a skill
 * from skillManager and stays in playskill until PlaySkillBack or BreakCurrentSkill clears
 * currentskill; heroes in the die state count down and then revive. buffManager, skillManager,
 * HpBar, modelObj and the map or boss-battle objects are used without null checks, so they must be
 * assigned before Update or DecHp is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BUnitbase
{
    /// <summary>
    /// Values per attribute, indexed by casting EAttID to int. SetBaseAtt fills baseAtt, and every
    /// getter sums baseAtt with addAtt.
    /// </summary>
    protected int[] baseAtt = new int[(int)EAttID.EAID_max];
    /// <summary>
    /// Running deltas from ChangeAtt; calling it again with the negated amount undoes a change.
    /// </summary>
    protected int[] addAtt = new int[(int)EAttID.EAID_max];
    public MapItemLogic mapItemLogic;
    public BSkillManager skillManager;
    public BuffManager buffManager;
    /// <summary>
    /// Offset between the stored field and the exposed HP. HP adds it on read and subtracts it on
    /// write, so with -10 the field holds 10 more than HP, and every read after a write returns the
    /// exact value.
    /// </summary>
    private int random = -1 * 10;
    private int hp;
    public bool bBossBattle;
    /// <summary>
    /// Damage this unit has dealt in boss battles. The target's DecHp credits the full loss,
    /// including any amount beyond the target's remaining HP.
    /// </summary>
    public int OutPut = 0;
    public UISlider HpBar;
    public bool bBoss;
    public UILabel bossHpLabel;
    public EAIState AIState = EAIState.EAIState_think;

    /// <summary>
    /// Length of the revive countdown. It is recomputed each time a hero enters the die state and
    /// is used as the denominator for the HP bar while dead.
    /// </summary>
    private float die_max_time = 10f;
    public float dieTime;
    protected BSkill currentskill = null;

    public UIGrid buffGrid;
    public GameObject buffitem;
    public EUnitType unitType;
    public int Exp = 0;
    public int Gold = 0;
    protected GameObject modelObj = null;
    public GameObject BossBattleEnemyObj;
    /// <summary>
    /// Read by the Defense level bonus, which is capped at 15, and used as the HP regained per
    /// regeneration tick in Update.
    /// </summary>
    public int Level = 2;

    /// <summary>
    /// Accumulates frame time for the half-second boss regeneration in Update.
    /// </summary>
    private float addhptime;

    public BUnitbase Enemy = null;
    public Transform basetrans = null;
    public HUDText m_HudTextComponent;

    /// <summary>
    /// This is a float division, so a MaxHp of zero yields infinity or NaN rather than an
    /// exception.
    /// </summary>
    public float GetHPSliderValue()
    {
        return HP * 1.0f / MaxHp;
    }


    /// <summary>
    /// Every HP read and write goes through the random offset; nothing else touches hp directly.
    /// </summary>
    public int HP
    {
        get
        {
            return hp + random;
        }
        set
        {
            hp = value - random;
        }
    }
    /// <summary>
    /// Applies one hit in fixed stages: attacker and target buff modifiers, immunity checks, side
    /// effects (reflect, miss backlash, crit buff), head text, HP loss with death handling, and
    /// then a hit flash and bar refresh. Passing breturn as false marks a secondary hit and skips
    /// every stage that requires it.
    /// </summary>
    public void DecHp(DamageResult damage, bool breturn = true, bool bshow = true)
    {
        //角色死亡不伤害
        if (BDie())
        {
            return;
        }
        // Attacker-side modifiers apply only to real, primary hits that have a source; Buff-type
        // damage and secondary hits skip them.
        if (damage.Type != EDamageType.Miss && null != damage.AttackUnit && damage.Type != EDamageType.Buff && breturn)
        {
            //满血收到双倍伤害
            if ((HP == MaxHp) && (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_DoubleDamage_FHP)))
            {
                // Doubling comes before the additive bonus and the curse below. For example, 100
                // at full HP becomes 200, adding 30 for an attacker at 300 HP gives 230, and a
                // curse then makes 299.
                damage.Damage = damage.Damage * 2;
            }
            //护盾：免疫一次伤害后移除BUFF
            if (buffManager.BHaveBuffType(EBuffType.BuffType_hudun))
            {
                // The shield absorbs the whole hit: the hit is shown as immune, the buff is
                // consumed, no HP is lost and no later stage runs.
                damage.Type = EDamageType.Mianyi;
                AddHeadText(damage);
                buffManager.RemoveBuff(EBuffType.BuffType_hudun);
                return;
            }

            //伤害附加攻击方生命值10%
            if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_damageaddHP))
            {
                // Uses the attacker's current HP, not its maximum, truncated; an attacker at 455
                // HP adds 45.
                damage.Damage = damage.Damage + (int)(damage.AttackUnit.HP * 0.1f);
            }
            //受到攻击方攻击时附加BUFF
            if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_attack_zhimang))
            {
                List<Buff> buf = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_attack_zhimang);
                if (buf.Count > 0)
                {
                    // Value1 of the attacker's first buff of this type is the id of the buff
                    // placed on this target, with the attacker recorded as its source.
                    buffManager.AddBuff(buf[0].buffConfig.Value1, damage.AttackUnit);
                }

            }

            //伤害减少目标移速
            if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_attack_jiansu))
            {
                List<Buff> buf = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_attack_jiansu);
                if (buf.Count > 0)
                {
                    buffManager.AddBuff(buf[0].buffConfig.Value1, damage.AttackUnit);
                }

            }

            //英雄攻击25%概率给敌方附加BUFF
            if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_gongji_pct_addbuff))
            {
                List<Buff> buf = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_gongji_pct_addbuff);
                if (buf.Count > 0)
                {
                    // Rolls once per hit, and the buff is applied only when the roll is below 25.
                    if (BattleFuncion.GetRandomPCT() < 25)
                    {
                        buffManager.AddBuff(buf[0].buffConfig.Value1, damage.AttackUnit);
                    }
                }
            }
        }
        //收到非miss
        if (damage.Type != EDamageType.Miss && damage.Type != EDamageType.Buff && breturn)
        {
            //无敌状态，伤害显示免疫
            if (buffManager.BHaveBuffType(EBuffType.BuffType_wudi))
            {
                // Invincibility blocks the hit the same way the shield does, but the buff is not
                // consumed.
                damage.Type = EDamageType.Mianyi;
                AddHeadText(damage);
                return;
            }
            //诅咒状态受到伤害增加30%
            if (buffManager.BHaveBuffType(EBuffType.BuffType_zuzhou))
            {

                // A truncated 30 percent increase, so 15 becomes 19.
                damage.Damage = (int)(damage.Damage * 1.3f);


            }
            //收到伤害时，反弹伤害
            if (buffManager.BHaveBuffType(EBuffType.BuffType_fantan) && null != damage.AttackUnit)
            {
                // Reflects 30 percent of the damage after the curse, truncated, so 299 gives 89;
                // the target still takes the full amount.
                int reflected = (int)(damage.Damage * 0.3f);
                DamageResult dr;
                dr = new DamageResult();
                dr.Type = EDamageType.Normal;
                dr.Damage = reflected;
                // Passing breturn as false makes the reflected hit skip both modifier blocks, so
                // it cannot be reflected back and cannot trigger attacker buffs.
                damage.AttackUnit.DecHp(dr, false);
            }
        }

        //target miss, attacker takes damage
        if (damage.Type == EDamageType.Miss)
        {
            if (null != damage.AttackUnit && damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_miss_backdamage))
            {
                DamageResult dr;
                dr = new DamageResult();
                dr.Type = EDamageType.Normal;
                dr.Damage = damage.AttackUnit.Attack;
                damage.AttackUnit.DecHp(dr, false);
            }
        }

        //attack crit, attacker addbuff
        {
            // On a crit, an attacker with crit_addbuff gives itself the buff whose id is Value1.
            if (damage.Type == EDamageType.Crit && null != damage.AttackUnit)
            {
                if (damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_crit_addbuff))
                {
                    List<Buff> buf = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_crit_addbuff);
                    if (buf.Count > 0)
                    {
                        damage.AttackUnit.buffManager.AddBuff(buf[0].buffConfig.Value1, damage.AttackUnit);
                    }

                }
            }
        }

        // Reached by every hit that got past the immunity checks, misses included, so each one
        // gets floating text.
        AddHeadText(damage);
        if (damage.Type != EDamageType.Miss)
        {
            // Abs makes a negative Damage still subtract HP instead of healing.
            int loss = System.Math.Abs(damage.Damage);
            HP = HP - loss;
            if (bBossBattle && damage.AttackUnit != null)
            {
                damage.AttackUnit.OutPut += loss;
            }
            if (HP <= 0)
            {
                // HP is clamped to 0 before ChangeDie, so death handling always sees exactly 0.
                HP = 0;
                ChangeDie();
                //击中目标死亡
                if (null != damage.AttackUnit && damage.AttackUnit.buffManager.BHaveBuffType(EBuffType.BuffType_KillEnemy_addBuff))
                {
                    List<Buff> buf = damage.AttackUnit.buffManager.GetBuffbyType(EBuffType.BuffType_KillEnemy_addBuff);
                    if (buf.Count > 0)
                    {
                        damage.AttackUnit.buffManager.AddBuff(buf[0].buffConfig.Value1, damage.AttackUnit);
                    }

                }
            }
        }

        // The hit flash also runs on misses and on the killing hit. Monsters flash a texture found
        // by child path, and that path differs between boss and normal enemies and between the map
        // and the boss-battle object; heroes flash their model.
        if (unitType == EUnitType.Monster)
        {
            if (bBoss == false)
            {
                if (bBossBattle == false)
                {
                    TweenColor c = mapItemLogic.mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<TweenColor>();
                    c.ResetToBeginning();
                    c.PlayForward();
                }
                else
                {
                    TweenColor c = BossBattleEnemyObj.transform.Find("Texture").gameObject.GetComponent<TweenColor>();
                    c.ResetToBeginning();
                    c.PlayForward();
                }

            }
            else
            {
                if (bBossBattle)
                {
                    TweenColor c = BossBattleEnemyObj.transform.Find("texture").gameObject.GetComponent<TweenColor>();
                    c.ResetToBeginning();
                    c.PlayForward();
                }
                else
                {
                    TweenColor c = mapItemLogic.mapTrans.Find("map/enemy/texture").gameObject.GetComponent<TweenColor>();
                    c.ResetToBeginning();
                    c.PlayForward();
                }
            }
        }
        else
        {
            TweenColor c = modelObj.GetComponent<TweenColor>();
            c.ResetToBeginning();
            c.PlayForward();
        }
        UpdateHpBar();
    }
    /// <summary>
    /// Sets the bar to the HP fraction. For bosses with a label, it also shows current and max HP
    /// formatted by Function.GetNumShowStr.
    /// </summary>
    public void UpdateHpBar()
    {
        HpBar.value = (HP * 1.0f) / MaxHp;
        if (bBoss && null != bossHpLabel)
        {
            bossHpLabel.text = Function.GetNumShowStr(HP) + "/" + Function.GetNumShowStr(MaxHp);
        }
    }
    /// <summary>
    /// Only heroes switch to the die state here, and every unit then calls OnDie. Other units reach
    /// the die state later through the HP check in UpdateThink.
    /// </summary>
    private void ChangeDie()
    {
        if (unitType == EUnitType.Hero)
        {
            ChangeAI(EAIState.EAIState_die);
        }
        OnDie();

    }
    protected virtual void OnDie()
    {

    }
    /// <summary>
    /// Dead units cannot be healed, which is why revival sets HP directly. The amount is made
    /// positive, raised by EAID_HealADD_pct and truncated (200 with 25 becomes 250), then HP is
    /// capped at MaxHp. The head text shows the raised amount even when the cap cut it short.
    /// </summary>
    public void IncHp(int value, BUnitbase addunit)
    {

        if (BDie())
        {
            return;
        }
        value = System.Math.Abs(value);
        if (GetAtt(EAttID.EAID_HealADD_pct) > 0)
        {
            value = (int)(value * (1 + GetAtt(EAttID.EAID_HealADD_pct) * 0.01f));
        }

        HP = HP + value;
        if (HP > MaxHp)
        {
            HP = MaxHp;
        }
        AddHeadTextInfo(EHeroHeadTextLevel.HP, value);
        UpdateHpBar();
    }
    /// <summary>
    /// Death is decided purely by HP being at or below zero; there is no separate flag.
    /// </summary>
    public bool BDie()
    {
        if (HP <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The state is stored before the switch, so entering die takes effect even when modelObj is
    /// null and the rest of the setup is skipped.
    /// </summary>
    public void ChangeAI(EAIState state)
    {
        AIState = state;
        switch (AIState)
        {
            case EAIState.EAIState_think:
                {

                }
                break;
            case EAIState.EAIState_playskill:
                {

                }
                break;
            case EAIState.EAIState_die:
                {
                    if (null == modelObj)
                    {
                        return;
                    }

                    // Lays the model down with a move and a 90-degree turn on z; UpdateAI reverses
                    // both on revive.
                    TweenPosition p = modelObj.GetComponent<TweenPosition>();
                    p.from = new Vector3(60, -87, 0);
                    p.to = new Vector3(60, -35, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                    TweenRotation r = modelObj.GetComponent<TweenRotation>();
                    r.from = Vector3.zero;
                    r.to = new Vector3(0, 0, 90);
                    r.ResetToBeginning();
                    r.PlayForward();
                    // While the unit is dead, the bar is white and counts down from full as the
                    // revive timer.
                    HpBar.foregroundWidget.gameObject.GetComponent<UISprite>().color = Color.white;
                    HpBar.value = 1;
                    // Revive time shrinks by EAID_DieTime_dec_pct percent, so a Hero_die_time of
                    // 10 with 20 gives 8.
                    die_max_time = BattleConfig.Hero_die_time * (1 - GetAtt(EAttID.EAID_DieTime_dec_pct) * 0.01f);
                    dieTime = die_max_time;
                    // Heals each other living hero by exactly its missing HP, so each ends at
                    // MaxHp; IncHp's heal bonus cannot push past the cap.
                    if (buffManager.BHaveBuffType(EBuffType.BuffType_die_addOtherHeroHP))
                    {
                        for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                        {
                            if (Singleton<Battlelogic>.Instance.HeroList[i].BDie() == false)
                            {
                                if(Singleton<Battlelogic>.Instance.HeroList[i]!=this)
                                {
                                    Singleton<Battlelogic>.Instance.HeroList[i].IncHp(Singleton<Battlelogic>.Instance.HeroList[i].MaxHp - Singleton<Battlelogic>.Instance.HeroList[i].HP, this);
                                }

                            }
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Runs one frame according to the AI state. Skills and buffs tick only in think and playskill,
    /// while the die state runs the countdown instead.
    /// </summary>
    void UpdateAI()
    {
        switch (AIState)
        {
            case EAIState.EAIState_think:
                {
                    skillManager.Update();
                    UpdateThink();
                    buffManager.Update();
                }
                break;
            case EAIState.EAIState_playskill:
                {
                    skillManager.Update();
                    buffManager.Update();
                    // BreakCurrentSkill clears currentskill without changing state, so this check
                    // is what returns an interrupted unit to think.
                    if (null == currentskill)
                    {
                        ChangeAI(EAIState.EAIState_think);
                    }
                }
                break;
            case EAIState.EAIState_die:
                {
                    //死亡倒计时
                    if (dieTime > 0)
                    {
                        // Counts down with the battle's own delta time rather than Time.deltaTime,
                        // and shows the remaining fraction on the bar.
                        dieTime -= Singleton<Battlelogic>.Instance.GetDTime();
                        HpBar.value = dieTime / die_max_time;
                    }
                    else
                    {
                        TweenPosition p = modelObj.GetComponent<TweenPosition>();
                        p.from = modelObj.transform.localPosition;
                        p.to = new Vector3(0, -87, 0);
                        p.ResetToBeginning();
                        p.PlayForward();
                        TweenRotation r = modelObj.GetComponent<TweenRotation>();
                        r.from = new Vector3(0, 0, 90);
                        r.to = Vector3.zero;
                        r.ResetToBeginning();
                        r.PlayForward();
                        HpBar.foregroundWidget.gameObject.GetComponent<UISprite>().color = Color.green;
                        HpBar.value = 1;
                        // HP is set directly because IncHp refuses dead units; the bar turns green
                        // again.
                        HP = MaxHp;
                        ChangeAI(EAIState.EAIState_think);
                    }
                    // Runs on every frame in the die state, including the revive frame.
                    buffManager.RemoveCDBuff();
                }
                break;
        }
    }
    /// <summary>
    /// Catches deaths that ChangeDie did not move to the die state and stops acting under stun,
    /// freeze or sheep buffs. Otherwise it plays the skill returned by GetCanUseSkill and stays in
    /// playskill until that skill ends.
    /// </summary>
    void UpdateThink()
    {
        if (HP <= 0)
        {
            ChangeAI(EAIState.EAIState_die);
            return;
        }
        if (buffManager.BHaveBuffType(EBuffType.BuffType_xuanyun) || buffManager.BHaveBuffType(EBuffType.BuffType_bingdong) || buffManager.BHaveBuffType(EBuffType.BuffType_bianyang))// 眩晕状态
        {
            return;
        }
        currentskill = skillManager.GetCanUseSkill();
        if (null != currentskill)
        {
            currentskill.Play();
            ChangeAI(EAIState.EAIState_playskill);
        }
    }
    /// <summary>
    /// Ends the current skill, returns to think, and then plays the attack motion.
    /// </summary>
    public void PlaySkillBack(int skillid)
    {
        currentskill = null;
        ChangeAI(EAIState.EAIState_think);
        PlaySkillShow();
    }
    /// <summary>
    /// Chooses a lunge tween by battle mode, unit type and boss flags, using local coordinates. In
    /// a boss fight on the map, the hero's HP bar moves together with the hero.
    /// </summary>
    void PlaySkillShow()
    {
        if (bBossBattle)
        {
            if (unitType == EUnitType.Hero)
            {
                TweenPosition p = modelObj.transform.parent.gameObject.GetComponent<TweenPosition>();
                p.from = new Vector3(-80, 26, 0);
                p.to = new Vector3(-80, 120, 0);
                p.ResetToBeginning();
                p.PlayForward();
            }
            else
            {
                if (bBoss)
                {
                    TweenPosition p = BossBattleEnemyObj.GetComponent<TweenPosition>();
                    p.from = new Vector3(-7, 105, 0);
                    p.to = new Vector3(-7, 10, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }
                else
                {
                    TweenPosition p = BossBattleEnemyObj.GetComponent<TweenPosition>();
                    p.from = new Vector3(BossBattleEnemyObj.transform.localPosition.x, 40, 0);
                    p.to = new Vector3(BossBattleEnemyObj.transform.localPosition.x, -40, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }

            }
        }
        else
        {
            if (unitType == EUnitType.Hero)
            {
                if (mapItemLogic.Bboss == false)
                {
                    TweenPosition p = modelObj.transform.parent.gameObject.GetComponent<TweenPosition>();
                    p.from = new Vector3(-80, 26, 0);
                    p.to = new Vector3(-20, 26, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }
                else
                {
                    TweenPosition p = modelObj.transform.parent.gameObject.GetComponent<TweenPosition>();
                    p.from = new Vector3(-80, 26, 0);
                    p.to = new Vector3(-80, 76, 0);
                    p.ResetToBeginning();
                    p.PlayForward();

                    p = HpBar.gameObject.GetComponent<TweenPosition>();
                    p.from = new Vector3(-131, 90, 0);
                    p.to = new Vector3(-131, 140, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }
            }
            else
            {
                if (bBoss == false)
                {
                    TweenPosition p = mapItemLogic.mapTrans.Find("map/enemy").gameObject.GetComponent<TweenPosition>();
                    p.from = new Vector3(77, -56, 0);
                    p.to = new Vector3(20, -56, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }
                else
                {
                    TweenPosition p = mapItemLogic.mapTrans.Find("map/enemy").gameObject.GetComponent<TweenPosition>();
                    p.from = new Vector3(-7, 68, 0);
                    p.to = new Vector3(-7, 0, 0);
                    p.ResetToBeginning();
                    p.PlayForward();
                }
            }
        }
    }
    public void BreakCurrentSkill()
    {
        // Bosses are interrupted only when the roll is 25 or lower; any other unit that is casting
        // is always interrupted.
        if (bBoss && (BattleFuncion.GetRandomPCT() > 25))
        {
            return;
        }
        if (null != currentskill)
        {
            currentskill.BreakSkill();
            currentskill = null;
        }
    }
    /// <summary>
    /// Keeps the icons under buffGrid matching GetCDBuffList. Each icon object is named after its
    /// buff id, icons with no matching buff are destroyed, and buffs with no icon get a new one.
    /// </summary>
    public void BuffChangeEvent()
    {
        if (null == buffGrid)
        {
            return;
        }
        List<Buff> curbuffList = buffManager.GetCDBuffList();
        if (curbuffList.Count == 0)
        {
            GlobalFunction.ClearChild(buffGrid.transform);
            return;
        }

        //清除已经不存在的buff图片
        for (int i = 0; i < buffGrid.transform.childCount; i++)
        {
            Transform go = buffGrid.transform.GetChild(i);
            // Child names must parse as integers; Convert.ToInt32 throws on any other name.
            int id = System.Convert.ToInt32(go.name);
            bool bFound = false;
            for (int j = 0; j < curbuffList.Count; j++)
            {
                if (curbuffList[j].BuffID == id)
                {
                    bFound = true;
                    // Removing the match leaves only buffs without icons for the loop below. If
                    // two buffs share one id, each icon uses up one entry.
                    curbuffList.RemoveAt(j);
                    break;
                }
            }
            if (!bFound)
            {
                GameObject.DestroyImmediate(go.gameObject);
                // DestroyImmediate shrinks childCount at once, so the index steps back to visit
                // the child that moved into this slot.
                i--;
            }
        }

        //添加新的Buff图片
        for (int i = 0; i < curbuffList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(buffitem);
            go.transform.parent = buffGrid.transform;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.name = curbuffList[i].BuffID.ToString();
            go.GetComponent<UISprite>().spriteName = curbuffList[i].buffConfig.Icon;
        }
        // Asks the grid to lay out its children again.
        buffGrid.repositionNow = true;
    }
    public virtual void initAtt()
    {

    }
    public void SetBaseAtt(EAttID id, int ivalue)
    {
        baseAtt[(int)id] = ivalue;
    }

    /// <summary>
    /// The base plus added value is scaled by EAID_AddHp_pct percent and truncated, then the flat
    /// EAID_AddHp_num is added; 1200 with 10 and 50 gives 1370.
    /// </summary>
    public int MaxHp
    {
        get
        {
            int att = baseAtt[(int)EAttID.EAID_MaxHP] + addAtt[(int)EAttID.EAID_MaxHP];
            return (int)(att * (1 + GetAtt(EAttID.EAID_AddHp_pct) * 0.01f)) + GetAtt(EAttID.EAID_AddHp_num);
        }
    }
    public int Attack
    {
        get
        {
            int missingHpBonus = 0;
            if (buffManager.BHaveBuffType(EBuffType.BuffType_hp_less_addDamage))
            {
                // The bonus grows with missing HP: base attack times missing HP over MaxHp, using
                // integer division, so 100 with 750 of 1000 missing gives 75. MaxHp must be
                // nonzero here.
                missingHpBonus = baseAtt[(int)EAttID.EAID_Attack] * (MaxHp - HP) / MaxHp;
            }
            // Only the base is scaled by EAID_AddAttack_pct and rounded half up; added attack and
            // the bonus are flat. Base 100 at 20 percent with 30 added and a 75 bonus gives 225.
            int iattack = (int)(baseAtt[(int)EAttID.EAID_Attack] * (1 + GetAtt(EAttID.EAID_AddAttack_pct) * 0.01f) + 0.5f) + addAtt[(int)EAttID.EAID_Attack] + missingHpBonus;
            if (unitType == EUnitType.Hero)
            {
                // While DoubleAttackTime is positive, heroes deal 1.5 times damage, truncated, so
                // 225 becomes 337.
                if (Singleton<GameData>.Instance.DoubleAttackTime > 0)
                {
                    iattack = (int)(iattack * 1.5f);
                }
            }
            return iattack;
        }
    }
    public int Defense
    {
        get
        {
            int levelBonus = 0;
            // Adds one defense per level, capped at 15 from level 15 on.
            if (buffManager.BHaveBuffType(EBuffType.BuffType_AddDefenceByLevel))
            {
                if (Level <= 15)
                {
                    levelBonus = Level;
                }
                else
                {
                    levelBonus = 15;
                }
            }
            return baseAtt[(int)EAttID.EAID_Defence] + addAtt[(int)EAttID.EAID_Defence] + levelBonus;
        }
    }
    /// <summary>
    /// Sums the base and added values. The int overload indexes directly, so an out-of-range id
    /// throws.
    /// </summary>
    public int GetAtt(EAttID etype)
    {
        return baseAtt[(int)etype] + addAtt[(int)etype];
    }
    public int GetAtt(int etype)
    {
        return baseAtt[etype] + addAtt[etype];
    }
    /// <summary>
    /// Only the added part changes; a negative num reduces it.
    /// </summary>
    public void ChangeAtt(EAttID etype, int num)
    {
        addAtt[(int)etype] += num;
    }
    public void ChangeAtt(int etype, int num)
    {
        addAtt[etype] += num;
    }
    /// <summary>
    /// Runs the AI, then regenerates a living boss outside boss battles by Level HP every half
    /// second.
    /// </summary>
    public virtual void Update()
    {
        UpdateAI();
        if (bBoss && HP > 0 && bBossBattle == false)
        {
            addhptime += Time.deltaTime;
            if (addhptime > 0.5f)
            {
                // Subtracting keeps the leftover time, so 0.6 becomes 0.1, and at most one tick
                // happens per frame.
                addhptime = addhptime - 0.5f;
                if (HP < MaxHp)
                {
                    HP = HP + Level;
                    if (HP > MaxHp)
                    {
                        HP = MaxHp;
                    }
                    UpdateHpBar();
                }
            }
        }
    }
    /// <summary>
    /// Without the HUD component nothing is shown and an error is logged. Misses and immunity get
    /// fixed texts; other hits show minus the damage, enlarged on crits.
    /// </summary>
    public void AddHeadText(DamageResult damage)
    {
        if (null == m_HudTextComponent)
        {
            Debug.LogError("m_HudTextComponent not create  AddHeadText");
            return;
        }

        string text = string.Empty;
        if (damage.Type == EDamageType.Miss)
        {
            text = "Miss";
            m_HudTextComponent.Add(text, m_HudTextComponent.stayDuration, HeadTextColorType.Miss, false);
        }
        else if (damage.Type == EDamageType.Mianyi)
        {
           text= Language.GetLanguage(Language.mianyi);
            m_HudTextComponent.Add(text, m_HudTextComponent.stayDuration, HeadTextColorType.Mianyi, false);
        }
        else
        {

            text = "-" + damage.Damage;
            bool bBig = false;
            if (damage.Type == EDamageType.Crit)
            {
                bBig = true;
            }
            UILabel label = m_HudTextComponent.Add(text, m_HudTextComponent.stayDuration, HeadTextColorType.DecHp, bBig);
            // The black skill colour is shown as white; other types index BattleConfig.SkillColor
            // by their enum value.
            if (damage.skillCtype == ESkill_Color_type.ESkill_Color_black)
            {
                label.color = Color.white;
            }
            else
            {
                label.color = BattleConfig.SkillColor[(int)damage.skillCtype];
            }
        }
    }

    /// <summary>
    /// Chooses the colour by sign and kind. Negative HP uses DecRage when bBig is set and DecHp
    /// otherwise, non-negative HP uses AddHp, and Gold gets its prefix and colour only when
    /// non-negative; any other case keeps AddHp.
    /// </summary>
    public void AddHeadTextInfo(EHeroHeadTextLevel eLevel, int iValue = 0, bool bBig = false)
    {
        string text = string.Empty;
        HeadTextColorType hType = HeadTextColorType.AddHp;
        if (iValue < 0)
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    if (bBig == true)
                    {
                        hType = HeadTextColorType.DecRage;
                    }
                    else
                    {
                        hType = HeadTextColorType.DecHp;
                    }

                    break;
                case EHeroHeadTextLevel.Miss:
                    hType = HeadTextColorType.Miss;
                    text = "闪避";
                    break;
            }
        }
        else
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    hType = HeadTextColorType.AddHp;
                    break;
                case EHeroHeadTextLevel.Miss:
                    hType = HeadTextColorType.Miss;
                    text = "闪避";
                    break;
                case EHeroHeadTextLevel.Gold:
                    hType = HeadTextColorType.Gold;
                    text = "G+";
                    break;
            }
        }
        // A nonzero value is appended with the sign from ToString, so Gold 50 gives G+50 and HP
        // -30 gives -30; zero adds nothing.
        text += iValue != 0 ? iValue.ToString() : string.Empty;
        if (null == m_HudTextComponent)
        {
            Debug.LogError("m_HudTextComponent not create");
        }
        if (null != m_HudTextComponent)
        {
            m_HudTextComponent.Add(text, m_HudTextComponent.stayDuration, hType, bBig);
        }
    }

    /// <summary>
    /// Both methods do nothing in this class and exist to be overridden.
    /// </summary>
    public virtual void ChangeBianYang()
    {
        return;
    }

    public virtual void BianYangBack()
    {
        return;
    }
}
