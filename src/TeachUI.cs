/*
 * Shows a step-by-step tutorial panel that hides MainUI while it is open. Each press of the button
 * moves to the next of the eight tips in tipinfo. The tip text fades in through a restarted
 * TweenAlpha, and the button is hidden briefly between steps. After the last tip, MainUI is shown
 * again and the panel closes.
 */
using UnityEngine;

public class TeachUI : UILogicBase
{
    private static TeachUI _instance;
    int tipindex;
    /// <summary>
    /// The titles hard-code "/8", so this array must keep exactly eight entries or the counter will
    /// be wrong.
    /// </summary>
    string[] tipinfo = new string[]{
        "欢迎来到[[u]英雄探险队[-]]",
        "英雄会自动探索所在区域",
        "探索过程中运气好会发现宝箱奥",
        "击杀怪物可获得经验和金币",
        "探索进度条满后，该区域探索完成，及时拖拽英雄去新的区域探索",
        "每一个副本都有一只Boss，挑战 Boss完成，可进入下一副本",
        "不同英雄组合，会产生不同效果",
        "祝君游戏愉快，有任何问题可通过QQ群100000000反馈，谢谢"
        };
    //构造函数
    public TeachUI()
    {

    }

    //获取单列实例
    public static TeachUI Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new TeachUI();
            }
            return _instance;
        }
    }

    //创建面板
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.TeachUI);
    }
    /// <summary>
    /// 覆写awake，给mono变量赋值，单击添加
    /// </summary>
    /// <param name="uibase"></param>
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        MainUI.Instance.Hide();
        //添加单击监听
        mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, Next);

        tipindex = 0;
        transform.Find("info/titleLabel").gameObject.GetComponent<UILabel>().text = "教程[" + (tipindex + 1) + "/8]";
        transform.Find("info/Label").gameObject.GetComponent<UILabel>().text = string.Empty;
        inittip(tipindex);

        // Counts each time the tutorial is opened, whether or not it is finished.
        Singleton<GameData>.Instance.TeachIndex++;
    }

    void Next(GameObject go)
    {

        tipindex++;
        // Pressing on the last tip, index 7, moves the index to 8, which equals the length, so the
        // tutorial ends instead of reading past the array.
        if (tipindex >= tipinfo.Length)
        {
            MainUI.Instance.Show();
            CloseUI();
        }
        else
        {
            inittip(tipindex);
            // The button is hidden for 0.8 seconds so a quick double press cannot skip a tip while
            // it is still fading in.
            transform.Find("B/info/Sprite1").gameObject.SetActive(false);
            mono.BehaviourInvoke(() => {
                transform.Find("B/info/Sprite1").gameObject.SetActive(true);
            }, 0.8f);
        }

    }

    void inittip(int index)
    { 
        TweenAlpha ta=transform.Find("info/Label").gameObject.GetComponent<TweenAlpha>();
        // Restarting the tween from its start makes every tip fade in again. The text itself is
        // swapped 0.1 seconds later, and the same tip goes into both Label and its child Label.
        ta.ResetToBeginning();
        ta.PlayForward();
        mono.BehaviourInvoke(() =>{ 
            transform.Find("info/titleLabel").gameObject.GetComponent<UILabel>().text = "教程[" + (index + 1) + "/8]";
            transform.Find("info/Label").gameObject.GetComponent<UILabel>().text = tipinfo[index];
            transform.Find("info/Label/Label").gameObject.GetComponent<UILabel>().text = tipinfo[index];
        }, 0.1f);



    }

}
