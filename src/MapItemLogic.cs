/*
 * Runs one map tile as a state machine that Update drives every frame. With a living hero the tile
 * searches, then either opens a box or fights an enemy, and goes back to searching. ChangeMapState
 * sets up the UI, the timers and the enemy for each state. Update counts the funcbar timer down
 * and calls CheckSearchResult, OpenBox or OpenMapBox when it reaches 0. battleUpdate adds
 * mapprogress for each kill until the tile is complete and then pays out a final box.
 * GetSkillTarget picks skill targets from this tile's hero and from the hero list in Battlelogic.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MapItemLogic
{
    /// <summary>
    /// A fraction from 0 to 1; battleUpdate also stores it as a whole percentage in
    /// MapData.mapProgress[MapID], and at 1 or more the tile's effect, progress bar and Panel are
    /// hidden.
    /// </summary>
    public float mapprogress;

    public Enemy boss;//boss

    public bool bLock;//锁

    public bool Bboss;

    private LoopMapMono loopMapMono;

    public Transform mapTrans;

    public int MapID;

    /// <summary>
    /// Current state; ChangeMapState copies it into lastMapState before overwriting it, so the
    /// previous state can be cleaned up.
    /// </summary>
    protected EMapState mapState;

    protected UISlider funcbar;
    /// <summary>
    /// Seconds left in the current search or box timer; Update subtracts Time.deltaTime and shows
    /// funcbarTime / funcbarMaxTime on funcbar.
    /// </summary>
    public float funcbarTime;
    protected float funcbarMaxTime;

    public BHero bHero;

    GameObject searchLabelObj;
    GameObject boxObj;

    /// <summary>
    /// While true, Update returns at once, so every timer and the battle freeze.
    /// </summary>
    public bool bPause;

    UISlider progressBar;

    /// <summary>
    /// Rests at zero with no hero and at (118, -110, 0) with one, and is tweened to (74, 21, 0) for
    /// the final map box.
    /// </summary>
    protected Transform mapboxTrans;
    protected GameObject m_HudTextObj = null;
    public HUDText m_HudTextComponent = null;

    EMapState lastMapState;

    /// <summary>
    /// Created on entering the battle state and cleared on entering the null or checkHero state.
    /// </summary>
    public Enemy enemy;

    /// <summary>
    /// Set after a search gives a box, so the next search always leads to a battle and two boxes
    /// never come in a row.
    /// </summary>
    private bool blastSearchBox=false;

    public MapItemLogic()
    {
    }

    public MapItemLogic(int mapid,Transform trans)
    {
        MapID = mapid;
        mapTrans=trans;
        // Each Find path must exist under trans; a missing child makes Find return null and the
        // .gameObject access throw.
        funcbar = mapTrans.Find("map/funcbar").gameObject.GetComponent<UISlider>();

        searchLabelObj = mapTrans.Find("map/searchLabel").gameObject;
        boxObj = mapTrans.Find("map/box").gameObject; 
        bPause = false;
        progressBar=mapTrans.Find("progressbar").gameObject.GetComponent<UISlider>();
        mapboxTrans = mapTrans.Find("Panel/box");
        
        mapboxTrans.localPosition = Vector3.zero;
        progressBar.value = mapprogress;

        loopMapMono=mapTrans.Find("map/map").gameObject.GetComponent<LoopMapMono>();
        // Map scrolling stays off until the search state turns it on.
        loopMapMono.bUpdate = false;

        // Must come after every field lookup above, because ChangeMapState uses funcbar, the
        // labels, loopMapMono, progressBar and mapboxTrans; with no hero it shows the no-hero
        // mask.
        ChangeMapState(EMapState.MapState_null);
        CreateHudTextComponent();
        mapTrans.Find("taskovertip").gameObject.SetActive(false);

        // Clicks call OpenBox or OpenMapBox without force, and those methods ignore the click
        // unless the tile is in the matching box state, so a tap only collects the box early.
        UIEventListener.Get(mapTrans.Find("map/box/sprite").gameObject).onClick = delegate { OpenBox(); };
        UIEventListener.Get(mapTrans.Find("Panel/box").gameObject).onClick = delegate { OpenMapBox(); };

        // Opens the monster tip only while a battle enemy exists.
        UIEventListener.Get(mapTrans.Find("map/enemy/Texture").gameObject).onClick = delegate { OpenEnemyInfo(); };
    }

    public void SetProgress(float value)
    {
        // Shows the completed look when the value restored here is already 1 or more.
        mapprogress = value;
        if (mapprogress >= 1)
        {
            mapTrans.transform.Find("effect").gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
            mapTrans.transform.Find("Panel").gameObject.SetActive(false);
        }
        progressBar.value = mapprogress;
    }

    void OpenEnemyInfo()
    {
        if (enemy != null)
        {
            MonsterTipUI.Instance.Open(enemy);
        }
    }

    public virtual void ResetLogic()
    {
        mapprogress = 0;
        bHero = null;
        bPause = false;

        progressBar.value = 0;
        // Sets both the shown value and AimValue, the target that battleUpdate advances, so the
        // bar starts again from 0.
        progressBar.AimValue = 0;
        
        progressBar.gameObject.SetActive(true);
        mapTrans.transform.Find("Panel").gameObject.SetActive(true);

        mapTrans.Find("taskovertip").gameObject.SetActive(false);
        // bHero has just been cleared, so the next Update moves this tile on from checkHero to the
        // null state.
        ChangeMapState(EMapState.MapState_checkHero);

        boss = null;
        enemy = null;
    }

    public virtual void AddBHero(BHero hero)
    {
        bHero = hero;
        bHero.LevelEnable(true);
        // Clears any old link to an enemy; the battle state links a new one.
        bHero.Enemy = null;
        // If the hero is alive, the next Update goes from checkHero to search.
        ChangeMapState(EMapState.MapState_checkHero);
    }

    public virtual void RemoveHero(BHero hero)
    {
        bHero = null;

        // Snaps the box to the with-hero spot first, so the no-hero branch of ChangeMapState sees
        // a position other than zero and tweens it back.
        SetMapbox();
        mapTrans.transform.Find("Panel").gameObject.SetActive(true);
        ChangeMapState(EMapState.MapState_checkHero);
    }

    public void SetMapbox()
    {
        mapboxTrans.localPosition = new Vector3(118, -110, 0);
    }

    public Vector3 GetMapBoxPosition()
    {
        return mapboxTrans.localPosition;
    }

    protected virtual void CreateHudTextComponent()
    {
        // If the resource is missing, m_HudTextComponent stays null.
        if (null == Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName))
        {
            return;
        }
        m_HudTextObj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;
        if (null != m_HudTextObj)
        {
            m_HudTextComponent = m_HudTextObj.GetComponent<HUDText>();
            // Reparented under the tile's "hudtext" child, with its position and scale reset to
            // zero and one.
            m_HudTextObj.transform.parent = mapTrans.Find("hudtext");
            m_HudTextObj.transform.localPosition = Vector3.zero;
            m_HudTextObj.transform.localScale = Vector3.one;
        }
    }


    public virtual void ChangeMapState(EMapState state)
    {
        lastMapState = mapState;
        mapState = state;
        // Leaving search for any state stops the hero's search animation.
        if (lastMapState == EMapState.MapState_search && bHero != null)
        {
            bHero.HideSearchAni();
        }

        switch (mapState)
        {
            case EMapState.MapState_null:
            case EMapState.MapState_checkHero:
                // Leaving a box state before it paid out gives the gold at once; the forced call
                // skips the state check, since mapState has already changed, and does not re-enter
                // search.
                if (lastMapState == EMapState.MapState_boxOpen)
                {
                    OpenBox(true);
                }else if (lastMapState == EMapState.MapState_MapBox)
                {
                    OpenMapBox(true);
                }


                loopMapMono.bUpdate = false;
                funcbar.gameObject.SetActive(false);
                searchLabelObj.SetActive(false);
                boxObj.SetActive(false);
                mapTrans.Find("map/enemy").gameObject.SetActive(false);
                // Only this side is cleared; bHero.Enemy is reset in AddBHero.
                enemy = null;
                if (bHero == null)
                {
                    mapTrans.transform.Find("effect").gameObject.SetActive(false);
                    mapTrans.transform.Find("map/map/masknohero").gameObject.SetActive(true);
                }
                else
                {
                    mapTrans.transform.Find("map/map/masknohero").gameObject.SetActive(false);
                    mapTrans.transform.Find("effect").gameObject.SetActive(true);
                }

                // A finished tile keeps its effect, progress bar and Panel hidden, whatever the
                // hero state.
                if (mapprogress >= 1)
                {
                    mapTrans.transform.Find("effect").gameObject.SetActive(false);
                    progressBar.gameObject.SetActive(false);
                    mapTrans.transform.Find("Panel").gameObject.SetActive(false);
                }
                else if (bHero == null)
                {
                    // With no hero, the box slides back to zero and the bar widens, the background
                    // from 237 to 320 and the foreground from 229 to 312.
                    if (mapboxTrans.localPosition != Vector3.zero)
                    {
                        TweenPosition tweenP = mapTrans.transform.Find("Panel/box").gameObject.GetComponent<TweenPosition>();
                        tweenP.from = mapboxTrans.localPosition;
                        tweenP.to = Vector3.zero;
                        tweenP.ResetToBeginning();
                        tweenP.PlayForward();
                    }
                    if (progressBar.backgroundWidget.width!=320)
                    {
                        TweenWidth tweenP = mapTrans.Find("progressbar/Background").gameObject.GetComponent<TweenWidth>();
                        tweenP.from = 237;
                        tweenP.to = 320;
                        tweenP.ResetToBeginning();
                        tweenP.PlayForward();

                        TweenWidth tweenP1 = mapTrans.Find("progressbar/Foreground").gameObject.GetComponent<TweenWidth>();
                        tweenP1.from = 229;
                        tweenP1.to = 312;
                        tweenP1.ResetToBeginning();
                        tweenP1.PlayForward();
                    }
     
                }
                else
                {
                    // With a hero, the same tweens run the other way: the box moves to (118, -110,
                    // 0) and the bar narrows to 237 and 229.
                    if (mapboxTrans.localPosition != new Vector3(118, -110, 0))
                    {
                        TweenPosition tweenP = mapTrans.transform.Find("Panel/box").gameObject.GetComponent<TweenPosition>();
                        tweenP.from = mapboxTrans.localPosition;
                        tweenP.to = new Vector3(118, -110, 0);
                        tweenP.ResetToBeginning();
                        tweenP.PlayForward();
                    }

                    if (progressBar.backgroundWidget.width != 237)
                    {
                        TweenWidth tweenP = mapTrans.Find("progressbar/Background").gameObject.GetComponent<TweenWidth>();
                        tweenP.to = 237;
                        tweenP.from = 320;
                        tweenP.ResetToBeginning();
                        tweenP.PlayForward();
                        TweenWidth tweenP1 = mapTrans.Find("progressbar/Foreground").gameObject.GetComponent<TweenWidth>();
                        tweenP1.to = 229;
                        tweenP1.from = 312;
                        tweenP1.ResetToBeginning();
                        tweenP1.PlayForward();
                    }
              
                }

                break;
            case EMapState.MapState_search:
                // Without a hero, the state falls back to checkHero; the return stops this call
                // because the nested call has already set up the UI.
                if (bHero == null)
                {
                    ChangeMapState(EMapState.MapState_checkHero);
                    return;
                }
                loopMapMono.bUpdate = true;
                funcbar.gameObject.SetActive(true);

                funcbar.value = 1;
                // The search time drops by the hero's percentage attribute: a 10-second maximum
                // with an attribute of 20 gives 10 * 0.8 = 8 seconds.
                funcbarMaxTime = BattleConfig.Search_max_time*(1 - bHero.GetAtt(EAttID.EAID_Search_Tiem_dec_pct) * 0.01f);
                funcbarTime = funcbarMaxTime;

                searchLabelObj.SetActive(true);
                boxObj.SetActive(false);

                funcbar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().color = Color.white;
                mapTrans.Find("map/enemy").gameObject.SetActive(false);
                bHero.ShowSearchAni();
                break;
            case EMapState.MapState_boxOpen:
                if (bHero == null)
                {
                    ChangeMapState(EMapState.MapState_checkHero);
                    return;
                }
                funcbar.gameObject.SetActive(true);

                funcbar.value = 1;
                // The same shortening as search, using the box open time and the hero's box-time
                // percentage.
                funcbarMaxTime = BattleConfig.Box_open_time*(1 - bHero.GetAtt(EAttID.EAID_openbox_Tiem_dec_pct) * 0.01f);
                funcbarTime = funcbarMaxTime;

                searchLabelObj.SetActive(false);
                boxObj.SetActive(true);

                funcbar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().color = Color.white;
                break;
            case EMapState.MapState_battle:
                if (bHero == null)
                {
                    ChangeMapState(EMapState.MapState_checkHero);
                    return;
                }
                funcbar.gameObject.SetActive(true);

                funcbar.value = 1;
                // A red bar marks the battle; funcbar goes to the Enemy, which drives it from here
                // on.
                funcbar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().color = Color.red;

                searchLabelObj.SetActive(false);
                mapTrans.Find("map/enemy").gameObject.SetActive(true);

                TweenScale tween = mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<TweenScale>();
                tween.from = Vector3.zero;
                tween.to = Vector3.one;
                tween.ResetToBeginning();
                tween.PlayForward();

                // The monster ID comes from Battlelogic; the enemy gets this tile so it can
                // resolve targets through GetSkillTarget.
                enemy = new Enemy(Singleton<Battlelogic>.Instance.GetMonsterID(), funcbar,this);
                enemy.InitData();
                enemy.m_HudTextComponent = m_HudTextComponent;
                // Links both ways, so each side's SingleEnemy target is the other.
                bHero.Enemy = enemy;
                enemy.Enemy = bHero;

                break;
            // Entered from battleUpdate when the tile completes, while a hero is still assigned;
            // unlike the other timed states, it has no hero check.
            case EMapState.MapState_MapBox:

                mapTrans.transform.Find("effect").gameObject.SetActive(false);
                TweenPosition tweenP4 = mapTrans.transform.Find("Panel/box").gameObject.GetComponent<TweenPosition>();
                tweenP4.from = mapboxTrans.localPosition;
                // The box moves to (74, 21, 0) while its timer runs.
                tweenP4.to = new Vector3(74, 21, 0);
                tweenP4.ResetToBeginning();
                tweenP4.PlayForward();

                mapTrans.Find("map/enemy").gameObject.SetActive(false);

                funcbar.gameObject.SetActive(true);

                funcbar.value = 1;
                funcbarMaxTime = BattleConfig.Box_open_time * (1 - bHero.GetAtt(EAttID.EAID_openbox_Tiem_dec_pct) * 0.01f);
                funcbarTime = funcbarMaxTime;

                searchLabelObj.SetActive(false);

                funcbar.transform.Find("Foreground").gameObject.GetComponent<UISprite>().color = Color.white;
                break;
        }
    }

    void CheckSearchResult()
    {
        // Stops the map scrolling before the next state starts.
        loopMapMono.bUpdate = false;
        // A search gives a box when the roll is below Search_box_pct and the previous search did
        // not give one. With a percentage of 30, a roll of 12 opens a box; otherwise a battle
        // starts.
        int roll = BattleFuncion.GetRandomPCT();
        if (!blastSearchBox && roll < BattleConfig.Search_box_pct)
        {
            ChangeMapState(EMapState.MapState_boxOpen);
            blastSearchBox = true;
        }
        else
        {
            ChangeMapState(EMapState.MapState_battle);
            // Any battle clears the flag, so a box can come from the next search again.
            blastSearchBox = false;
        }
    }

    void OpenMapBox(bool bforce=false)
    {
        // Unforced calls come from clicks or from the timer and only pay in the map-box state.
        if (!bforce && mapState != EMapState.MapState_MapBox)
        {
            return;
        }
        // Hides the whole Panel, box and progress bar together, once the final box is paid.
        mapTrans.Find("Panel").gameObject.SetActive(false);

        // Base gold is level * 6 plus a random extra from 0 up to a tenth of that: at level 10, 60
        // plus 0 to 6.
        int gold = Singleton<Battlelogic>.Instance.GetLevel() * 6 + BattleFuncion.GetRandom(0,Singleton<Battlelogic>.Instance.GetLevel()*6/10);

        int goldadd = 0;


        // Double gold adds one more base amount. The hero bonus adds gold × pct/100 on top, so
        // 50% turns 60 gold into 60 + 30 = 90.
        if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
        {
            goldadd += gold;
        }

        if (bHero != null)
        {
            if (bHero.GetAtt(EAttID.EAID_OpenBoxGold_pct) > 0)
            {
                goldadd += (int)(gold * bHero.GetAtt(EAttID.EAID_OpenBoxGold_pct) * 0.01f);
            }
        }

        // Shows the total gold, base plus bonuses, as floating text above the tile.
        m_HudTextComponent.Add("G+" + (gold + goldadd), m_HudTextComponent.stayDuration + 0.1f, HeadTextColorType.Gold, false);
        Singleton<TeamData>.Instance.AddGold(gold+ goldadd);

        // Paying out goes back to searching, even on a finished tile; a forced payout is already
        // inside a change to another state, which it leaves to finish.
        if (!bforce)
            ChangeMapState(EMapState.MapState_search);
        // Counted for both normal boxes and map boxes.
        Singleton<GameData>.Instance.AddOpenBox();

        AudioTools.PlaySound("coin_drop1_soundpkg", 0.4f,1);
    }

    void OpenBox(bool bforce = false)
    {
        // Same gate as OpenMapBox, for the normal search box state.
        if (!bforce && mapState != EMapState.MapState_boxOpen)
        {
            return;
        }

        // Smaller than the map box: level * 4 plus 0 to a tenth of that, so at level 10, 40 plus 0
        // to 4.
        int gold = Singleton<Battlelogic>.Instance.GetLevel() * 4 + BattleFuncion.GetRandom(0, Singleton<Battlelogic>.Instance.GetLevel() * 4 / 10);

        int goldadd = 0;

        // Double gold and the hero's box-gold bonus stack on the base amount in the same way as in
        // OpenMapBox.
        if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
        {
            goldadd += gold;
        }

        if (bHero != null)
        {
            if (bHero.GetAtt(EAttID.EAID_OpenBoxGold_pct) > 0)
            {
                goldadd += (int)(gold * bHero.GetAtt(EAttID.EAID_OpenBoxGold_pct) * 0.01f);
            }
        }
        m_HudTextComponent.Add("G+" + (gold + goldadd), m_HudTextComponent.stayDuration+0.1f, HeadTextColorType.Gold, false);
        Singleton<TeamData>.Instance.AddGold(gold + goldadd);

        // Paying out a normal box sends the tile back to searching, unless the payout was forced.
        if (!bforce)
            ChangeMapState(EMapState.MapState_search);
        Singleton<GameData>.Instance.AddOpenBox();
        AudioTools.PlaySound("coin_drop1_soundpkg", 0.4f,1);
    }

    public virtual void Update()
    {
        if(bPause){
            return;
        }
        switch(mapState){
            case EMapState.MapState_null:
                break;
            case EMapState.MapState_search:
                funcbarTime -= Time.deltaTime;
                funcbar.value=funcbarTime/funcbarMaxTime;
                // NGUI's slider clamps its value to 0..1, so once funcbarTime goes negative the
                // value reads exactly 0.
                if(funcbar.value==0){
                    CheckSearchResult();
                }
                break;
            case EMapState.MapState_boxOpen:
                funcbarTime -= Time.deltaTime;
                funcbar.value = funcbarTime / funcbarMaxTime;
                if (funcbar.value == 0)
                {
                    // Pays out and, being unforced, goes back to searching.
                    OpenBox();
                }

                break;
            case EMapState.MapState_battle:
                // The Enemy drives the bar in battle, so no timer runs here.
                battleUpdate();
                break;
            case EMapState.MapState_checkHero:
                if (bHero == null)
                {
                    ChangeMapState(EMapState.MapState_null);
                }
                else
                {
                    // A dead hero keeps the tile in checkHero, and the check repeats every frame
                    // until the hero is alive.
                    if (!bHero.BDie())
                    {
                        ChangeMapState(EMapState.MapState_search);
                    }
                }
                break;
            case EMapState.MapState_MapBox:
                funcbarTime -= Time.deltaTime;
                funcbar.value = funcbarTime / funcbarMaxTime;
                // The progress bar hides once the box timer has run about a tenth of its time.
                if (funcbar.value < 0.9f)
                {
                    progressBar.gameObject.SetActive(false);
                }
                if (funcbar.value == 0)
                {
                    OpenMapBox();
                }
                break;
        }
    }

    void battleUpdate()
    {
        // Each frame until the enemy dies, enemy.Update runs the fight.
        if (enemy.BDie())
        {
            if (bHero != null)
            {
                // The kill-heal buff restores a tenth of max HP, truncated: 500 max HP heals 50.
                if (bHero.buffManager.BHaveBuffType(EBuffType.BuffType_KillEnemy_addHP))
                {
                    bHero.IncHp((int)(bHero.MaxHp*0.1f), bHero);
                }
            }

            if (mapprogress < 1)
            {
                // Past stage 10 each kill adds 0.2, so five kills finish the tile; earlier stages
                // add MapProgress_M_value.
                if (Singleton<Battlelogic>.Instance.stageID > 10)
                {
                    mapprogress += 0.2f;
                }else{
                    mapprogress += BattleConfig.MapProgress_M_value;
                }

                // Stored as a whole percentage, cut toward zero: 0.4 becomes 40.
                Singleton<MapData>.Instance.mapProgress[MapID] = (int)(mapprogress*100);

                progressBar.AimValue = mapprogress;
                if (mapprogress >= 1)
                {
                    // On completion, Battlelogic is told, the tile switches to the map box and
                    // shows its tip, and the return skips the switch back to search.
                    Singleton<Battlelogic>.Instance.MapItemLogicClear(this);
                    ChangeMapState(EMapState.MapState_MapBox);
                    ShowTaskOverEffect();
                    MainUI.Instance.UpdateAutoTaskEffect();
                    return;
                }
            }
            // A kill that leaves the tile incomplete, or one on an already complete tile, starts
            // the next search.
            ChangeMapState(EMapState.MapState_search);
        }
        else
        {
            enemy.Update();
        }

    }


    void ShowTaskOverEffect()
    {

        mapTrans.Find("taskovertip").gameObject.SetActive(true);

        TweenPosition tweenP = mapTrans.Find("taskovertip").gameObject.GetComponent<TweenPosition>();

        // Each tween is reset before it plays, so the tip animates again each time a tile
        // completes.
        tweenP.ResetToBeginning();
        tweenP.PlayForward();

        TweenAlpha tweenA = mapTrans.Find("taskovertip").gameObject.GetComponent<TweenAlpha>();

        tweenA.ResetToBeginning();
        tweenA.PlayForward();

        TweenAlpha tweenlabel = mapTrans.Find("taskovertip/Label").gameObject.GetComponent<TweenAlpha>();

        tweenlabel.ResetToBeginning();
        tweenlabel.PlayForward();
    }

    /// <summary>
    /// Returns the living units a skill from unit should hit, and an empty list for a type with no
    /// matching branch. Hero casters look across the whole Battlelogic.HeroList; other casters
    /// target heroes only.
    /// </summary>
    public virtual List<BUnitbase> GetSkillTarget(BUnitbase unit, ECastTargetType tType)
    {
        List<BUnitbase> list = new List<BUnitbase>();
        if (unit.unitType == EUnitType.Hero)
        {
            if (tType == ECastTargetType.ECTT_SingleEnemy)
            {
                // A single enemy is the caster's own linked enemy, if it is still alive.
                if (unit.Enemy != null && !unit.Enemy.BDie())
                {
                    list.Add(unit.Enemy);
                }
            }
            else if (tType == ECastTargetType.ECTT_AllEnemy)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    // Collects the living enemies of every hero, skipping duplicates, so an enemy
                    // linked to two heroes is hit once.
                    if (Singleton<Battlelogic>.Instance.HeroList[i].Enemy != null && !Singleton<Battlelogic>.Instance.HeroList[i].Enemy.BDie()
                        && !list.Contains(Singleton<Battlelogic>.Instance.HeroList[i].Enemy))
                    {
                        list.Add(Singleton<Battlelogic>.Instance.HeroList[i].Enemy);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_SingleFriend || tType == ECastTargetType.ECTT_randomFriend)
            {
                List<BUnitbase> anotherHerolist = new List<BUnitbase>();
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    // Picks one random living hero other than the caster; the list stays empty if
                    // no such hero exists.
                    if (!Singleton<Battlelogic>.Instance.HeroList[i].BDie() && Singleton<Battlelogic>.Instance.HeroList[i] != unit)
                    {
                        anotherHerolist.Add(Singleton<Battlelogic>.Instance.HeroList[i]);
                    }
                }
                if (anotherHerolist.Count > 0)
                {
                    list.Add(anotherHerolist[BattleFuncion.GetRandom(0, anotherHerolist.Count-1)]);
                }
            }
            else if (tType == ECastTargetType.ECTT_AllFriend)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    // Every living hero, caster included.
                    if (!Singleton<Battlelogic>.Instance.HeroList[i].BDie())
                    {
                        list.Add(Singleton<Battlelogic>.Instance.HeroList[i]);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_Self)
            {
                list.Add(unit);
            }
            else if (tType == ECastTargetType.ECTT_randomFriend)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    if (!Singleton<Battlelogic>.Instance.HeroList[i].BDie())
                    {
                        list.Add(Singleton<Battlelogic>.Instance.HeroList[i]);
                    }
                }
                if (list.Count > 0)
                {
                    BUnitbase picked = list[BattleFuncion.GetRandom(0, list.Count - 1)];
                    list.Clear();
                    list.Add(picked);
                }
            }
            else if (tType == ECastTargetType.ECTT_DieFriend)
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    // Only dead heroes, for effects aimed at fallen allies.
                    if (Singleton<Battlelogic>.Instance.HeroList[i].BDie())
                    {
                        list.Add(Singleton<Battlelogic>.Instance.HeroList[i]);
                    }
                }
            }
           

        }
        else
        {
            if (tType == ECastTargetType.ECTT_SingleEnemy )
            {
                // From the enemy side, a single target is this tile's hero, if it is alive.
                if(bHero != null && !bHero.BDie()){
                    list.Add(bHero);
                }
            }
            else if (tType == ECastTargetType.ECTT_AllEnemy )
            {
                for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
                {
                    // Every living hero across all tiles.
                    if (!Singleton<Battlelogic>.Instance.HeroList[i].BDie())
                    {
                        list.Add(Singleton<Battlelogic>.Instance.HeroList[i]);
                    }
                }
            }
            else if (tType == ECastTargetType.ECTT_Self)
            {
                list.Add(unit);
            }
        }
        return list;
    }
}
