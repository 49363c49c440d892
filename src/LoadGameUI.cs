/*
 * Shows four save slots, each backed by a file named from TeamData.FileName plus the slot number 1
 * to 4. Drawing a filled slot loads its file into the shared TeamData singleton and then reads the
 * heroes and map back out, so the last filled slot stays loaded in TeamData afterwards. A header
 * toggle swaps filled slots between their load button and a delete button, and each delete asks
 * for confirmation. Picking a filled slot loads it and switches to the main game after a fade;
 * picking an empty slot opens team creation.
 */
using System;
using UnityEngine;

public class LoadGameUI : UILogicBase
{
    static LoadGameUI _instance;
    public static LoadGameUI Instance
    {
        get
        {
            if (_instance == null) _instance = new LoadGameUI();
            return _instance;
        }
    }
    /// <summary>
    /// True while the slots show delete buttons; shanchuClick flips it along with the header
    /// caption.
    /// </summary>
    private bool deleteState;
	/// <summary>
	/// The slot last chosen in CundangClick, from 1 to 4, set whether or not that slot has a save.
	/// </summary>
	public int SelectTeamIndex;
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.LoadGameUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        this.deleteState = false;
        GameObject item1 = transform.Find("info/item").gameObject;
        Transform grid = transform.Find("info/Grid");
        bool bIsSave = false;
        for (int i = 1; i <= 4; i++)
        {
            GameObject go = GameObject.Instantiate(item1) as GameObject;
            go.transform.parent = grid;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i, false);
            if(FileUtils.FileExists(path))
            {
                // SetTeamInfo reads from TeamData, so this slot must be loaded into it first.
                Singleton<TeamData>.Instance.TeamIndex=i;
                Singleton<TeamData>.Instance.Load();
                this.SetTeamInfo(go.transform, i);
                bIsSave = true;
            }
            else
            {
                this.SetLoadNull(go.transform, i);
            }
            mono.AddClick(go.transform.Find("Sprite1/Button").gameObject, CundangClick);
            // The slot number is attached to both buttons so the handlers get it back with
            // GetButtonID rather than from the object name.
            mono.SetButtonID(go.transform.Find("Sprite1/Button").gameObject, i);
            mono.AddClick(go.transform.Find("Sprite2/Button").gameObject, shanchuComfim);
            mono.SetButtonID(go.transform.Find("Sprite2/Button").gameObject, i);
        }
        item1.SetActive(false);
        grid.GetComponent<UIGrid>().repositionNow = true;
        if (bIsSave == false)
        {
            // With no saves at all, the delete toggle is hidden and gets no click handler.
            transform.Find("B/info/Sprite1").gameObject.SetActive(false);
        }
        else
        {
            mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, shanchuClick);
        }
    }
    private void shanchuComfim(GameObject go)
    {
        int index = mono.GetButtonID(go);
        MessageBoxUI.Instance.OpenMassageConfim(Language.GetLanguage(Language.quedingshangchuncundangma), state =>
        {
            if(state)
            {
                string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + index, false);
                FileUtils.DeleteFile(path);
                // The slot is redrawn as empty, which also hides its delete button.
                this.SetLoadNull(transform.Find("info/Grid/" + index), index);
            }
        });
    }
    private void shanchuClick(GameObject go)
    {
        bool bIsSave = false;
        // Checks the disk again on every click, since deletions may have emptied every slot since
        // Awake.
        for (int i = 1; i <= 4; i++)
        {
            string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i, false);
            if (FileUtils.FileExists(path))
            {
                bIsSave = true;
                break;
            }
        }
        if (bIsSave == false)
        {
            deleteState = false;
            transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "删除";
        }

        else
        {
            // Entering delete mode swaps the load button for the delete button on each slot that
            // has a file, and leaving it swaps them back; empty slots are left alone.
            if (deleteState == false)
            {
                transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "取消删除";
                deleteState = true;
                for (int i = 1; i <= 4; i++)
                {
                    string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i, false);
                    if (FileUtils.FileExists(path))
                    {
                        transform.Find("info/Grid/" + i + "/Sprite2").gameObject.SetActive(true);
                        transform.Find("info/Grid/" + i + "/Sprite1").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                deleteState = false;
                transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "删除";
                for (int i = 1; i <= 4; i++)
                {
                    string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i, false);
                    if (FileUtils.FileExists(path))
                    {
                        transform.Find("info/Grid/" + i + "/Sprite2").gameObject.SetActive(false);
                        transform.Find("info/Grid/" + i + "/Sprite1").gameObject.SetActive(true);
                    }
                }
            }
        }

    }
    private void CundangClick(GameObject go)
    {
        int index = mono.GetButtonID(go);
		SelectTeamIndex = index;
        string path = FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + index, false);
        if (FileUtils.FileExists(path))
        {
            Singleton<TeamData>.Instance.TeamIndex = index;
            Singleton<TeamData>.Instance.Load();
            //页面切黑,读完档再进入主线
            ChangeDayEffectUI.Instance.Open(2f);
            // The timer disposes its own tick the first time it fires, so the switch runs once,
            // half a second into the 2 second fade.
            Singleton<TimerManager>.Instance.Schedule(0.5f, timer =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                MainUI.Instance.Open();
                BattleUI.Instance.Open();
                CloseUI();
                LoginUI.Instance.CloseUI();
                // Reports the slot number as the TalkingData account id.
                TalkingDataManager.GetInstance().TDSetAccount(index.ToString());
            },true);

        }
        else
        {
            // An empty slot starts team creation instead of loading.
            TeamUI.Instance.Open(true);
        }
    }
    private void SetLoadNull(Transform trans,int index)
    {
        trans.Find("Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.cundang) + index + ":" + Language.GetLanguage(Language.kong);
        // An empty slot hides its hero row and moves its single button to a fixed spot, captioned
        // with the chuangjian text.
        trans.Find("Grid/").gameObject.SetActive(false);
        trans.Find("Sprite1").localPosition = new Vector3(0, -47, 0);
        trans.Find("Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.chuangjian);
        trans.Find("Sprite1").gameObject.SetActive(true);
        trans.Find("Sprite2").gameObject.SetActive(false);
    }
    private void SetTeamInfo(Transform trans,int index)
    {
        trans.Find("Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.cundang) + index + ":"+Language.GetLanguage(Language.fuben)+Singleton<MapData>.Instance.mapID;
        trans.Find("Sprite1").gameObject.SetActive(true);
        trans.Find("Sprite2").gameObject.SetActive(false);
        for (int i = 0; i < 4;i++ )
        {
            // Fills up to four hero cells; a cell is hidden when the team has fewer heroes or that
            // hero's index is negative.
            if (i < Singleton<TeamData>.Instance.HeroDataList.Count && Singleton<TeamData>.Instance.HeroDataList[i].index >= 0)
            {
                var tex = trans.Find("Grid/" + i + "/Texture").gameObject.GetComponent<UITexture>();

                // Uses the same "a_iconpkg" icon variant as the talent screen.
                mono.SetUITexture(tex, Singleton<TeamData>.Instance.HeroDataList[i].GetIcon().Replace("_iconpkg", "a_iconpkg"));
                trans.Find("Grid/" + i + "/Label").gameObject.GetComponent<UILabel>().text = "Lv." + Singleton<TeamData>.Instance.HeroDataList[i].Level;
            }
            else
            {
                trans.Find("Grid/" + i ).gameObject.SetActive(false);
            }
        }
    }
    private void Close(GameObject obj)
    {
        CloseUI();
    }
}
