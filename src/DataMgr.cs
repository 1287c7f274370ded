/*
 * Saves and restores game state with ES2 tagged entries in numbered files under
 * persistentDataPath/Save: file 0 holds user state, file 1 holds per-slot building data, file 2
 * holds sound volumes, and file 5 holds a single BB value. Save methods copy live values from
 * UserInfo, TimeMgr, TutorialMgr, StringMgr, CubeManager and OptionMenu into SaveFile and then
 * write them. Load methods read the tags back into SaveFile and push them into those managers. The
 * CLOUD variants work only on SaveFile: the CLOUD saves write what SaveFile already holds, and the
 * CLOUD loads apply SaveFile without reading any file, so other code must fill SaveFile first.
 * Loading buildings tears down the world before it recreates buildings, then NPCs, then calls
 * UserInfo.Initialize.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DataMgr : Manager<DataMgr>
{
    /// <summary>
    /// In-memory copy of every saved value. Save methods fill it before writing, load methods fill
    /// it before applying it, and the CLOUD methods use it as their only source.
    /// </summary>
    public SaveForm SaveFile;
    public SaveConstForm SaveConstFile;
    /// <summary>
    /// Holds the OptionMenu component that is read for volumes and updated with the last-save label
    /// and the level-and-gold summary after saves and loads.
    /// </summary>
    public GameObject OptionObj;
    public GameObject timestring;
    /// <summary>
    /// Set to false at the end of SaveConstState, LoadConstState and LoadConstStateCLOUD; nothing
    /// in this class sets it to true.
    /// </summary>
    public bool bLoading;
    /// <summary>
    /// Reused buffer that SaveConstState clears, refills and then assigns to SaveFile.ConstList.
    /// Because it is the same list object, the next SaveConstState call also empties
    /// SaveFile.ConstList before rebuilding it.
    /// </summary>
    public List<SaveConstForm> tmpConstList;

    //퀘스트 완료 리스트
    public List<int> lQuestCompleteList;
    //수행중인 퀘스트 리스트
    public LinkedList<GameObject> lNowQuestList;

    /// <summary>
    /// Overlay objects toggled by StartLoading. BackUpCover is the shared backdrop, and SavingCover
    /// or LoadingCover is shown on top of it.
    /// </summary>
    public GameObject BackUpCover;
    public GameObject SavingCover;
    public GameObject LoadingCover;

    float Elsptime;
    // Use this for initialization
    void Start()
    {
        // These lists are created in Start rather than at declaration, so code that touches them
        // before Start has run finds them null.
        tmpConstList = new List<SaveConstForm>();

        lQuestCompleteList = new List<int>();
        lNowQuestList = new LinkedList<GameObject>();

        Elsptime = 0f;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// With show true, this turns on the backdrop plus one cover chosen by type: 0 shows the saving
    /// cover, 1 shows the loading cover, and any other value shows only the backdrop. It does not
    /// hide the other cover, so two show calls with types 0 and 1 leave both visible. With show
    /// false, all three are hidden whatever type is.
    /// </summary>
    public void StartLoading(bool show,int type)
    {
        if(show)
        {
            BackUpCover.gameObject.SetActive(true);

            switch (type)
            {
                case 0:
                    SavingCover.gameObject.SetActive(true);
                    break;
                case 1:
                    LoadingCover.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

        }
        else
        {
            SavingCover.gameObject.SetActive(false);
            LoadingCover.gameObject.SetActive(false);
            BackUpCover.gameObject.SetActive(false);
        }
    }


    public void SaveByuljum(int i)
    {
        // The path resolves to persistentDataPath + "/Save/Texture5.txt?tag=BB"; the ES2 "?tag="
        // suffix selects a named entry inside that file.
        ES2.Save(i, Application.persistentDataPath + "/Save/Texture" + 5 + ".txt" + "?tag=BB");
    }

    public void LoadByuljum()
    {
    }


    /// <summary>
    /// Refreshes and writes only the Gold entry of file 0, so this is a cheap save after a gold
    /// change; the other user-state tags keep their last written values.
    /// </summary>
    public void SaveGold()
    {
        SaveFile.Gold = Manager<UserInfo>.GetInstance().Gold;
        ES2.Save(SaveFile.Gold, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Gold");
    }

    public void SaveCash()
    {
        SaveFile.Cash = Manager<UserInfo>.GetInstance().Cash;
        ES2.Save(SaveFile.Cash, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Cash");
    }

    /// <summary>
    /// Pulls both volumes from the OptionMenu and stores them under the sfxvol and bgmvol tags of
    /// file 2, which LoadOption reads back.
    /// </summary>
    public void SaveOption()
    {
        SaveFile.sfxvol = OptionObj.GetComponent<OptionMenu>().sfxvol;
        SaveFile.bgmvol = OptionObj.GetComponent<OptionMenu>().bgmvol;

        ES2.Save(SaveFile.sfxvol, Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=sfxvol");
        ES2.Save(SaveFile.bgmvol, Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=bgmvol"); 
    }

    /// <summary>
    /// Both volumes are read first, and each is then given to UserInfo and to the OptionMenu.
    /// Applysound runs last so that it sees the values that were just loaded.
    /// </summary>
    public void LoadOption()
    {
        SaveFile.sfxvol = ES2.Load<float>(Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=sfxvol");
        SaveFile.bgmvol = ES2.Load<float>(Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=bgmvol");

        Manager<UserInfo>.GetInstance().sfxVol = SaveFile.sfxvol;
        Manager<UserInfo>.GetInstance().bgmVol = SaveFile.bgmvol;

        OptionObj.GetComponent<OptionMenu>().SaveFX(SaveFile.sfxvol);
        OptionObj.GetComponent<OptionMenu>().SaveVol(SaveFile.bgmvol);

        Manager<UserInfo>.GetInstance().Applysound();
    }

    /// <summary>
    /// Writes SaveFile's volumes without reading the OptionMenu, so whatever values other code
    /// placed in SaveFile are written as they are.
    /// </summary>
    public void SaveOptionCLOUD()
    {
        ES2.Save(SaveFile.sfxvol, Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=sfxvol");
        ES2.Save(SaveFile.bgmvol, Application.persistentDataPath + "/Save/Texture" + 2 + ".txt" + "?tag=bgmvol"); 
    }

    /// <summary>
    /// Writes the same sixteen file-0 tags as SaveUserState, but does not refresh SaveFile from the
    /// managers, does not update the SaveLastTime PlayerPrefs key, and does not touch the
    /// OptionMenu labels.
    /// </summary>
    public void SaveUserStateCLOUD()
    {
        ES2.Save(SaveFile.ID, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=ID");
        ES2.Save(SaveFile.Rank, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Rank");
        ES2.Save(SaveFile.Cash, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Cash");
        ES2.Save(SaveFile.Gold, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Gold");
        ES2.Save(SaveFile.Exp, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Exp");
        ES2.Save(SaveFile.WorldLevel, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldLevel");
        ES2.Save(SaveFile.SaveTime, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=SaveTime");
        ES2.Save(SaveFile.WorldTime, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldTime");
        ES2.Save(SaveFile.UserInfoString, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=UserInfoString");
        ES2.Save(SaveFile.TutorialStep, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=TutorialStep");
        ES2.Save(SaveFile.Langindex, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Langindex");
        ES2.Save(SaveFile.BuilingName, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=BuilingName");
        ES2.Save(SaveFile.nowProfit, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowProfit");
        ES2.Save(SaveFile.nowCost, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowCost");
        ES2.Save(SaveFile.depress, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=depress");
        ES2.Save(SaveFile.totalcleannum, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=totalcleannum");      
    }

    /// <summary>
    /// Each ConstList entry is written under a slot number equal to its position in the list, not
    /// its cube index: the third entry goes to tags such as "2OnlyIndex" and "2Level". The x_size
    /// tag is written as the constant 1, and no maxcount or "ii" tags are written. Slots at or
    /// beyond the list's length are not touched.
    /// </summary>
    public void SaveConstStateCLOUD()
    {
        Elsptime = Time.realtimeSinceStartup;
        int i = 0;
        foreach (SaveConstForm data in SaveFile.ConstList)
        {
            FacilityData tmpdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(data.Onlyindex);

            ES2.Save(data.Onlyindex, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "OnlyIndex");
            ES2.Save(data.Index, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "index");
            ES2.Save(data.Level, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "Level");
            ES2.Save(1, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "x_size");
            ES2.Save(data.Passtime, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "passtime");
            ES2.Save(data.Clean, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "nowclean");

            // Logs only entries whose building code is nonzero, which are the entries a later load
            // turns into buildings.
            if (data.Index != 0)
                Debug.Log("tmp.Index : " + data.Index + "   only : " + data.Onlyindex);

            i++;
        }
    }



    /// <summary>
    /// Copies the current values from the managers into SaveFile, writes them all to file 0, and
    /// then refreshes the OptionMenu's last-save and summary labels. LoadUserState reads these tags
    /// in the same form.
    /// </summary>
    public void SaveUserState()
    {
        Elsptime = Time.realtimeSinceStartup;
        SaveFile.ID = Manager<UserInfo>.GetInstance().Cash;
        SaveFile.Rank = Manager<UserInfo>.GetInstance().Rank;
        SaveFile.Cash = Manager<UserInfo>.GetInstance().Cash;
        SaveFile.Gold = Manager<UserInfo>.GetInstance().Gold;
        SaveFile.Exp = Manager<UserInfo>.GetInstance().Exp;
        SaveFile.WorldLevel = Manager<UserInfo>.GetInstance().WorldLv;
        // This is the timestamp read on load for the offline-time credit and the daily bonus. It
        // goes to PlayerPrefs, not to the ES2 file, so it lives apart from the rest of the save.
        // It is written in the invariant culture, so a change of the device's locale can still read it.
        PlayerPrefs.SetString("SaveLastTime", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // This is a display label that is shown in the options menu and loaded back as a string;
        // the offline-time calculation parses the PlayerPrefs timestamp instead of this.
        SaveFile.SaveTime = System.DateTime.Now.ToString("LAST SAVE yyyy / MM / dd   hh:mm:ss");
        SaveFile.WorldTime = Manager<TimeMgr>.GetInstance().DeltaTime;
        // Builds a summary such as "LV " + rank + two spaces + the gold text from
        // GetThousandCommaText + " GOLD" for the options menu.
        SaveFile.UserInfoString = "LV " + SaveFile.Rank + "  " + Manager<UserInfo>.GetInstance().GetThousandCommaText(Manager<UserInfo>.GetInstance().Gold) + " GOLD";
        SaveFile.TutorialStep = Manager<TutorialMgr>.GetInstance().nTutorialStep;
        SaveFile.Langindex = Manager<StringMgr>.GetInstance().nLangIndex;
        SaveFile.BuilingName = Manager<UserInfo>.GetInstance().BuilingName;
        SaveFile.nowProfit  = Manager<UserInfo>.GetInstance().nowProfit;
        SaveFile.nowCost = Manager<UserInfo>.GetInstance().nowCost;
        SaveFile.depress = Manager<UserInfo>.GetInstance().depression;
        SaveFile.totalcleannum = (int)Manager<UserInfo>.GetInstance().totalcleannum;

        ES2.Save(SaveFile.ID, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=ID");
        ES2.Save(SaveFile.Rank, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Rank");
        ES2.Save(SaveFile.Cash, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Cash");
        ES2.Save(SaveFile.Gold, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Gold");
        ES2.Save(SaveFile.Exp, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Exp");
        ES2.Save(SaveFile.WorldLevel, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldLevel");
        ES2.Save(SaveFile.SaveTime, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=SaveTime");
        ES2.Save(SaveFile.WorldTime, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldTime");
        ES2.Save(SaveFile.UserInfoString, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=UserInfoString");
        ES2.Save(SaveFile.TutorialStep, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=TutorialStep");
        ES2.Save(SaveFile.Langindex, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Langindex");
        ES2.Save(SaveFile.BuilingName, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=BuilingName");
        ES2.Save(SaveFile.nowProfit, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowProfit");
        ES2.Save(SaveFile.nowCost, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowCost");
        ES2.Save(SaveFile.depress, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=depress");
        ES2.Save(SaveFile.totalcleannum, Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=totalcleannum");

        // The chained assignment stores the save label in OptionMenu.CloudString and shows it in
        // CloudSaveString in a single statement.
        OptionObj.GetComponent<OptionMenu>().CloudSaveString.text = OptionObj.GetComponent<OptionMenu>().CloudString = SaveFile.SaveTime;
        OptionObj.GetComponent<OptionMenu>().CloudUserInfo.text = SaveFile.UserInfoString;
    }

    /// <summary>
    /// Writes the six slot tags of a single cube under its CubeList key. If the key is absent
    /// nothing is written, so that slot's tags keep whatever an earlier save left there. Each tag
    /// repeats the dictionary lookup and the GetComponent call.
    /// </summary>
    public void SaveConst(int CubeIndex)
    {
        Elsptime = Time.realtimeSinceStartup;
        if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(CubeIndex))
        {
            //OnlyIndex
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().Onlyindex, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "OnlyIndex");
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().nCode, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "index");
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().level, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "Level");
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().x_size, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "x_size");
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().Passtime, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "passtime");
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().nowclean, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "nowclean");
        }
    }

    /// <summary>
    /// Writes only the passtime tag of the slot, taking the value from the cube's CubeData
    /// component.
    /// </summary>
    public void SaveConstTime(int CubeIndex, float Passtime)
    {
        Elsptime = Time.realtimeSinceStartup;
        if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(CubeIndex))
        {
            ES2.Save(Manager<CubeManager>.GetInstance().CubeList[CubeIndex].GetComponent<CubeData>().Passtime, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + CubeIndex + "passtime");
        }
    }

    /// <summary>
    /// Looks for cubes whose Onlyindex equals CubeForm's and writes CubeForm's fields into that
    /// cube's slot key. Only keys from 0 up to CubeList.Count - 1 are checked, and every match in
    /// that range is written.
    /// </summary>
    public void SaveConstStateOne(CubeData CubeForm)
    {
        CubeData tmp;

        for (int i = 0; i < Manager<CubeManager>.GetInstance().CubeList.Count; i++)
        {
            //효율을 위해서  큐브가 있는 부분만 참조시킨다.
            if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(i))
            {
                tmp = Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>();
                if (tmp.Onlyindex == CubeForm.Onlyindex)
                {
                    ES2.Save(CubeForm.Onlyindex, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "OnlyIndex");
                    ES2.Save(CubeForm.nCode, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "index");
                    ES2.Save(CubeForm.level, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "Level");
                    ES2.Save(CubeForm.x_size, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "x_size");
                    ES2.Save(CubeForm.Passtime, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "passtime");
                    ES2.Save(CubeForm.nowclean, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "nowclean");
                }
            }
        }
    }

    /// <summary>
    /// Full building save. It first records CubeList.Count as maxcount. Then, for each i below that
    /// count, it writes an "ii" tag holding i; for each key that exists, it also writes the six
    /// slot tags and adds a SaveConstForm to tmpConstList. That list becomes SaveFile.ConstList,
    /// which SaveConstStateCLOUD and LoadConstStateCLOUD later use.
    /// </summary>
    public void SaveConstState()
    {
        Elsptime = Time.realtimeSinceStartup;
        ES2.Save(Manager<CubeManager>.GetInstance().CubeList.Count, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + "maxcount");
        tmpConstList.Clear();
        CubeData tmp; 
        for (int i = 0; i < Manager<CubeManager>.GetInstance().CubeList.Count; i++)
        {
            ES2.Save(i, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "ii");
            //효율을 위해서  큐브가 있는 부분만 참조시킨다.
            if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(i))
            {
                tmp = Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>();
                
                //OnlyIndex
                ES2.Save(tmp.Onlyindex, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "OnlyIndex");
                ES2.Save(tmp.nCode, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "index");
                ES2.Save(tmp.level, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "Level");
                ES2.Save(tmp.x_size, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "x_size");
                ES2.Save(tmp.Passtime, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "passtime");
                ES2.Save(tmp.nowclean, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "nowclean");

                SaveConstForm constForm = new SaveConstForm();
                constForm.Onlyindex = tmp.Onlyindex;
                constForm.Index = tmp.nCode;
                constForm.Level = tmp.level;
                constForm.Passtime = tmp.Passtime;
                constForm.Clean = tmp.nowclean;

                tmpConstList.Add(constForm);
            }
            
        }
        // Assigns the buffer itself rather than a copy, so SaveFile.ConstList and tmpConstList
        // stay the same list until the next call clears it.
        SaveFile.ConstList = tmpConstList;

        bLoading = false;
    }

   

    /// <summary>
    /// Runs the same teardown calls that LoadConstState makes before it rebuilds, plus removing all
    /// NPCs, but recreates nothing afterwards.
    /// </summary>
    public void DeleteWorld()
    {
        Manager<WorldMgr>.GetInstance().ClearNPC();
        Manager<WorldMgr>.GetInstance().KillWorldData();
        Manager<WorldMgr>.GetInstance().RemoveElv();
        Manager<UserInfo>.GetInstance().RemoveLinkObj();
        Manager<WorldMgr>.GetInstance().ClearSelectLine();
        Manager<NPCMgr>.GetInstance().RemoveALLNPC();
    }

    /// <summary>
    /// Clears NPCs, world data, elevators, link objects and the selection line, then reads fixed
    /// slots 0 to 329 from file 1 whatever maxcount says. A slot whose code is 0 is treated as
    /// empty and skipped. Buildings are created through CubeManager.CreateBuilding, NPCs are
    /// recreated only after that, and UserInfo.Initialize runs last.
    /// </summary>
    public void LoadConstState()
    {
        Elsptime = Time.realtimeSinceStartup;
        int nSlotCount = 330;
    
        Manager<WorldMgr>.GetInstance().ClearNPC();
        Manager<WorldMgr>.GetInstance().KillWorldData();
        Manager<WorldMgr>.GetInstance().RemoveElv();
        Manager<UserInfo>.GetInstance().RemoveLinkObj();
        Manager<WorldMgr>.GetInstance().ClearSelectLine();

        int tmpRank = 0;
        for (int i = 0; i < nSlotCount; i++)
        {
            int nOnlyIndex = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "OnlyIndex");
            if (nOnlyIndex == 26)
                Debug.Log("aaaa");
            int nCode = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "index");
            int nLevel = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "Level");
            float nPasstime = ES2.Load<float>(Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "passtime");
            int nClean = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 1 + ".txt" + "?tag=" + i + "nowclean");

            // Code 0 marks an empty slot, so only slots with a nonzero building code produce a
            // building.
            if(nCode != 0)
            {
                Manager<CubeManager>.GetInstance().CreateBuilding(nCode, nOnlyIndex, nLevel, nPasstime, nClean);
                Debug.Log("Create :   " + nCode + "  only : " + nOnlyIndex);
            }
        }

        int nTotalTime = (int)(Manager<TimeMgr>.GetInstance().PassedTime % 600);
        if (nTotalTime > 24)
            nTotalTime = 24;

        Manager<NPCMgr>.GetInstance().RemoveALLNPC();
        Manager<NPCBrain>.GetInstance().CreateNPC();
        bLoading = false;
        Manager<UserInfo>.GetInstance().Initialize();
    }
    
    /// <summary>
    /// SaveLastTime is written by SaveUserState in the invariant culture; a save from before that
    /// is in the device's own culture. Parse throws if the key is missing, which returns an empty
    /// string.
    /// </summary>
    System.DateTime LoadSaveLastTime()
    {
        string tmpStr = PlayerPrefs.GetString("SaveLastTime");
        System.DateTime tmpSaveTime;
        if (!System.DateTime.TryParse(tmpStr, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmpSaveTime))
            tmpSaveTime = System.DateTime.Parse(tmpStr);
        return tmpSaveTime;
    }

    /// <summary>
    /// Reads every file-0 tag into SaveFile and assigns the values to UserInfo, TimeMgr,
    /// TutorialMgr and StringMgr. It then credits the time spent offline, refreshes the option
    /// labels, unlocks achievements, and grants a once-per-day gold bonus.
    /// </summary>
    public void LoadUserState()
    {
        Elsptime = Time.realtimeSinceStartup;
        SaveFile.ID = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=ID");
        SaveFile.Rank = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Rank");
        SaveFile.Cash = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Cash");
        SaveFile.Gold = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Gold");
        SaveFile.Exp = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Exp");
        SaveFile.WorldLevel = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldLevel");
        SaveFile.SaveTime = ES2.Load<string>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=SaveTime");
        SaveFile.WorldTime = ES2.Load<float>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=WorldTime");
        SaveFile.UserInfoString = ES2.Load<string>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=SaveTime");
        SaveFile.TutorialStep = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=TutorialStep");
        SaveFile.Langindex = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=Langindex");
        SaveFile.BuilingName = ES2.Load<string>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=BuilingName");
        SaveFile.nowProfit = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowProfit");
        SaveFile.nowCost = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=nowCost");
        SaveFile.depress = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=depress");
        SaveFile.totalcleannum = ES2.Load<int>(Application.persistentDataPath + "/Save/Texture" + 0 + ".txt" + "?tag=totalcleannum");

        Manager<UserInfo>.GetInstance().Cash = SaveFile.ID;
        Manager<UserInfo>.GetInstance().Rank = SaveFile.Rank;
        Manager<UserInfo>.GetInstance().Cash = SaveFile.Cash;
        Manager<UserInfo>.GetInstance().Gold = SaveFile.Gold;
        Manager<UserInfo>.GetInstance().scoreValue = SaveFile.Gold;
        Manager<UserInfo>.GetInstance().scoreValue2 = SaveFile.Cash;
        Manager<UserInfo>.GetInstance().Exp = SaveFile.Exp;
        Manager<UserInfo>.GetInstance().WorldLv = SaveFile.WorldLevel;
        Manager<TimeMgr>.GetInstance().SaveDataMgrString = SaveFile.SaveTime;
        Manager<TutorialMgr>.GetInstance().nTutorialStep = SaveFile.TutorialStep;
        Manager<StringMgr>.GetInstance().nLangIndex = SaveFile.Langindex;
        Manager<UserInfo>.GetInstance().BuilingName = SaveFile.BuilingName;
        Manager<TimeMgr>.GetInstance().DeltaTime = SaveFile.WorldTime;
        // FromTimeString receives the saved DeltaTime before the offline seconds are added below,
        // so it works from the time as it was saved.
        Manager<TimeMgr>.GetInstance().FromTimeString(Manager<TimeMgr>.GetInstance().DeltaTime);
        Manager<UserInfo>.GetInstance().nowProfit = SaveFile.nowProfit; 
        Manager<UserInfo>.GetInstance().nowCost = SaveFile.nowCost;
        Manager<UserInfo>.GetInstance().depression = SaveFile.depress;
        Manager<UserInfo>.GetInstance().totalcleannum = SaveFile.totalcleannum;

        System.DateTime tmpSaveTime = LoadSaveLastTime();
        // Offline credit: if the last save was 90 minutes ago, sinceSave is 5400 s, DeltaTime
        // grows by 5400 and PassedTime becomes 5400. If the device clock is now earlier than the
        // stored time, the span is negative and DeltaTime shrinks.
        System.TimeSpan sinceSave = System.DateTime.Now - tmpSaveTime;
        Manager<TimeMgr>.GetInstance().DeltaTime += (float)sinceSave.TotalSeconds;
        Manager<TimeMgr>.GetInstance().PassedTime = (float)sinceSave.TotalSeconds;
        
        OptionObj.GetComponent<OptionMenu>().CloudSaveString.text = OptionObj.GetComponent<OptionMenu>().CloudString = SaveFile.SaveTime;
        // Rebuilds the level-and-gold summary from the freshly applied Gold, replacing the string
        // read from file.
        SaveFile.UserInfoString = "LV " + SaveFile.Rank + "  " + Manager<UserInfo>.GetInstance().GetThousandCommaText(Manager<UserInfo>.GetInstance().Gold) + " GOLD";
        OptionObj.GetComponent<OptionMenu>().CloudUserInfo.text = SaveFile.UserInfoString;
        // These checks run on every load. Each rank band unlocks one achievement ID: [5,10) gives
        // 2, [10,15) gives 3, and so on up to [30,35), which gives 7. For example, rank 12 unlocks
        // only ID 3, while ranks below 5 or at 35 and above unlock none of 2 to 7.
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep >= 43)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(1);
        }

        //백만달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 5 && Manager<UserInfo>.GetInstance().Rank < 10)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(2);
        }
        //1000만달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 10 && Manager<UserInfo>.GetInstance().Rank < 15)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(3);
        }
        //1억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 15 && Manager<UserInfo>.GetInstance().Rank < 20)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(4);
        }
        //10억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 20 && Manager<UserInfo>.GetInstance().Rank < 25)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(5);
        }
        //1000억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 25 && Manager<UserInfo>.GetInstance().Rank < 30)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(6);
        }
        // 10000억달러 달성 
        if (Manager<UserInfo>.GetInstance().Rank >= 30 && Manager<UserInfo>.GetInstance().Rank < 35)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(7);
        }

        // Compares only the day of the month. A save on the 14th followed by a load on the 15th
        // grants the bonus, but a load on the 14th of a later month does not.
        if (tmpSaveTime.Day != System.DateTime.Now.Day)
        {
            Manager<WorldMgr>.GetInstance().nowdate = System.DateTime.Now.Day;
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(248), 0, string.Empty, string.Empty, string.Empty);
            Manager<UserInfo>.GetInstance().GetGold(10000);
            // Saving here writes the new gold and moves SaveLastTime to now, so another load later
            // the same day sees a matching day and gives no second bonus.
            SaveUserState();
        }
    }

    /// <summary>
    /// Applies SaveFile to the managers exactly as LoadUserState does, without reading file 0, so
    /// SaveFile must already hold the wanted values. It also credits offline time and unlocks
    /// achievements, but it has no daily-bonus check and does not save.
    /// </summary>
    public void LoadUserStateCLOUD()
    {
        Elsptime = Time.realtimeSinceStartup;

        Manager<UserInfo>.GetInstance().Cash = SaveFile.ID;
        Manager<UserInfo>.GetInstance().Rank = SaveFile.Rank;
        Manager<UserInfo>.GetInstance().Cash = SaveFile.Cash;
        Manager<UserInfo>.GetInstance().Gold = SaveFile.Gold;
        Manager<UserInfo>.GetInstance().scoreValue = SaveFile.Gold;
        Manager<UserInfo>.GetInstance().scoreValue2 = SaveFile.Cash;
        Manager<UserInfo>.GetInstance().Exp = SaveFile.Exp;
        Manager<UserInfo>.GetInstance().WorldLv = SaveFile.WorldLevel;
        Manager<TimeMgr>.GetInstance().SaveDataMgrString = SaveFile.SaveTime;
        Manager<TutorialMgr>.GetInstance().nTutorialStep = SaveFile.TutorialStep;
        Manager<StringMgr>.GetInstance().nLangIndex = SaveFile.Langindex;
        Manager<UserInfo>.GetInstance().BuilingName = SaveFile.BuilingName;
        Manager<TimeMgr>.GetInstance().DeltaTime = SaveFile.WorldTime;
        Manager<TimeMgr>.GetInstance().FromTimeString(Manager<TimeMgr>.GetInstance().DeltaTime);
        Manager<UserInfo>.GetInstance().nowProfit = SaveFile.nowProfit;
        Manager<UserInfo>.GetInstance().nowCost = SaveFile.nowCost;
        Manager<UserInfo>.GetInstance().depression = SaveFile.depress;
        Manager<UserInfo>.GetInstance().totalcleannum = SaveFile.totalcleannum;

        System.DateTime tmpSaveTime = LoadSaveLastTime();
        System.TimeSpan sinceSave = System.DateTime.Now - tmpSaveTime;
        Manager<TimeMgr>.GetInstance().DeltaTime += (float)sinceSave.TotalSeconds;
        Manager<TimeMgr>.GetInstance().PassedTime = (float)sinceSave.TotalSeconds;

        OptionObj.GetComponent<OptionMenu>().CloudSaveString.text = OptionObj.GetComponent<OptionMenu>().CloudString = SaveFile.SaveTime;
        SaveFile.UserInfoString = "LV " + SaveFile.Rank + "  " + Manager<UserInfo>.GetInstance().GetThousandCommaText(Manager<UserInfo>.GetInstance().Gold) + " GOLD";
        OptionObj.GetComponent<OptionMenu>().CloudUserInfo.text = SaveFile.UserInfoString;
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep >= 43)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(1);
        }

        //백만달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 5 && Manager<UserInfo>.GetInstance().Rank < 10)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(2);
        }
        //1000만달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 10 && Manager<UserInfo>.GetInstance().Rank < 15)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(3);
        }
        //1억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 15 && Manager<UserInfo>.GetInstance().Rank < 20)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(4);
        }
        //10억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 20 && Manager<UserInfo>.GetInstance().Rank < 25)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(5);
        }
        //1000억달러 달성
        if (Manager<UserInfo>.GetInstance().Rank >= 25 && Manager<UserInfo>.GetInstance().Rank < 30)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(6);
        }
        // 10000억달러 달성 
        if (Manager<UserInfo>.GetInstance().Rank >= 30 && Manager<UserInfo>.GetInstance().Rank < 35)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(7);
        }
    }

    /// <summary>
    /// Runs the same teardown as LoadConstState, then creates buildings from SaveFile.ConstList in
    /// list order instead of from file slots, skipping entries with code 0. It needs ConstList to
    /// be set, as SaveConstState does. NPCs are recreated after the buildings, and
    /// UserInfo.Initialize runs last.
    /// </summary>
    public void LoadConstStateCLOUD()
    {
        Elsptime = Time.realtimeSinceStartup;
        
        Manager<WorldMgr>.GetInstance().ClearNPC();
        Manager<WorldMgr>.GetInstance().KillWorldData();
        Manager<WorldMgr>.GetInstance().RemoveElv();
        Manager<UserInfo>.GetInstance().RemoveLinkObj();
        Manager<WorldMgr>.GetInstance().ClearSelectLine();

        int nHave = 0;
        Debug.Log("LoadConstStateCLOUD : SaveFile.ConstList     1");
        foreach (SaveConstForm data in SaveFile.ConstList)
        {
            Debug.Log("LoadConstStateCLOUD : SaveFile.ConstList     2");
            int nOnlyIndex = data.Onlyindex;
            int nCode = data.Index;
            int nLevel = data.Level;
            float nPasstime = data.Passtime;
            int nClean = data.Clean;

            if (nCode != 0)
            {
                Manager<CubeManager>.GetInstance().CreateBuilding(nCode, nOnlyIndex, nLevel, nPasstime, nClean);
            }
        }
        Debug.Log("LoadConstStateCLOUD : SaveFile.ConstList     3");

        int nTotalTime = (int)(Manager<TimeMgr>.GetInstance().PassedTime % 600);
        if (nTotalTime > 24)
            nTotalTime = 24;

        Manager<NPCMgr>.GetInstance().RemoveALLNPC();
        Manager<NPCBrain>.GetInstance().CreateNPC();
        bLoading = false;
        Manager<UserInfo>.GetInstance().Initialize();
        Debug.Log("LoadConstStateCLOUD : SaveFile.ConstList     4");
    }

    /// <summary>
    /// Applies SaveFile's volumes to UserInfo and the OptionMenu without reading file 2, then calls
    /// Applysound last, in the same order LoadOption uses.
    /// </summary>
    public void LoadOptionCLOUD()
    {
        Manager<UserInfo>.GetInstance().sfxVol = SaveFile.sfxvol;
        Manager<UserInfo>.GetInstance().bgmVol = SaveFile.bgmvol;

        OptionObj.GetComponent<OptionMenu>().SaveFX(SaveFile.sfxvol);
        OptionObj.GetComponent<OptionMenu>().SaveVol(SaveFile.bgmvol);

        Manager<UserInfo>.GetInstance().Applysound();
    }

    public void LoadByuljumCLOUD()
    {
    }
}
