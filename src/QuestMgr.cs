/*
 * Owns the quest table and the player's quest state. Init loads QuestData keyed by code;
 * RefreshNewQuest, run from Update while no popup is open, offers at most one eligible quest per
 * call by creating a QuestItem row in QList and opening the start popup. QuestComplete records a
 * code and opens the end popup on its first call, and removes the row on later calls. Codes live
 * in QuestList, QuestTempList and QuestCompleteList, live rows in NowQuestList, and Save and Load
 * keep them in ES2 tags.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class QuestMgr : Manager<QuestMgr>
{
    public List<string> BuffDataFiles;
    protected Dictionary<int, QuestData> types;
    protected Loader<QuestData> loader;

    /// <summary>
    /// Candidate codes for offers. QuestTempList is assigned this same list object, so removing an
    /// offered code from one removes it from both.
    /// </summary>
    public List<int> QuestList;
    public List<int> QuestTempList;
    public List<int> QuestCompleteList;
    /// <summary>
    /// Row objects of the accepted, unfinished quests, in offer order; their count is shown on QBtn
    /// and is what SaveQuestData writes.
    /// </summary>
    public LinkedList<GameObject> NowQuestList = new LinkedList<GameObject>();

    public GameObject QuestItemPre;

    public GameObject QuestStartUI;
    public GameObject QuestEndUI;

    public GameObject QList;
    public GameObject QuestPanel;

    public GameObject QBtn;
    public Text QBtntext;

    /// <summary>
    /// Builds the code-to-quest table from every file in BuffDataFiles; a code repeated across
    /// files throws, because skipDuplicates is false.
    /// </summary>
    protected override void Init()
    {
        types = new Dictionary<int, QuestData>();
        Debug.Log("스트립트 초기화 : QuestData");
        if (BuffDataFiles != null)
        {
            foreach (string dataFile in BuffDataFiles)
            {

                LoadQuestDataFromResource(dataFile, false);

            }
        }

        initialised = true;
    }

    public void AddQuest(GameObject item)
    {
    }

    public void QuestComplete(int index)
    {
        // Codes above the number of loaded quests are ignored; for example, with 40 quests, code
        // 41 returns here without saving.
        if (index > GetCount())
            return;
        if (IsQuestComplete(index) == false)
        {
            Debug.Log(index);
            QuestCompleteList.Add(index);

            QuestData data = GetQuestData(index);
            QuestEndUI.GetComponent<QuestEndUI>().SetComplete(index, Manager<StringMgr>.GetInstance().GetString(data.EndTalk),
                data.Character, data.RewardType, data.RewardNum);
        }
        else
        {
            // The quest is already done, so its row is removed from the scroll and from the active
            // list; break stops the foreach before it walks the changed list.
            foreach (GameObject item in NowQuestList)
            {
                if (item.GetComponent<QuestItem>().nQuestCode == index)
                {
                    Manager<QuestMgr>.GetInstance().DeleteItemScroll(index);
                    NowQuestList.Remove(item);
                    break;
                }
            }

        }
        SaveQuestData();
    }

    public bool IsQuestComplete(int index)
    {
        bool bIsComplete = false;

        for (int i = 0; i < QuestCompleteList.Count; ++i)
        {
            if (QuestCompleteList[i] == index)
                bIsComplete = true;
        }

        return bIsComplete;
    }

    public bool IsAlreadyAccept(int index)
    {
        bool bIsAccepted = false;

        foreach (GameObject item in NowQuestList)
        {
            if (item != null)
                if (item.GetComponent<QuestItem>().nQuestCode == index) bIsAccepted = true;
        }

        return bIsAccepted;
    }



    public void UpdateNowQuestList()
    {
        // Iterates a copy, because SetQuestItem can reach QuestComplete, which may remove entries
        // from NowQuestList. Each row adds 91 to QList's height and is reparented without keeping
        // its world position.
        foreach (GameObject item in NowQuestList.ToList())
        {
            QList.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 91);

            item.transform.SetParent(QList.transform, false);
            item.GetComponent<QuestItem>().SetQuestItem(item.GetComponent<QuestItem>().nQuestCode, item.GetComponent<QuestItem>().nNowNum);
        }

        // After growing, the list is moved by its rect's corner position with x negated;
        // DeleteItemScroll repeats this after shrinking.
        Vector2 value = QList.GetComponent<RectTransform>().rect.position;

        value.x *= -1.0f;
        QList.GetComponent<RectTransform>().transform.Translate(value);
    }

    void ResetScroll()
    {
        int Num = QList.transform.childCount;

        for (int i = 0; i < Num; ++i)
        {
            GameObject row = QList.transform.GetChild(i).gameObject;
            Destroy(row);
        }
    }


    public void DeleteItemScroll(int index)
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // valid for the whole loop. Each matching row shrinks QList by the same 91 that adding a
        // row grew it.
        int Num = QList.transform.childCount;

        for (int i = 0; i < Num; ++i)
        {
            GameObject row = QList.transform.GetChild(i).gameObject;

            if (row.GetComponent<QuestItem>().nQuestCode == index)
            {
                QList.GetComponent<RectTransform>().sizeDelta -= new Vector2(0, 91);

                Vector2 value = QList.GetComponent<RectTransform>().rect.position;

                value.x *= -1.0f;
                QList.GetComponent<RectTransform>().transform.Translate(value);
                Destroy(row);
            }
        }
    }

    public void RefreshNewQuest()
    {
        // An empty temp list is pointed back at QuestList itself rather than copied.
        if (this.QuestTempList.Count == 0)
        {
            this.QuestTempList = this.QuestList;
        }

        for (int i = 0; i < this.QuestTempList.Count; i++)
        {
            // Codes already shown as rows are skipped. The first remaining code that passes the
            // checks below is offered, and the loop ends after it.
            if (IsAlreadyAccept(this.QuestTempList[i])) continue;

            QuestData data = this.GetQuestData(this.QuestTempList[i]);

            // Rank-up quests wait until UserInfo.Rank reaches data.Num (for example, Num 5 stays
            // hidden at rank 4) and are never offered again once done.
            if (data.Type == (int)QUESTTYPE_NEW.RANK_UP)
            {
                if (IsQuestComplete(data.Code)) continue;
                else if (data.Num > Manager<UserInfo>.GetInstance().Rank)
                    continue;
            }
            // Quest-clear quests treat data.Num as the code of a prerequisite quest and wait until
            // that code is in the completed list.
            if (data.Type == (int)QUESTTYPE_NEW.CLEAR_QUEST)
            {
                if (IsQuestComplete(data.Code))
                    continue;

                if (IsQuestComplete(data.Num) == false)
                    continue;
            }
            // ADD

            GameObject newQuestItem = Instantiate(QuestItemPre);

            newQuestItem.transform.SetParent(QList.transform, false);

            newQuestItem.GetComponent<QuestItem>().SetQuestItem(this.QuestTempList[i], 0);
            NowQuestList.AddLast(newQuestItem);
            QList.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 91);

            this.QuestStartUI.GetComponent<QuestStartUI>().SetQuestStartUI(Manager<StringMgr>.GetInstance().GetName(data.Character)
                , data.Character, Manager<StringMgr>.GetInstance().GetString(data.StartTalk), data.RewardType, data.RewardNum);

            // Removes the offered code from QuestTempList and, through the shared list, from
            // QuestList.
            this.QuestTempList.Remove(this.QuestTempList[i]);
            // The start popup has already raised UICount, so Update stops offering until
            // ClickAccept lowers it and asks for the next quest.
            this.QuestStartUI.SetActive(true);

            SaveQuestData();

            break;
        }
    }

    /// <summary>
    /// If QuestList still holds codes, QuestTempList is simply pointed at it. Otherwise QuestList
    /// is rebuilt by looking up codes 1 through the table count; for example, 30 loaded quests
    /// tries codes 1 to 30 and adds each one that exists.
    /// </summary>
    public void CheckQuestForRankAndNext()
    {
        if (this.QuestList.Count != 0)
        {
            this.QuestTempList = this.QuestList;
            return;
        }

        this.QuestList.Clear();

        for (int i = 1; i < this.GetCount() + 1; i++)
        {
            var data = this.GetQuestData(i);

            if (data == null)
                continue;

            this.QuestList.Add(data.Code);
        }

        this.QuestTempList = this.QuestList;
    }

    // SAVE
    public void SaveQuestData()
    {
        // Completed codes go to the tags 0COMQINDEX, 1COMQINDEX and so on, with the count under
        // COMQINDEX_MAXCOUNT. LoadQuestData reads only indices below that count, so extra tags
        // left by longer earlier saves are ignored.
        int cnt = 0;
        for (int i = 0; i < QuestCompleteList.Count; ++i)
        {
            ES2.Save(QuestCompleteList[i], Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + i + "COMQINDEX");
            cnt++;
        }

        ES2.Save(cnt, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=COMQINDEX_MAXCOUNT");
        Manager<DataMgr>.GetInstance().SaveFile.QuestCompleteList = QuestCompleteList;

        cnt = 0;
        // Active quests are written in NowQuestList order as code and progress pairs, with their
        // count under INDEX_MAXCOUNT.
        foreach (GameObject item in NowQuestList)
        {
            QuestItem quest = item.transform.gameObject.GetComponent<QuestItem>();
            ES2.Save(quest.nQuestCode, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + cnt + "INDEX");
            ES2.Save(quest.nNowNum, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + cnt + "INDEX_NOW");
            cnt++;
        }
        ES2.Save(cnt, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=INDEX_MAXCOUNT");
    }

    public void LoadQuestData()
    {
        int nCount = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=COMQINDEX_MAXCOUNT");

        // Loaded codes are appended to whatever QuestCompleteList already holds.
        for (int i = 0; i < nCount; ++i)
        {
            QuestCompleteList.Add(ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + i + "COMQINDEX"));

        }

        nCount = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=INDEX_MAXCOUNT");

        for (int i = 0; i < nCount; ++i)
        {
            int code = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + i + "INDEX");
            int nowNum = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + i + "INDEX_NOW");

            // Rows are created at the prefab's position and filled; UpdateNowQuestList then
            // parents them under QList, grows it, and fills each row again.
            GameObject questItem = Instantiate(QuestItemPre, QuestItemPre.gameObject.transform.position, Quaternion.identity);
            questItem.GetComponent<QuestItem>().SetQuestItem(code, nowNum);
            NowQuestList.AddLast(questItem);
        }

        UpdateNowQuestList();
    }

    public void SaveQuestDataCLOUD()
    {
        // Adopts the completed list from DataMgr's save file, writes it to the local tags, and
        // stores zero active quests.
        QuestCompleteList = Manager<DataMgr>.GetInstance().SaveFile.QuestCompleteList;

        int cnt = 0;
        for (int i = 0; i < QuestCompleteList.Count; ++i)
        {
            ES2.Save(QuestCompleteList[i], Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=" + i + "COMQINDEX");
            cnt++;
        }

        ES2.Save(cnt, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=COMQINDEX_MAXCOUNT");

        cnt = 0;
        ES2.Save(cnt, Application.persistentDataPath + "/Save/Texture" + 3 + ".txt?tag=INDEX_MAXCOUNT");
    }


    /// <summary>
    /// True when the code is a loaded quest; nothing else is checked.
    /// </summary>
    public virtual bool CanBuildBuilding(int buildingTypeId)
    {

        if (types.ContainsKey(buildingTypeId))
        {

            return true;

        }
        return false;

    }

    public virtual void LoadQuestDataFromResource(string dataFile, bool skipDuplicates)
    {

        if (loader == null)
        {

            loader = new Loader<QuestData>();

        }


        List<QuestData> quests = loader.Load(dataFile);


        foreach (QuestData quest in quests)
        {

            // Dictionary.Add throws on a code that is already present. With skipDuplicates the
            // later entry is dropped and the first kept; otherwise the exception is rethrown.
            try
            {

                types.Add(quest.Code, quest);

            }
            catch (System.Exception e)
            {
                if (!skipDuplicates)
                {

                    throw e;

                }
            }

        }


    }


    public virtual QuestData GetQuestData(int id)
    {

        if (types.ContainsKey(id))
        {

            return types[id];

        }

        return null;



    }




    public virtual int GetCount()
    {

        return types.Count();

    }


    void Update()
    {
        // Nothing below runs until the tutorial step has passed the tutorial's step count.
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            return;

        QBtntext.text = NowQuestList.Count.ToString();

        if (NowQuestList.Count == 0)
        {
            RectTransform rt = QuestPanel.GetComponent<RectTransform>();
            // With no active quests, a panel exactly 446 tall is resized to height -1280 about its
            // pivot; for example, pivot y 0.5 moves offsetMin.y up and offsetMax.y down by 863
            // each. The new height no longer matches 446, so this runs once.
            if (QuestPanel.GetComponent<RectTransform>().rect.height == 446)
            {
                Vector2 size = rt.rect.size;
                Vector2 deltaSize = new Vector2(rt.rect.width, -1280) - size;

                rt.offsetMin = rt.offsetMin - new Vector2(deltaSize.x * rt.pivot.x, deltaSize.y * rt.pivot.y);
                rt.offsetMax = rt.offsetMax + new Vector2(deltaSize.x * (1f - rt.pivot.x), deltaSize.y * (1f - rt.pivot.y));
            }

            QBtn.gameObject.SetActive(false);

        }
        else
        {
            QBtn.gameObject.SetActive(true);
        }

        if (Manager<MenuInfo>.GetInstance().UICount == 0)
        {
            RefreshNewQuest();
        }
    }

    /// <summary>
    /// Adds bonusCount to every active row of the given quest type and saves after each match; rows
    /// whose type UpdateNum recomputes overwrite this on their next frame.
    /// </summary>
    public void QuestCheck(int type, int bonusCount)
    {
        foreach (GameObject item in NowQuestList)
        {
            if (item != null)
            {
                if (item.GetComponent<QuestItem>().type == type)
                {
                    item.GetComponent<QuestItem>().nNowNum += bonusCount;
                    SaveQuestData();
                }
            }
        }
    }

    /// <summary>
    /// Same as QuestCheck, but a row must also have goalfacility equal to cubeindex.
    /// </summary>
    public void QuestGoldGetCheck(int type, int cubeindex, int bonusCount)
    {
        foreach (GameObject item in NowQuestList)
        {
            if (item != null)
            {
                if (item.GetComponent<QuestItem>().type == type && item.GetComponent<QuestItem>().goalfacility == cubeindex)
                {
                    item.GetComponent<QuestItem>().nNowNum += bonusCount;
                    SaveQuestData();
                }
            }
        }
    }
}
