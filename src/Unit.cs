/*
 * Wraps one game unit: a root transform, its model, a legacy Animation, and head-display UI made
 * of floating HUD text, a blood bar, and name and title labels. UpdateUnitState only advances
 * movement in the Move state. UpdateMoveState walks the waypoint list stored by StartMove, flips
 * facing through the root's x scale, and drops reached points. When the list is empty it returns
 * to Idle and StopMove runs the one-shot callback. Base and instance resources load through
 * ResourceManager, and counted completions fire a stored callback. ReleaseResource destroys the
 * created objects and sets isReleaseResource, which PlayAnimation checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unit : Life
{
    /// <summary>
    /// Current life state. setLifeState copies it into m_eunitStateLast before overwriting it, and
    /// UpdateUnitState switches on it.
    /// </summary>
    public ELifeState m_eUnitState;

    public bool isBoss = false;
    public float m_modelHeight;
    public Quaternion tempRotation;
    /// <summary>
    /// Completion callback stored by StartMove. StopMove clears it and then runs it, so it fires at
    /// most once per move.
    /// </summary>
    System.Action m_movebackAction;

    protected Animator m_Animator;

    /// <summary>
    /// Set to true only by the base Instance(). An override that does not call the base method
    /// leaves it false.
    /// </summary>
    public bool isInstanceOk = false;

    public HeroConfig resConfig;
    private Vector3 lastposition = new Vector3();
    private Unit m_target;

    /// <summary>
    /// Writes m_iUniqueID and m_eUnitType through the UID and UnitType properties. ModelTrans later
    /// copies UID into UnitMonoBehaviour, so UID must be set before a model is assigned.
    /// </summary>
    public Unit(int _UID, EUnitType _eType)
    {
        UID = _UID;
        UnitType = _eType;
    }

    public static string UNIT_COMMON_BASE = "modelbase_modelpkg";
    public static string UNIT_POINT = "point_modelpkg";
    public static string UNIT_HEAD_TEXT = "Text";
    public static string UNIT_HEAD_BLOODBAR = "BloodBar";
    public static string UNIT_HEAD_TITLE = "Title";
    public static string UNIT_HEAD_NAME = "Name";

    public float m_modelRadius = 0.5f;


    public virtual void Instance()
    {
        isInstanceOk = true;
    }
    //--------------------
    public void UpdateUnitState(float fCurrtime)
    {
        if (modelTransform == null)
        {
            return;
        }
        ELifeState state = getLifeState();
        switch (state)
        {
            case ELifeState.Idle:
                break;
            case ELifeState.Move:
                UpdateMoveState(fCurrtime);
                break;
        }
    }
    //-------------
    public bool isPlaying(string szAnimName)
    {
        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return true;
        }
        {
            return m_Animation.IsPlaying(szAnimName);
        }
    }


    public Unit AttackTarget
    {
        set { m_target = value; }
        get { return m_target; }
    }

    /// <summary>
    /// Keeps the previous state in m_eunitStateLast. Overrides that skip the base call lose that
    /// record.
    /// </summary>
    public virtual void setLifeState(ELifeState p_state)
    {
        m_eunitStateLast = m_eUnitState;

        m_eUnitState = p_state;


    }

    public ELifeState getLifeState()
    {
        return m_eUnitState;
    }



    /// <summary>
    /// One movement step. Example: Position (3,0,0) with next waypoint (1,0,0) gives a direction x
    /// of 2 &gt; 0, so SetLeft runs. With MoveSpeed 1 and a 0.02 s frame, the unit moves 0.02 units
    /// and MoveTowards never overshoots. When both x values are equal, the facing is left as it
    /// was.
    /// </summary>
    public virtual void UpdateMoveState(float fCurrtime)
    {
        // When the last waypoint is removed, the switch to Idle and the callback happen on the
        // next call, not in the same call.
        if (m_vMovePath.Count <= 0)
        {
            setLifeState(ELifeState.Idle);
            StopMove();
            return;
        }

        Vector3 vNextPos = m_vMovePath[0];
        Vector3 vDirection = Position - vNextPos;

        if (vDirection.x > 0)
        {
            SetLeft();
        }
        else if (vDirection.x < 0)
        {
            SetRight();
        }

        Position = Vector3.MoveTowards(Position, vNextPos, MoveSpeed * Time.deltaTime);

        // A waypoint counts as reached within 0.2 units on the XZ plane. Only the final waypoint
        // snaps exactly, so intermediate turns stay smooth.
        if (GlobalFunction.XZDistance(Position, vNextPos) < 0.2f)
        {
            if (m_vMovePath.Count <= 1)
                Position = vNextPos;
            m_vMovePath.RemoveAt(0);
        }
    }


    /// <summary>
    /// An empty list is ignored, and the current state and callback stay unchanged. The list is
    /// stored by reference and UpdateMoveState removes entries from it, so the caller's list is
    /// consumed as the unit moves.
    /// </summary>
    public void StartMove(List<Vector3> pathlist, System.Action moveBack = null)
    {
        if (pathlist.Count == 0)
            return;

        // An interrupted move still reports completion: StopMove runs the old callback before the
        // new one is stored.
        if (this.m_eUnitState == ELifeState.Move)
        {
            StopMove();
        }

        m_vMovePath = pathlist;

        m_movebackAction = moveBack;

        setLifeState(ELifeState.Move);
    }

    /// <summary>
    /// Idle is set before the callback runs. A callback that calls StartMove therefore finds the
    /// unit not in Move, and its new Move state is not overwritten afterwards.
    /// </summary>
    public void StopMove()
    {

        setLifeState(ELifeState.Idle);
        // The callback is cleared before it runs, so it fires once and may start a new move.
        System.Action moveBack = m_movebackAction;
        m_movebackAction = null;
        if (moveBack != null)
            moveBack();

    }

    /// <summary>
    /// Overwrites the root's whole scale. Heroes and other units use opposite signs, so this gives
    /// a hero x scale -1 and any other unit x scale 1, and resets y and z to 1.
    /// </summary>
    public void SetLeft()
    {
        if (this.UnitType == EUnitType.Hero)
            rootTransform.localScale = new Vector3(-1, 1, 1);
        else
            rootTransform.localScale = new Vector3(1, 1, 1);
    }

    public void SetRight()
    {
        if (this.UnitType == EUnitType.Hero)
            rootTransform.localScale = new Vector3(1, 1, 1);
        else
            rootTransform.localScale = new Vector3(-1, 1, 1);
    }

    /// <summary>
    /// Ignored after ReleaseResource. Names that are not clips on the Animation are skipped. The
    /// fade lasts ANIM_CROSS_TIME plus 0.3 s, which is longer than the fade in PlayAnim.
    /// </summary>
    public void PlayAnimation(string szAnimName)
    {
        if (this.isReleaseResource)
            return;
        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return;
        }
        if (m_Animation.GetClip(szAnimName))
        {
            m_Animation.CrossFade(szAnimName, GlobalVariable.ANIM_CROSS_TIME + 0.3f);
        }
    }

    /// <summary>
    /// Compares local x positions. Equal x falls through to SetLeft.
    /// </summary>
    public void FaceToUnit(Unit unit)
    {
        if (this.RootTrans.localPosition.x < unit.RootTrans.localPosition.x)
        {
            SetRight();
        }
        else
        {
            SetLeft();
        }
    }

    /// <summary>
    /// Only the first name is crossfaded. The rest go into m_PlaytAnimLst, which is cleared on
    /// every call. If the first name is not a clip, nothing plays but the rest are still stored.
    /// </summary>
    public void PlayAnim(params string[] szAnimName)
    {
        if (null == m_Animation || szAnimName == null || szAnimName.Length < 1)
        {
            return;
        }

        m_PlaytAnimLst.Clear();
        for (int i = 0; i < szAnimName.Length; ++i)
        {
            if (i == 0)
            {
                if (m_Animation.GetClip(szAnimName[i]))
                {
                    m_Animation.CrossFade(szAnimName[i], GlobalVariable.ANIM_CROSS_TIME);
                }
            }
            else
            {
                m_PlaytAnimLst.Add(szAnimName[i]);
            }
        }
    }

    /// <summary>
    /// A null or empty name stops every playing state on the Animation.
    /// </summary>
    public void StopAnim(string strAniName = "")
    {
        if (null == m_Animation)
        {
            return;
        }
        if (string.IsNullOrEmpty(strAniName))
        {
            m_Animation.Stop();
        }
        else
        {
            m_Animation.Stop(strAniName);
        }
    }

    /// <summary>
    /// Writes the playback position in seconds. Unlike GetAnimCurrTime, it does not check that the
    /// clip exists.
    /// </summary>
    public void SetAnimTime(string strAniName, float fTime)
    {
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
        {
            return;
        }
        m_Animation[strAniName].time = fTime;
    }

    public void SetAnimSpeed(string strAniName, float fSpeed)
    {
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
        {
            return;
        }
        m_Animation[strAniName].speed = fSpeed;
    }
    /// <summary>
    /// Starts the clip, then moves it to an offset clamped to the clip length. Example: a 1.5 s
    /// clip with fTime 2 starts at 1.5.
    /// </summary>
    public void PlayAnim(string strAniName, float fTime, bool bCrossfade = true)
    {
        if (null == m_Animation || string.IsNullOrEmpty(strAniName))
        {
            return;
        }

        // Without bCrossfade the clip switches at once, with no fade.
        m_Animation.CrossFade(strAniName, bCrossfade ? GlobalVariable.ANIM_CROSS_TIME : 0f);

        if (fTime > m_Animation[strAniName].length)
        {
            fTime = m_Animation[strAniName].length;
        }

        m_Animation[strAniName].time = fTime;
    }

    /// <summary>
    /// Returns 0 for an empty name, a missing Animation or an unknown clip, so 0 cannot tell
    /// "missing" from "at the start".
    /// </summary>
    public float GetAnimCurrTime(string szAnimName)
    {
        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation || null == m_Animation.GetClip(szAnimName))
        {
            return 0.0f;
        }

        return m_Animation[szAnimName].time;
    }

    /// <summary>
    /// Clip length in seconds, with the same 0 fallback as GetAnimCurrTime.
    /// </summary>
    public float GetAnimTime(string szAnimName)
    {
        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation || null == m_Animation.GetClip(szAnimName))
        {
            return 0.0f;
        }

        return m_Animation[szAnimName].length;
    }

    /// <summary>
    /// With no name, or a name that is not a clip, this reports whether any state is playing rather
    /// than returning false.
    /// </summary>
    public bool IsPlaying(string szAnimName = "")
    {
        if (null == m_Animation)
        {
            return false;
        }

        if (string.IsNullOrEmpty(szAnimName) || null == m_Animation.GetClip(szAnimName))
        {
            return m_Animation.isPlaying;
        }

        return m_Animation.IsPlaying(szAnimName);
    }

    /// <summary>
    /// Toggles every state on the Animation, not only the one currently playing.
    /// </summary>
    public void EnableAnim(bool bEnable)
    {
        if (null == m_Animation)
        {
            return;
        }

        foreach (AnimationState state in m_Animation)
        {
            state.enabled = bEnable;
        }
    }


    //HeadText
    private const int MAX_TEXT_POS = 3;
    //索引  0  中间说话   1 左侧说话   2  右侧说话
    private Vector2[] mHeadTextBias = new Vector2[] { new Vector2(0.0f, 0.0f), new Vector2(-0.6f, 0), new Vector2(0.6f, 0) };

    public Transform m_HeadText;
    public HUDText m_HudTextComponent;
    private GameObject m_HudTextObj;
    /// <summary>
    /// Instantiates the HUD prefab under a new wrapper object named after the UID. A UIFollowTarget
    /// on the wrapper tracks the head bind point with the game camera. ReleaseResource destroys the
    /// HUD component's parent, which is this wrapper.
    /// </summary>
    private void CreateHudTextComponent()
    {
        // If the prefab is not loaded yet, no component is made. Callers then skip their text and
        // try again on their next call.
        if (ResourceManager.Instance.GetResource(GlobalVariable.HudTextName) == null)
        {
            return;
        }
        m_HudTextObj = GameObject.Instantiate(ResourceManager.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;
        if (null != m_HudTextObj)
        {

            m_HudTextComponent = m_HudTextObj.GetComponent<HUDText>();

            // The wrapper copies the HUD prefab's layer, so anything that selects objects by layer
            // treats both the same.
            GameObject ut = new GameObject();
            ut.transform.localPosition = Vector3.zero;
            ut.transform.localScale = new Vector3(1f, 1f, 1f);
            ut.layer = m_HudTextObj.layer;
            ut.name = UID.ToString() + "_blood";


            m_HudTextObj.transform.localPosition = Vector3.zero;
            m_HudTextObj.transform.localScale = new Vector3(1f, 1f, 1f);
            m_HudTextObj.transform.parent = ut.transform;

            UIFollowTarget ft = ut.AddComponent<UIFollowTarget>();

            if (ft == null)
                return;

            // A missing head bind point is only logged. The follower still gets a null target.
            if (getBindPoint(GlobalVariable.V_UNIT_HEAD_POINT) == null)
            {
                Debug.LogError("AddHeadTextInfo   getBindPoint==null "); 
            }
          
            ft.target = getBindPoint(GlobalVariable.V_UNIT_HEAD_POINT);
            ft.m_ChildTxtObj = m_HudTextObj;
            ft.gameCamera = GlobalScripts.Instance.mGameCamera.gameObject.GetComponent<Camera>();

        }
    }

    /// <summary>
    /// Needs m_HeadText to be non-null, even though the text is drawn by the HUD component. That
    /// component is created on the first call.
    /// </summary>
    public void AddHeadText(HeadTextColorType colorType, string text)
    {

        if (m_HeadText == null)
        {
            return;
        }

        if (m_HudTextComponent == null)
        {
            CreateHudTextComponent();
        }

        if (null != m_HudTextComponent)
        {

            m_HudTextComponent.Add(text, m_HudTextComponent.stayDuration, colorType,false);
        }


    }


   





    /// <summary>
    /// Picks a colour and text from the level and the sign of the value. Example: HP with -30 gives
    /// DecHp and "-30", and with bBig it gives DecRage instead. HP with 50 gives AddHp and "50",
    /// with no plus sign. Miss uses the Miss colour and a fixed prefix for either sign.
    /// </summary>
    public void AddHeadTextInfo(EHeroHeadTextLevel eLevel, int iValue = 0, bool bBig = false, bool bCamp=true)
    {
        if (m_HeadText == null)
        {
            return;
        }

        string _StrHead = bBig ? string.Empty : string.Empty;

        HeadTextColorType type =  HeadTextColorType.AddHp  ;


        if (iValue < 0)
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    if (bBig)
                    {
                        type=HeadTextColorType.DecRage;
                    }
                    else
                    {
                        type=HeadTextColorType.DecHp;
                    }
                    break;
                case EHeroHeadTextLevel.Miss:
                    type=HeadTextColorType.Miss;
                    _StrHead = "闪避";
                    break;
            }
        }
        else
        {
            switch (eLevel)
            {
                case EHeroHeadTextLevel.HP:
                    type = HeadTextColorType.AddHp;
                    break;
                case EHeroHeadTextLevel.Miss:
                    type = HeadTextColorType.Miss;
                    _StrHead = "闪避";
                    break;
            }
        }

        // The number is appended only when it is nonzero, so an HP entry with 0 adds empty text.
        _StrHead += iValue != 0? iValue.ToString(): string.Empty;



        if (m_HudTextComponent == null)
        {
            CreateHudTextComponent();
        }


        if (null != m_HudTextComponent)
        {

            m_HudTextComponent.Add(_StrHead, m_HudTextComponent.stayDuration, type,false);
        }
    }



    private void AddHeadBubble(string msg)
    {

    }



    private UISprite m_BloodBar;
    private UISprite m_BloodBarBG;
    private GameObject m_BloodBarObj;
    /// <summary>
    /// fPercent is written directly as the sprite fill fraction and is not divided by 100, so 0.5
    /// fills half the bar.
    /// </summary>
    public void SetBloodBar(float fPercent)
    {
        if (null != m_BloodBar)
        {
            m_BloodBar.fillAmount = fPercent;
        }
    }

    public void VisibleBloodBar(bool bVis)
    {
        if (null != m_BloodBarObj)
        {
            m_BloodBarObj.SetActive(bVis);
        }
    }

    public enum EBloodBarType
    {
        Enemy,
        EnemyBoss,
        Friend,
        ControlHero
    }



    /// <summary>
    /// Each sized case keeps the background 2 units wider and taller than the fill: 78 in 80 for
    /// Enemy, 108 in 110 for Friend and ControlHero. EnemyBoss changes only the sprite and keeps
    /// whatever size was set before.
    /// </summary>
    public void SetBloodBarColor(EBloodBarType type)
    {
        if (null != m_BloodBar)
        {

            switch (type)
            {
                case EBloodBarType.Enemy:

                    m_BloodBar.spriteName = "jindutiao_zhandou_08";
                    m_BloodBar.height = 8;
                    m_BloodBar.width = 78;
                    m_BloodBarBG.height = 10;
                    m_BloodBarBG.width = 80;

                    break;
                case EBloodBarType.EnemyBoss:
                    m_BloodBar.spriteName = "jindutiao_zhandou_08";
                    break;
                case EBloodBarType.Friend:
                    m_BloodBar.height = 8;
                    m_BloodBar.width = 108;
                    m_BloodBarBG.height = 10;
                    m_BloodBarBG.width = 110;
                    m_BloodBar.spriteName = "jindutiao_zhandou_09";
                    break;
                case EBloodBarType.ControlHero:
                    m_BloodBar.height = 8;
                    m_BloodBar.width = 108;
                    m_BloodBarBG.height = 10;
                    m_BloodBarBG.width =110;
                    m_BloodBar.spriteName = "jindutiao_zhandou_07";
                    break;
            }
           
        }
    }



    private UILabel m_NameLab;
    private UILabel m_TitleLab;
    //可见姓名
    public void VisibleName(bool bVisible)
    {
        if (null != m_NameLab)
        {
            m_NameLab.gameObject.SetActive(bVisible);
        }
    }


    //头顶
    public void VisibleTitle(bool bVisible)
    {
        if (null != m_TitleLab)
        {
            m_TitleLab.gameObject.SetActive(bVisible);
        }
    }

    //设置姓名
    public void SetName(string szName)
    {
        if (null != m_NameLab)
        {
            m_NameLab.text = szName;
        }
    }

    public string GetName()
    {
        if (null != m_NameLab)
        {
            return m_NameLab.text;
        }
        return string.Empty;
    }

    public void SetNameColor(Color color)
    {
        if (null != m_NameLab)
        {
            m_NameLab.color = color;
        }
    }
    public void SetNameSize(int size)
    {
        if (null != m_NameLab)
        {
            m_NameLab.fontSize = size;
        }
    }
    /// <summary>
    /// A null title becomes an empty string, so the label is cleared rather than left unchanged.
    /// </summary>
    public void ResetTitle(string title)
    {
        if (title != null)
        {
            SetTitle(title);
        }
        else
        {
            SetTitle(string.Empty);
        }
    }

    /// <summary>
    /// Captures the first nonzero y passed to SetHeadInfoPosition. A y of 0 leaves it at 0, so a
    /// later call captures again.
    /// </summary>
    float lastheight = 0f;

    /// <summary>
    /// Places the name 0.05 and the blood bar 0.22 above y and keeps their x and z. Example: y 1
    /// puts them at 1.05 and 1.22. Both labels and the blood bar object must exist, because there
    /// are no null checks.
    /// </summary>
    public void SetHeadInfoPosition(float y)
    {
        if (lastheight == 0f)
        {
            lastheight = y;
        }
        Vector3 pos1 = m_TitleLab.transform.localPosition;
        pos1 = m_NameLab.transform.localPosition;
        m_NameLab.transform.localPosition = new Vector3(pos1.x, y + 0.05f, pos1.z);
        pos1 = m_BloodBarObj.transform.localPosition;
        m_BloodBarObj.transform.localPosition = new Vector3(pos1.x, y + 0.22f, pos1.z);
    }
    //设置称号
    public void SetTitle(string szName)
    {
        if (null != m_TitleLab)
        {
            m_TitleLab.text = szName;
        }
    }

    //设置称号和名字是否看向摄像机
    public void SetNameTitleLookCam(bool IsLook)
    {
        LookAtCamera cam = m_NameLab.GetComponent<LookAtCamera>();
        if (cam != null)
        {
            if (IsLook)
            {
                cam.enabled = true;
            }
            else
            {
                cam.enabled = false;
                cam.transform.eulerAngles = new Vector3(0, 0, 0);
                cam.transform.localRotation = Quaternion.identity;
            }
        }

        cam = m_TitleLab.GetComponent<LookAtCamera>();
        if (cam != null)
        {
            if (IsLook)
            {
                cam.enabled = true;
            }
            else
            {
                cam.enabled = false;
                cam.transform.eulerAngles = new Vector3(0, 0, 0);
                cam.transform.localRotation = Quaternion.identity;
            }
        }
    }

    //设置名称颜色
    public void SetNameColor(Color col, Color outLineColor)
    {
        if (null != m_NameLab)
        {
            m_NameLab.color = col;
            m_NameLab.effectColor = outLineColor;
        }
    }

    #region  unit struct
    protected int m_iUniqueID;
    protected int m_iResID;
    protected EUnitType m_eUnitType;
    protected int m_camp;

    /// <summary>
    /// Each load phase keeps its own callback, parameter and completion counter, so base and
    /// instance loads can be in flight together.
    /// </summary>
    protected ResourceLoadFinish m_LoadBaseCallback;
    protected object m_LoadBaseCallbackParam;
    protected int m_iLoadBaseCount;

    protected ResourceLoadFinish m_LoadInstanceCallback;
    protected object m_LoadInstanceCallbackParam;
    protected int m_iLoadInstanceCount;

    /// <summary>
    /// Backing for Position, Rotation, Scale and RootTrans. When it is null, those getters return
    /// fallbacks and the setters do nothing.
    /// </summary>
    protected Transform rootTransform = null;
    public Transform modelTransform;//模型节点
    public Transform VHeadPoint = null;//头上绑定点
    public Transform VFootPoint = null;//脚上绑定点
    public Transform VBodyPoint = null;//中间位置绑定点
    //特效绑定点
    public Transform AttackEffectPoint = null;
    protected List<string> m_PlaytAnimLst = new List<string>();

    /// <summary>
    /// Waypoints in the root's local space, because Position uses localPosition. They are consumed
    /// from the front.
    /// </summary>
    public List<Vector3> m_vMovePath = new List<Vector3>();

    /// <summary>
    /// Units per second, because the step is scaled by Time.deltaTime.
    /// </summary>
    public float MoveSpeed = 1.0f;

    protected ELifeState m_eunitStateLast;

    protected Animation m_Animation;
    protected List<string> m_szBaseResList = new List<string>();//基础资源
    protected List<string> m_szInstanceResList = new List<string>();//实例化完成根据选择的模型进行加载

    public float m_modelScale = 1f;
    /// <summary>
    /// Instantiated copy of an animation package. InitAnimation copies clips from it into
    /// m_Animation.
    /// </summary>
    GameObject animObj = null;
    /// <summary>
    /// Set by ReleaseResource. PlayAnimation returns early once it is true.
    /// </summary>
    public bool isReleaseResource = false;

    /// <summary>
    /// Each name is passed to ResourceManager.ReleaseResource, and the list is emptied during
    /// ReleaseResource.
    /// </summary>
    public List<string> otherResourceList = new List<string>();

    #endregion

    #region unit attr
    public int UID
    {
        set { m_iUniqueID = value; }
        get { return m_iUniqueID; }
    }


    /// <summary>
    /// A value above 0 delays the instance-load callback by 0.15 s times this value. Example: 4
    /// gives 0.6 s.
    /// </summary>
    public int MonsterIndex = 0; //用于是怪上阵依次加载

    public int Camp
    {
        set { m_camp = value; }
        get { return m_camp; }
    }
    public int ResID
    {
        set { m_iResID = value; }
        get { return m_iResID; }
    }
    public EUnitType UnitType
    {
        set { m_eUnitType = value; }
        get { return m_eUnitType; }
    }

    public Vector3 tempPosition = Vector3.zero;
    /// <summary>
    /// Local position of the root. Without a root, the getter returns tempPosition and the setter
    /// does nothing, so tempPosition changes only through direct writes.
    /// </summary>
    public virtual Vector3 Position
    {
        set
        {
            if (null != rootTransform)
            {
                rootTransform.localPosition = value;
            }
        }
        get
        {
            if (null != rootTransform)
            {
                return rootTransform.localPosition;
            }
            else
            {
                return tempPosition;
            }
        }
    }
    /// <summary>
    /// Uses world rotation, while Position and Scale use local values.
    /// </summary>
    public virtual Quaternion Rotation
    {
        set
        {
            if (null != rootTransform)
            {
                rootTransform.rotation = value;
            }
        }
        get
        {
            if (null != rootTransform)
            {
                return rootTransform.rotation;
            }
            else
            {
                return Quaternion.identity;
            }
        }
    }
    /// <summary>
    /// Returns a zero vector when there is no root.
    /// </summary>
    public virtual Vector3 Scale
    {
        set
        {
            if (null != rootTransform)
            {
                rootTransform.localScale = value;
            }
        }
        get
        {
            if (null != rootTransform)
            {
                return rootTransform.localScale;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }
    public virtual Transform RootTrans
    {
        set
        {
            rootTransform = value;
        }
        get
        {
            return rootTransform;
        }
    }

    /// <summary>
    /// Looked up by name. getBindPoint returns null for any name not present, and ReleaseResource
    /// empties it.
    /// </summary>
    Dictionary<string, Transform> m_BindPoint = new Dictionary<string, Transform>();

    public Transform getBindPoint(string bindName)
    {
        if (m_BindPoint.ContainsKey(bindName))
        {
            return m_BindPoint[bindName];
        }
        return null;
    }

    /// <summary>
    /// Scans the descendants that GetComponentsInChildren returns, which by default excludes
    /// inactive objects. Entries with the same name as check, including check itself, are skipped.
    /// It returns the first name match in that order, or null.
    /// </summary>
    public Transform findChildTransform(Transform check, string name)
    {
        if (check == null)
            return null;

        Transform[] trans = check.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            if (check.name == t.name)
                continue;

            if (t.name == name)
            {
                return t;
            }

            findChildTransform(t, name);

        }

        return null;
    }
    /// <summary>
    /// The setter makes sure the model carries a UnitMonoBehaviour whose OwnerUID equals the
    /// current UID. A later UID change is not copied to it.
    /// </summary>
    public Transform ModelTrans
    {
        set
        {
            modelTransform = value;
            if (null != modelTransform)
            {
                UnitMonoBehaviour ub = modelTransform.GetComponent<UnitMonoBehaviour>();
                if (null != ub)
                {
                    ub.OwnerUID = UID;
                }
                else
                {
                    ub = modelTransform.gameObject.AddComponent<UnitMonoBehaviour>();
                    ub.OwnerUID = UID;
                }
            }
        }
        get
        {
            return modelTransform;
        }
    }
    #endregion

    #region  released resource
    /// <summary>
    /// Stops the state and animation first, then sets isReleaseResource so later PlayAnimation
    /// calls are ignored. The destroyed root is dropped so Position falls back to tempPosition. The
    /// instance resource list is cleared, but the base list is kept.
    /// </summary>
    public virtual void ReleaseResource(bool bReleaseBaseResource = true)
    {
        setLifeState(ELifeState.None);
        if (m_Animation != null) m_Animation.Stop();

        isReleaseResource = true;

        if (null != RootTrans)
        {
            GameObject.Destroy(RootTrans.gameObject);
            RootTrans = null;
        }

        if (m_HudTextComponent != null)
        {
            GameObject.Destroy(m_HudTextComponent.gameObject.transform.parent.gameObject);
        }


        //实例化的资源
        m_szInstanceResList.Clear();

        if (m_HudTextObj != null)
        {
            GameObject.Destroy(m_HudTextObj);
        }


        m_BindPoint.Clear();
        ReleaseAni();

        for (int i = 0; i < otherResourceList.Count; i++)
        {
            ResourceManager.Instance.ReleaseResource(otherResourceList[i]);
        }
        otherResourceList.Clear();
    }

    #endregion

    #region  load resource
    /// <summary>
    /// Resets the counter and stores the callback before issuing requests. Each completion comes
    /// back through LoadBaseResourceCallBack. With an empty list, no request is made and this path
    /// never invokes the callback.
    /// </summary>
    protected virtual void LoadBaseResources(ResourceLoadFinish callback, object param)
    {

        m_iLoadBaseCount = 0;
        m_LoadBaseCallback = callback;
        m_LoadBaseCallbackParam = param;

        for (int i = 0; i < m_szBaseResList.Count; ++i)
        {
            ResourceManager.Instance.CreateResource(m_szBaseResList[i], new AssetLoadFinish(LoadBaseResourceCallBack), null);
        }
    }
    public virtual void LoadInstanceResources(ResourceLoadFinish callback, object param)
    {
        m_iLoadInstanceCount = 0;
        m_LoadInstanceCallback = callback;
        m_LoadInstanceCallbackParam = param;
        #region 实例化的资源

        for (int i = 0; i < m_szInstanceResList.Count; ++i)
        {

            ResourceManager.Instance.CreateResource(m_szInstanceResList[i], new AssetLoadFinish(LoadInstanceResourceCallBack), null);

        }
        #endregion
    }

    /// <summary>
    /// Counts completions and fires the stored callback on the one that brings the count to the
    /// list size. Example: with 3 resources, the third completion fires it.
    /// </summary>
    protected void LoadBaseResourceCallBack(int resid, object param)
    {
        if (m_szBaseResList != null)
        {
            if (++m_iLoadBaseCount >= m_szBaseResList.Count)
            {
                if (m_LoadBaseCallback != null)
                {
                    m_LoadBaseCallback(m_LoadBaseCallbackParam);
                }
            }
        }
    }

    /// <summary>
    /// With MonsterIndex at 0 or below, the callback fires at once. Otherwise a timer fires it
    /// after 0.15 s times MonsterIndex, and the timer disposes of itself first. Both paths then
    /// null the callback, so later completions skip it.
    /// </summary>
    protected void LoadInstanceResourceCallBack(int resid, object param)
    {
        ++m_iLoadInstanceCount;
        if (m_iLoadInstanceCount >= m_szInstanceResList.Count)
        {
            if (m_LoadInstanceCallback != null)
            {
                if (MonsterIndex <= 0)
                {
                    m_LoadInstanceCallback(m_LoadInstanceCallbackParam);

                    m_LoadInstanceCallback = null;
                }
                else
                {
                    Singleton<TimerManager>.Instance.Schedule(0.15f * MonsterIndex, delegate(Timer timer)
                    {
                        Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                        m_LoadInstanceCallback(m_LoadInstanceCallbackParam);
                        m_LoadInstanceCallback = null;
                    }, true);

                }
            }
        }
    }

    public void InitAnimation(string name)
    {
    }
    /// <summary>
    /// Lazily instantiates the package, then copies the clip whose state name matches onto
    /// m_Animation at layer 0. m_Animation must already exist. If the package is not loaded, the
    /// name is logged, a load is requested, and its completion calls this method again.
    /// </summary>
    protected void InitAnimation(string anipkg, string name)
    {
        if (animObj == null)
        {
            LoadAniGameObject(anipkg);
        }
        if (animObj != null)
        {
            Animation animacom = animObj.GetComponent<Animation>();
            if (null != animacom)
            {
                foreach (AnimationState animstate in animacom)
                {
                    if (animstate.name == name)
                    {
                        animstate.layer = 0;
                        m_Animation.AddClip(animstate.clip, animstate.clip.name);
                        break;
                    }

                }
            }
        }
        else
        {
            Debug.LogError("anipkg  error  name="+ anipkg); 
            ResourceManager.Instance.CreateResource(anipkg, delegate(int id, object param)
            {
                InitAnimation(anipkg, name);

            });
        }

    }
    //初始化角色动作
    public void InitAnimData(int iSkillID)
    {
    }

    /// <summary>
    /// Records the package name and instantiates a copy. On a miss, animObj stays null, so
    /// InitAnimation takes its load branch.
    /// </summary>
    private void LoadAniGameObject(string name)
    {
        aniName = name;
        Object obj = ResourceManager.Instance.GetResource(name);
        if (null != obj)
        {
            animObj = GameObject.Instantiate(obj) as GameObject;
        }
        else
        {
            Debug.LogError(" ResourceManager.Instance.GetResource  null "+name); 
        }

    }
    string aniName = string.Empty;
    /// <summary>
    /// Nulls animObj after destroying it, so the next InitAnimation instantiates a fresh copy.
    /// </summary>
    protected void ReleaseAni()
    {
        if (animObj != null)
        {
            GameObject.Destroy(animObj);
            animObj = null;
        }
    }


    #endregion
}
