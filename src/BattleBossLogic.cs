/*
 * Runs a timed boss fight on the boss battle screen. The constructor binds to the screen's labels.
 * Init must then be called: it builds the boss and up to two escort enemies from the stored boss
 * data, places the team's heroes, enters the battle state and builds each hero's damage-output
 * bar. Each frame, Update ticks heroes, the boss and living escorts, scales the output bars and
 * counts down the timer. When the boss dies or time runs out, it stops and opens the result screen
 * half a second later with the heroes' summed output. GetSkillTarget picks skill targets for
 * either side.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBossLogic : MapItemLogic
{
    /// <summary>
    /// Source of the level, the stored current and max HP per slot (0 for the boss, 1 and 2 for
    /// escorts) and the IDs used to open the result screen.
    /// </summary>
    BossData bossdata = null;
    GameObject gameObject;
    Transform transform;
    UILabel timeLabel;

    /// <summary>
    /// Seconds left on the fight clock; Update counts it down and stops at zero.
    /// </summary>
    float showTime = 40;

    public List<BHero> HeroList = new List<BHero>();
    public List<Enemy> EnemyList = new List<Enemy>();

    public BattleBossLogic(BossData _bossdata)
    {
        bossdata = _bossdata;
        this.gameObject = BattleBossUI.Instance.gameObject;
        this.transform = this.gameObject.transform;
        timeLabel = transform.Find("bossmapitem/time").gameObject.GetComponent<UILabel>();

        // The extra half second makes the label start at 00:40:50, so the whole-second part shows
        // 40 for the first half second.
        showTime = 40 + 0.5f;

        // The boss name comes from the monster config keyed by the scene config's Bossid.
        MonsterConfig bossConfig = Singleton<DataManager>.Instance.GetMonsterConfig(bossdata.sceneConfig.Bossid);
        transform.Find("bossmapitem/name").gameObject.GetComponent<UILabel>().text = bossConfig.Name;
        transform.Find("bossmapitem/level").gameObject.GetComponent<UILabel>().text = "Lv." + bossdata.GetLevel();
    }

	/// <summary>
	/// The order matters: HeroInit gives each hero the boss created in EnemyInit, and
	/// HeroOutPutInit builds one bar per entry of the HeroList filled by HeroInit.
	/// </summary>
	public void Init()
    {
        EnemyInit();
        HeroInit();

        ChangeMapState(EMapState.MapState_battle);
        HeroOutPutInit();
    }

    /// <summary>
    /// Clones the out/hero template once per hero in HeroList order and stores each clone's bar and
    /// label on the hero, so Update can write output into them.
    /// </summary>
    private void HeroOutPutInit()
    {
        GameObject outTemplate = transform.Find("out/hero").gameObject;
        Transform outGrid = transform.Find("out/Grid");
        for (int i = 0; i < HeroList.Count; i++)
        {
            GameObject outItem = GameObject.Instantiate(outTemplate);
            outItem.transform.parent = outGrid;
            outItem.transform.localScale = Vector3.one;

            HeroConfig heroConfig = Singleton<DataManager>.Instance.GetHeroData(HeroList[i].ID);
            string str = heroConfig.Icon;
            // The portrait texture name is the hero config icon with "_iconpkg" replaced by
            // "a_iconpkg".
            str = str.Replace("_iconpkg", "a_iconpkg");
            BattleBossUI.Instance.mono.SetUITexture(outItem.transform.Find("hero").gameObject.GetComponent<UITexture>(), str);

            HeroList[i].bossOutPutbar = outItem.transform.Find("bar").gameObject.GetComponent<UISlider>();
            // Bars start empty; Update fills a bar only once that hero's output is above zero.
            HeroList[i].bossOutPutbar.value = 0;
            HeroList[i].bossOutPutLabel = outItem.transform.Find("bar/num").gameObject.GetComponent<UILabel>();
            HeroList[i].bossOutPutLabel.text = string.Empty;
            outItem.transform.Find("level").gameObject.GetComponent<UILabel>().text = "Lv." + HeroList[i].Level;
        }
        // The template is hidden after cloning so that only the clones stay in the grid.
        outTemplate.SetActive(false);
        outGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Builds the boss and the escort enemies. mapTrans, funcbar, boss and m_HudTextComponent come
    /// from the MapItemLogic base.
    /// </summary>
    void EnemyInit()
    {
        mapTrans = transform.Find("bossmapitem");
        SceneConfig sceneConfig = Singleton<DataManager>.Instance.GetSceneConfig(bossdata.ID);
               
        funcbar = mapTrans.Find("map/funcbar").gameObject.GetComponent<UISlider>();
        boss = new Enemy(sceneConfig.Bossid, funcbar, this);
        boss.Level = bossdata.GetLevel();
        boss.bBoss = true;
        boss.bBossBattle = true;
        boss.bossHpLabel = mapTrans.Find("map/funcbar/Label").gameObject.GetComponent<UILabel>();

        boss.BossBattleInit();
        // The boss shares the floating-text component created here, with the panel depth raised by
        // the override below.
        CreateHudTextComponent();
        boss.m_HudTextComponent = m_HudTextComponent;

        // Stats scale with the level. At level 10: attack 10*3-5 = 25 and defence 10/2 = 5
        // (integer division).
        boss.SetBaseAtt(EAttID.EAID_MaxHP, bossdata.GetBossMaxHP(0));
        boss.SetBaseAtt(EAttID.EAID_Attack, bossdata.GetLevel() * 3 - 5);
        boss.SetBaseAtt(EAttID.EAID_Defence, bossdata.GetLevel() / 2);
  
        // HP comes from the stored current HP, so a fight re-entered later starts with the boss as
        // damaged as it was left.
        boss.HP = bossdata.getBossCurrentHP(0);
        boss.UpdateHpBar();

        UIEventListener.Get(mapTrans.Find("map/boss/texture").gameObject).onClick = delegate (GameObject o)
        {
            OpenbossInfo();
        };

        boss.BossBattleEnemyObj = mapTrans.Find("map/boss").gameObject;
        boss.Exp = 0;
        boss.Gold = 500 * bossdata.GetLevel();

        EnemyList.Clear();
        // Slots 1 and 2 use Monster_id[0] and [1]. A slot is built only if its stored HP is above
        // zero and its config ID is positive; otherwise its map object is hidden, so a killed
        // escort stays gone.
        for (int i = 1; i <= 2; i++)
        {
            if (bossdata.getBossCurrentHP(i) > 0 && sceneConfig.Monster_id[i - 1] > 0)
            {
                UISlider hpbar = mapTrans.Find("map/enemy" + i + "/bar").gameObject.GetComponent<UISlider>();
                Enemy enemy = new Enemy(sceneConfig.Monster_id[i - 1], hpbar, this);
                enemy.Level = bossdata.GetLevel();
                enemy.mConfig = Singleton<DataManager>.Instance.GetMonsterConfig(sceneConfig.Monster_id[i - 1]);
                // Only positive skill IDs become skills.
                for (int j = 0; j < enemy.mConfig.Skill_list.Count; j++)
                {
                    if (enemy.mConfig.Skill_list[j] > 0)
                    {
                        BSkill skill = new BSkill(enemy.mConfig.Skill_list[j], enemy, null);
                        enemy.skillManager.AddSkill(skill);
                    }
                }

                enemy.buffitem = mapTrans.Find("map/enemy" + i + "/buff/item").gameObject;
                enemy.buffitem.SetActive(false);
                enemy.buffGrid = mapTrans.Find("map/enemy" + i + "/buff/Grid").gameObject.GetComponent<UIGrid>();
                GlobalFunction.ClearChild(enemy.buffGrid.transform);

                BattleBossUI.Instance.mono.SetUITexture(mapTrans.Find("map/enemy" + i + "/Texture").gameObject.GetComponent<UITexture>(), enemy.mConfig.Model);
                // enemy is declared inside the loop, so each slot's click handler opens the tip
                // for its own enemy.
                UIEventListener.Get(mapTrans.Find("map/enemy" + i + "/Texture").gameObject).onClick = delegate (GameObject o)
                {
                    MonsterTipUI.Instance.Open(enemy);
                };

                enemy.Exp = 0;
                enemy.Gold = 0;
                enemy.HP = bossdata.getBossCurrentHP(i);
                enemy.SetBaseAtt(EAttID.EAID_MaxHP, bossdata.GetBossMaxHP(i));
                // At level 10: attack 20 and defence 10/3 = 3, weaker than the boss at the same
                // level.
                enemy.SetBaseAtt(EAttID.EAID_Attack, bossdata.GetLevel() * 2);
                enemy.SetBaseAtt(EAttID.EAID_Defence, bossdata.GetLevel() / 3);

                enemy.AIState = EAIState.EAIState_think;
                enemy.bBossBattle = true;
                enemy.BossBattleEnemyObj = mapTrans.Find("map/enemy" + i).gameObject;
                EnemyList.Add(enemy);
                //伤害文字组件
                GameObject hudTextObj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;

                // If the floating-text prefab does not come back as a GameObject, the escort is
                // left without a damage-text component.
                if (null != hudTextObj)
                {
                    HUDText hudTextComponent = hudTextObj.GetComponent<HUDText>();

                    hudTextObj.transform.parent = mapTrans.Find("map/enemy" + i + "/hudtext");
                    hudTextObj.transform.localPosition = Vector3.zero;
                    hudTextObj.transform.localScale = Vector3.one;

                    hudTextObj.GetComponent<UIPanel>().depth = 550;
                    enemy.m_HudTextComponent = hudTextComponent;
                }
            }
            else
            {
                mapTrans.Find("map/enemy" + i).gameObject.SetActive(false);
            }
        }
    }

    void OpenbossInfo()
    {
        //显示Boss属性
        if (boss != null)
            MonsterTipUI.Instance.Open(boss);
    }

    /// <summary>
    /// The base creates m_HudTextObj; its panel depth is then set to 550, the same depth the
    /// escorts' damage text gets.
    /// </summary>
    protected override void CreateHudTextComponent()
    {
        base.CreateHudTextComponent();

        m_HudTextObj.GetComponent<UIPanel>().depth = 550;
    }

    /// <summary>
    /// The template is turned on before cloning so the clones are active, and turned off
    /// afterwards. Only team entries with index &gt;= 0 take part. The slot path uses
    /// HeroList.Count after the add, so heroes fill heropos/1, heropos/2 and so on with no gaps,
    /// whatever their team positions.
    /// </summary>
    void HeroInit()
    {
        GameObject heroItemObj = transform.Find("heroitem").gameObject;
        heroItemObj.SetActive(true);
        HeroList.Clear();
        for (int i = 0; i < Singleton<TeamData>.Instance.HeroDataList.Count; i++)
        {
            if (Singleton<TeamData>.Instance.HeroDataList[i].index >= 0)
            {
                GameObject hgameObject = GameObject.Instantiate(heroItemObj);
                BHero hero = new BHero(Singleton<TeamData>.Instance.HeroDataList[i].ID, i, hgameObject, true);
                HeroList.Add(hero);
                hgameObject.transform.parent = transform.Find("bossmapitem/heropos/" + HeroList.Count);
                hgameObject.transform.localPosition = Vector3.zero;
                hgameObject.transform.localScale = Vector3.one;

                hgameObject.transform.Find("level").gameObject.SetActive(false);
                hero.Init();
                hero.SetBossMapItem(this);
                // Needs boss from EnemyInit; if HeroInit ran first, this would assign null.
                hero.Enemy = boss;
            }
        }
        heroItemObj.SetActive(false);
    }

    /// <summary>
    /// No-op override: in this fight heroes enter only through HeroInit.
    /// </summary>
    public override void AddBHero(BHero hero)
    {
    }

    public override void ChangeMapState(EMapState state)
    {
        mapState = state;
    }

    /// <summary>
    /// Only the battle state does any work; both end paths switch to MapState_null, so later frames
    /// do nothing and the result is scheduled only once.
    /// </summary>
    public override void Update()
    {
        switch (mapState)
        {
            case EMapState.MapState_battle:
                // Boss death is checked before anything is ticked, so on that frame no unit
                // updates.
                if (boss.BDie())
                {
                    ChangeMapState(EMapState.MapState_null);
                    // The callback disposes its own timer, then sums every hero's OutPut and opens
                    // the result as a win.
                    Singleton<TimerManager>.Instance.Schedule(0.5f, delegate (Timer timer)
                    {
                        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                        int output = 0;
                        for (int i = 0; i < HeroList.Count; i++)
                        {
                            output += HeroList[i].OutPut;
                        }
                        BattleBossResultUI.Instance.Open(bossdata.ID, true, output);
                    }, true);
                }
                else
                {
                    // Holds the highest output after this frame's hero updates; it is the scale
                    // for every bar.
                    int nowMaxOut = 0;

                    for (int i = 0; i < HeroList.Count; i++)
                    {
                        HeroList[i].Update();
                        if (HeroList[i].OutPut > nowMaxOut)
                        {
                            nowMaxOut = HeroList[i].OutPut;
                        }
                    }

                    boss.Update();
                    for (int i = 0; i < EnemyList.Count; i++)
                    {
                        if (!EnemyList[i].BDie())
                        {
                            EnemyList[i].Update();
                        }
                        else
                        {
                            // Dead escorts are hidden each frame rather than ticked.
                            EnemyList[i].BossBattleEnemyObj.SetActive(false);
                        }
                    }

                    for (int i = 0; i < HeroList.Count; i++)
                    {
                        if (HeroList[i].OutPut > 0)
                        {
                            // Each bar is the hero's share of the top output. With outputs 300 and
                            // 150 the bars read 1.0 and 0.5. The OutPut > 0 check means nowMaxOut
                            // is also above zero here.
                            HeroList[i].bossOutPutbar.value = HeroList[i].OutPut / (float)nowMaxOut;
                            HeroList[i].bossOutPutLabel.text = Function.GetNumShowStr(HeroList[i].OutPut);
                        }
                    }

                    showTime -= Time.deltaTime;
                    if (showTime < 0)
                        showTime = 0;
                    // Formats as 00:SS:CC, with CC in hundredths. For 7.25 s: second 7 gives
                    // "00:07:", ms 25 gives "00:07:25".
                    string timeStr = "00:";
                    int second = (int)showTime;
                    if (second < 10)
                    {
                        timeStr += "0" + second + ":";
                    }
                    else
                    {
                        timeStr += second + ":";
                    }
                    int ms = (int)((showTime - second) * 100);
                    if (ms < 10)
                    {
                        timeStr += "0" + ms;
                    }
                    else
                    {
                        timeStr += ms;
                    }
                    timeLabel.text = timeStr;
                    // Running out of time ends the fight as a loss (false) with the output summed
                    // so far.
                    if (showTime <= 0)
                    {
                        ChangeMapState(EMapState.MapState_null);
                        Singleton<TimerManager>.Instance.Schedule(0.5f, delegate (Timer timer)
                        {
                            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                            int output = 0;
                            for (int i = 0; i < HeroList.Count; i++)
                            {
                                output += HeroList[i].OutPut;
                            }
                            BattleBossResultUI.Instance.Open(bossdata.ID, false, output);
                        }, true);
                    }
                }
                break;
            case EMapState.MapState_null:
                break;
        }
    }

    /// <summary>
    /// Returns a new list, empty when nothing fits. Heroes aim at the boss and living escorts and
    /// support other heroes. Any other unit aims only at living heroes or itself. Target types not
    /// handled here give an empty list.
    /// </summary>
    public override List<BUnitbase> GetSkillTarget(BUnitbase unit, ECastTargetType tType)
    {
        List<BUnitbase> targets = new List<BUnitbase>();
        if (unit.unitType == EUnitType.Hero)
        {
            if (tType == ECastTargetType.ECTT_SingleEnemy)
            {
                List<BUnitbase> candidates = new List<BUnitbase>();
                for (int i = 0; i < EnemyList.Count; i++)
                {
                    if (!EnemyList[i].BDie())
                    {
                        candidates.Add(EnemyList[i]);
                    }
                }

                // The boss is always in the pool, so a single-target hero skill always finds a
                // target. With two living escorts the pool is 3 and the index is drawn from 0 to
                // 2.
                candidates.Add(boss);

                targets.Add(candidates[BattleFuncion.GetRandom(0, candidates.Count - 1)]);
            }
            else if (tType == ECastTargetType.ECTT_AllEnemy)
            {
                // The boss comes first in the list, followed by the living escorts.
                targets.Add(boss);
                for (int i = 0; i < EnemyList.Count; i++)
                {
                    if (!EnemyList[i].BDie())
                    {
                        targets.Add(EnemyList[i]);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_SingleFriend || tType == ECastTargetType.ECTT_randomFriend)
            {
                // The caster and dead heroes are left out; with no other living hero, the result
                // is empty.
                List<BUnitbase> candidates = new List<BUnitbase>();
                for (int i = 0; i < HeroList.Count; i++)
                {
                    if (!HeroList[i].BDie() && HeroList[i] != unit)
                    {
                        candidates.Add(HeroList[i]);
                    }
                }
                if (candidates.Count > 0)
                    targets.Add(candidates[BattleFuncion.GetRandom(0, candidates.Count - 1)]);
            }
            else if (tType == ECastTargetType.ECTT_AllFriend)
            {
                for (int i = 0; i < HeroList.Count; i++)
                {
                    if (!HeroList[i].BDie())
                    {
                        targets.Add(HeroList[i]);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_Self)
            {
                targets.Add(unit);
            }
            else if (tType == ECastTargetType.ECTT_DieFriend)
            {
                // Collects only dead heroes.
                for (int i = 0; i < HeroList.Count; i++)
                {
                    if (HeroList[i].BDie())
                    {
                        targets.Add(HeroList[i]);
                    }
                }
            }
        }
        else
        {
            if (tType == ECastTargetType.ECTT_SingleEnemy)
            {
                if (HeroList.Count > 0)
                {
                    // Picks a random living hero by index; if all heroes are dead, the result
                    // stays empty.
                    List<int> aliveIndexes = new List<int>();
                    for (int i = 0; i < HeroList.Count; i++)
                    {
                        if (!HeroList[i].BDie())
                        {
                            aliveIndexes.Add(i);
                        }
                    }
                    if (aliveIndexes.Count > 0)
                        targets.Add(HeroList[aliveIndexes[BattleFuncion.GetRandom(0, aliveIndexes.Count - 1)]]);
                }
            }
            else if (tType == ECastTargetType.ECTT_AllEnemy)
            {
                for (int i = 0; i < HeroList.Count; i++)
                {
                    if (!HeroList[i].BDie())
                    {
                        targets.Add(HeroList[i]);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_Self)
            {
                targets.Add(unit);
            }
        }
        return targets;
    }
}
