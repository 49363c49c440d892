/*
 * Lazily created singleton that opens the battle panel; when the panel wakes, it starts the
 * battle, forwards per-frame updates to Battlelogic and plays looping music.
 */
using UnityEngine;

public class BattleUI : UILogicBase {
	static private BattleUI _instance;
	public BattleUI()
	{
		
	}
	static public BattleUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BattleUI();
			}
			return _instance;
		}
	}
	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.BattleUI);
	}
	public override void Awake (UIMonoBehaviourBase uibase)
	{
		base.Awake (uibase);
		Singleton<Battlelogic>.Instance.InitBattle ();
		// Battle logic advances through the panel's update hook rather than its own.
		mono.UpdateAction = Update;

		AudioTools.PlayMusic ("bg_dungeon_soundpkg" , 0.3f , true);
	}
	void Update()
	{
		Singleton<Battlelogic>.Instance.Update ();
	}
	/// <summary>
	/// 设置关卡
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetStage(int num)
	{
		// Returns quietly when no panel transform is set.
		if (transform == null) {
			return;
		}
		transform.Find ("TR/stage/0/Label").gameObject.GetComponent<UILabel> ().text = Language.GetLanguage(Language.fuben) + ":" + num;
	}
}
