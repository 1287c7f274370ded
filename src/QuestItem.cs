/*
 * Drives one row of the active quest list: it stores the quest's code, type, target and progress,
 * shows the title, objective text, face and a progress gauge, and toggles a speech cloud.
 * SetQuestItem fills it from QuestMgr's table, and Update then re-reads progress every frame
 * through UpdateNum. Either method hands the quest to QuestMgr.QuestComplete once progress reaches
 * the goal. All rows share QList's ToggleGroup, and ClickBtn and Update open and close the cloud
 * from the toggle state.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour
{
    public int nQuestCode;
    public int nFaceIndex;
    public int nMaxNum;
    /// <summary>
    /// Progress value: SetQuestItem and UpdateNum overwrite it from UserInfo for BUILDING, CUBE and
    /// RANK quests, so only the other types keep what the caller or QuestMgr.QuestCheck stores.
    /// </summary>
    public int nNowNum;

    public Text Title;
    public Text Msg;
    public Text GuageText;
    public Image Guage;
    public GameObject FaceImg;
    public GameObject Cloud;

    /// <summary>
    /// True while the cloud is shown, so Update fires the Close trigger once when the toggle turns
    /// off instead of every frame.
    /// </summary>
    bool bShow;



    /// <summary>
    /// Copied from QuestData by SetQuestItem: the quest kind, the target value, and the building or
    /// cube index that progress is read for.
    /// </summary>
    public int type;
    public int goal;
    public int goalfacility;

    public void UpdateNum()
    {
        switch (type)
        {
            case (int)QUESTTYPE.NONE:
                {
                }
                break;
            case (int)QUESTTYPE.BUILDING:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(goalfacility);
                }
                break;
            case (int)QUESTTYPE.CUBE:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().GetCubeDataLevelFromIndex(goalfacility);
                }
                break;
            case (int)QUESTTYPE.GET_CHIP:
                {
                }
                break;
            case (int)QUESTTYPE.RANK:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().Rank;
                }
                break;
            case (int)QUESTTYPE.GET_RANK:
                {
                }
                break;
            case (int)QUESTTYPE.GET_GIRL:
                {
                }
                break;
        }

        // The gauge fill is progress over goal; for example, 3 of 5 gives 0.6 and the text "3 /
        // 5".
        Guage.fillAmount = (float)nNowNum / (float)goal;
        GuageText.text = nNowNum.ToString() + " / " + goal.ToString();

        // Joining QList's ToggleGroup lets only one row be on at a time; turning a row off is what
        // makes its Update close its cloud.
        GetComponent<Toggle>().group = Manager<QuestMgr>.GetInstance().QList.GetComponent<ToggleGroup>();

        // This runs every frame once the goal is met. The first QuestComplete call records the
        // quest and opens the end popup, and a later one removes this row from NowQuestList and
        // destroys it.
        if (nNowNum >= goal)
        {
            Manager<QuestMgr>.GetInstance().QuestComplete(nQuestCode);
        }

        //SET MSG
        QuestData data = Manager<QuestMgr>.GetInstance().GetQuestData(nQuestCode);

        // Title and objective text are rebuilt every frame from the quest table. String ids 701 to
        // 705 pick the objective wording for each type, with the facility name appended for
        // building, cube and chip quests; other types keep their previous text.
        Title.text = Manager<StringMgr>.GetInstance().GetString(data.QuestTitle);

        if (data.QuestType == (int)QUESTTYPE.BUILDING)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(701) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.CUBE)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(702) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.GET_CHIP)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(703) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.RANK)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(704);
        }
        else if (data.QuestType == (int)QUESTTYPE.GET_RANK)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(705);
        }

    }

    /// <summary>
    /// Fills the row for quest code with starting progress now, then applies the same progress
    /// read, gauge, toggle group and completion check as UpdateNum. QuestMgr calls it for new
    /// offers, loaded saves and list rebuilds.
    /// </summary>
    public void SetQuestItem(int code, int now)
    {
        nQuestCode = code;
        nNowNum = now;
        QuestData data = Manager<QuestMgr>.GetInstance().GetQuestData(nQuestCode);

        Title.text = Manager<StringMgr>.GetInstance().GetString(data.QuestTitle);
       
        type = data.QuestType;
        goal = data.QuestNum;
        goalfacility = data.QuestFacility;
        FaceImg.GetComponent<Image>().sprite =  Manager<ReturnShopImg>.GetInstance().GetFaceSmall(data.Character);
        nMaxNum = data.Num;
        if (data.QuestType == (int)QUESTTYPE.BUILDING)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(701) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.CUBE)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(702) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.GET_CHIP)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(703) + " " + Manager<StringMgr>.GetInstance().GetFString(data.QuestFacility);
        }
        else if (data.QuestType == (int)QUESTTYPE.RANK)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(704);
        }
        else if (data.QuestType == (int)QUESTTYPE.GET_RANK)
        {
            Msg.text = Manager<StringMgr>.GetInstance().GetString(705);
        }

        switch (type)
        {
            case (int)QUESTTYPE.NONE:
                {
                }
                break;
            case (int)QUESTTYPE.BUILDING:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(goalfacility);
                }
                break;
            case (int)QUESTTYPE.CUBE:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().GetCubeDataLevelFromIndex(goalfacility);
                }
                break;
            case (int)QUESTTYPE.GET_CHIP:
                {
                }
                break;
            case (int)QUESTTYPE.RANK:
                {
                    nNowNum = Manager<UserInfo>.GetInstance().Rank;
                }
                break;
            case (int)QUESTTYPE.GET_RANK:
                {
                }
                break;
            case (int)QUESTTYPE.GET_GIRL:
                {
                }
                break;
        }

        Guage.fillAmount = (float)nNowNum / (float)goal;
        GuageText.text = nNowNum.ToString() + " / " + goal.ToString();

        GetComponent<Toggle>().group = Manager<QuestMgr>.GetInstance().QList.GetComponent<ToggleGroup>();

        if (nNowNum >= goal)
        {
            Manager<QuestMgr>.GetInstance().QuestComplete(nQuestCode);
        }
    }

    public void ClickBtn()
    {
        // Only opening is handled here; the cloud closes in Update once the toggle is off.
        if (GetComponent<Toggle>().isOn)
        {
            bShow = true;
            Cloud.gameObject.SetActive(true);

            Cloud.GetComponent<Animator>().SetTrigger("Pop");
        }
    }

    void Update()
    {
        if (!GetComponent<Toggle>().isOn && bShow)
        {
            bShow = false;
            Cloud.GetComponent<Animator>().SetTrigger("Close");
        }

        // Progress is refreshed every frame, so changes in UserInfo show on the gauge without any
        // callback.
        UpdateNum();
    }
}
