/*
 * Drives the building screen. Start, and again ResetWorld, builds the 15 by 22 grid of cube cells,
 * loads an existing save or creates a fresh one, rewinds the tutorial to the start of its section
 * and maps the stored language to an options index. The build and shop buttons rebuild one shared
 * scroll list of BuildItemData rows from ShopListMgr entries, filtered by facility type and, at
 * guided tutorial steps, narrowed to a single facility code. Opening and closing panels raises and
 * lowers MenuInfo.UICount, and many entry points do nothing while TutorialMgr.nTutorialStep is
 * below a threshold. SetSelectLine checks a footprint against the world level before placing an
 * outline, and Update grants a daily gold bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using System.IO;

public class WorldMgr : Manager<WorldMgr>
{

	public FloorCtrl FloorPref;
	public GameObject CubeObj;
	public GameObject EventPanel;
	/// <summary>
	/// True while a list or popup is open. UserInfo.LevelUpStart also sets it.
	/// </summary>
	public bool nShowMenu;
	private Vector3 m_pos = new Vector3();
	private Vector3 m_tmppos = new Vector3();
	private Vector3 m_cpypos = new Vector3();
	public BtnState nSelectBtnType;
	public GameObject ListItem;
	public GameObject scrollContents;
	public GameObject BuildList;

	/// <summary>
	/// -1 means no facility is selected. OnClickBuildBtn sets it.
	/// </summary>
	private int selectCode;

	/// <summary>
	/// Exponential average of the frame time, updated in Update.
	/// </summary>
	float deltaTime = 0.0f;
	/// <summary>
	/// Footprint of the selected facility in cells, copied in OnClickBuildBtn. SetSelectLine also
	/// passes buildsizeY to the outline.
	/// </summary>
	public int buildsize = 0;
	public int buildsizeY = 0;
	FacilityData tmp_FacData;
	public bool bCanBuild = false; 


	public GameObject SeletLinePref;

	public Dictionary<int, GameObject> tempElvObj = new Dictionary<int,GameObject>();
	public List<GameObject> ElvObj = new List<GameObject>();
	public LinkedList<GameObject> ElvObjlist = new LinkedList<GameObject>();
    /// <summary>
    /// Type of list currently shown, or -1. The toggle logic in OnClickBBtn and OnClickShopBtn
    /// compares it with the pressed type.
    /// </summary>
    public int nowScrollType = -1;
	public GameObject NPCObj;
	public bool bCreateNPC = false;
	public GameObject NPC;
	public GameObject BlackC; 


	public Image[] BBtnImgBG;
	public GameObject Expand;
	public GameObject BlackBGUI;
	public GameObject FatLevel;
	public GameObject OptionPage;
	public GameObject CashShop;
	public GameObject CloudPrefab;
	public GameObject CancelBuildBtn;
	/// <summary>
	/// While set, Update leaves the cancel-build button visible even when other UI is counted as
	/// open.
	/// </summary>
	public bool CancelBuildflag;
	float deltaTouch;
	bool bFirst;
	public GameObject ShopTap1;
	public GameObject ShopTap2;
	public GameObject ShopTap3;
	public GameObject ShopTap4;
	public GameObject ShopTap5;
	public GameObject ShopTap6;
	public GameObject QuestPanel;
	public GameObject QuestPanelBack;
	public GameObject[] ShopPanels;
	public GameObject BackPanel;
	public GameObject BackPanel2;
	public int OptionLangindex;
	/// <summary>
	/// Day of the month last seen; 0 means it has not been read yet.
	/// </summary>
	public int nowdate;

	void Start () {
		nowdate = 0;

		Debug.Log("1");
		// Reports a level event with code 1 to Google Analytics and dispatches it immediately.
		int code = 1;
		GALevel level = new GALevel(code.ToString());
		GoogleAnalytics.instance.Add(level);
		GoogleAnalytics.instance.Dispatch();

		// Keeps the screen awake and caps rendering at 40 frames per second.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 40;

		bCanBuild = false;
		selectCode = -1;
		scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		Debug.Log("2");
		Manager<UserInfo>.GetInstance().WorldFreeLv = 0;
		Manager<UserInfo>.GetInstance().WorldCashLv = 0;
		Manager<UserInfo>.GetInstance().SetWorldLv();

		Debug.Log("3");
		// Building types are numbered 1 to GetBuildingDataCount() inclusive, so the bound is count
		// + 1. Missing types are skipped, and each listed row widens the content by 254.
		for(int i = 1; i <  Manager<CubeManager>.GetInstance().GetBuildingDataCount()+1; i++)
		{
			FacilityData facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(i);
			if(facdata == null)
				continue;

			GameObject list = GameObject.Instantiate(ListItem);
			list.transform.SetParent(scrollContents.transform, false);

			BuildItemData item = list.GetComponent<BuildItemData>();
			item.buildName = Manager<StringMgr>.GetInstance().GetFString(facdata.code);

			item.buildDesc = Manager<StringMgr>.GetInstance().GetFString(facdata.code + 1000);
			item.GoldType = facdata.buildType;
			item.stcost = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.buildgold).ToString();
			item.code = facdata.code;
			item.buildTime = facdata.buildtime;

			item.buildNowAval = facdata.StartNum;
			// The allowed count grows by one for every Addlv ranks above the facility's unlock
			// rank. Rank 7, userlv 3, Addlv 2 and StartNum 1 give (7 - 3) / 2 + 1 = 3. The
			// division is integer, so below userlv it truncates toward zero: Rank 2 gives -1 / 2 =
			// 0, which leaves StartNum. An Addlv of 0 throws DivideByZeroException.
			item.buildMaxAval = Mathf.FloorToInt((Manager<UserInfo>.GetInstance().Rank - facdata.userlv) / facdata.Addlv) + facdata.StartNum;
			item.DispRoomData();
            

			scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(254.0f, 0);
		}

		Debug.Log("4");
		BuildList.SetActive(false);
		nShowMenu = false;
		BlackC.SetActive(false);

		m_pos.Set(0,-4,-2);

		int index = 0;
		// 15 columns by 22 rows (j from -2 to 19) give OnlyIndex 0 to 329 in column order, index =
		// i * 22 + (j + 2). Column 1's lowest cell is therefore 22. Each cube sits at (2i, 2j,
		// -2), so cells are 2 units apart.
		for(int i = 0; i < 15; i++)
		{
			for(int j = -2; j < 20; j++)
			{
				m_pos.Set( (i*2), (j*2), -2 );
                GameObject cube = Instantiate(CubeObj, m_pos, Quaternion.identity);
                cube.GetComponentInChildren<CubeData>().x = i;
                cube.GetComponentInChildren<CubeData>().y = j;
                cube.GetComponentInChildren<CubeData>().floorCount = j+1;
                cube.GetComponentInChildren<CubeData>().Onlyindex = index;

                // floorCount is j + 1, so only the two lowest rows, j = -2 and -1, become
                // underground.
                if (j + 1 <= 0)
                    cube.GetComponentInChildren<CubeData>().SetUnderground();

				Manager<CubeManager>.GetInstance().AddCube(index, cube);
				index++;
			}
		}

		Manager<CubeManager>.GetInstance().ShutoffAllCube();

        Debug.Log("5");
		// The first two files decide between loading and a fresh start, and the fourth decides
		// whether quest data is loaded.
		String sPath = Application.persistentDataPath + "/Save/Texture" + 0 + ".txt";
		String sPath2 = Application.persistentDataPath + "/Save/Texture" + 1 + ".txt";
		String sPath3 = Application.persistentDataPath + "/Save/Texture" + 2 + ".txt";
		String sPath4 = Application.persistentDataPath + "/Save/Texture" + 3 + ".txt";
		String sPath5 = Application.persistentDataPath + "/Save/Texture" + 5 + ".txt";
		FileInfo theSourceFile = new FileInfo(sPath);
		FileInfo theSourceFile2 = new FileInfo(sPath2);
		FileInfo theSourceFile3 = new FileInfo(sPath3);
		FileInfo theSourceFile4 = new FileInfo(sPath4);
		FileInfo theSourceFile5 = new FileInfo(sPath5);

		// A stored index of 0 means unset, so it is replaced with the device's SystemLanguage
		// value.
		if(Manager<StringMgr>.GetInstance().nLangIndex == 0)
		{
			SystemLanguage lang = Application.systemLanguage;
			Manager<StringMgr>.GetInstance().nLangIndex = (int)lang;
		}
		Debug.Log("6");
        
		Debug.Log("7");
		if (theSourceFile.Exists && theSourceFile2.Exists)
        {
            Debug.Log("7-------------------1");
            bFirst = false;
			Manager<DataMgr>.GetInstance().LoadUserState();
			Manager<DataMgr>.GetInstance().LoadConstState();
			Manager<DataMgr>.GetInstance().LoadOption();
			Manager<DataMgr>.GetInstance().LoadByuljum();

			// Past the last tutorial step nothing is resumed. Otherwise the step is rewound to the
			// start of its section: a save at 7 resumes at 4, one at 30 at 29, and one from 14 to
			// 20 at 15. Steps outside the listed ranges, such as 12 or 22, resume as saved.
			if(Manager<TutorialMgr>.GetInstance().nTutorialStep > Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) {
			} else {
				nowScrollType = -1;
				if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 1 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 3)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(1);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 4 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 11)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(4);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 14 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 20)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(15);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 23 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 28)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(23);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 29 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 35)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(29);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 36 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 39)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(36);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 40 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 42)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(40);
				}
				else
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(Manager<TutorialMgr>.GetInstance().nTutorialStep);
				}	
			}


									
		}
		else
		{
			//튜토리얼.
			Debug.Log("7+++++++++++++++++1");
            // Fresh start: the three starter buildings are placed, totals are recomputed and every
            // save file is written before the tutorial begins at step 1.
            bFirst = true;
			Manager<TutorialMgr>.GetInstance().nTutorialStep = 1;


			Manager<CubeManager>.GetInstance().CreateBuilding(1, 2, 1, 0, -1);
			Manager<CubeManager>.GetInstance().CreateBuilding(2, 90, 1, 0, -1);
			Manager<CubeManager>.GetInstance().CreateBuilding(2, 91, 1, 0, -1);
    
			Manager<CubeManager>.GetInstance().ShutoffAllCube();
			Manager<UserInfo>.GetInstance().SetTotal();

			Manager<DataMgr>.GetInstance().SaveUserState();
			Manager<DataMgr>.GetInstance().SaveConstState();
			Manager<DataMgr>.GetInstance().SaveByuljum(0);

			Manager<TutorialMgr>.GetInstance().SetTutorialSteping(Manager<TutorialMgr>.GetInstance().nTutorialStep);
			Manager<DataMgr>.GetInstance().SaveOption();
		}
		Debug.Log("8");

		// Maps the stored SystemLanguage value to the options index. Chinese and ChineseSimplified
		// share 3, German is 6, and any other language falls back to 0, the same as English.
		switch(Manager<StringMgr>.GetInstance().nLangIndex)
		{
			case (int)SystemLanguage.English:
				OptionLangindex = 0;
				break;
			case (int)SystemLanguage.Japanese:
				OptionLangindex = 1;
				break;
			case (int)SystemLanguage.Korean:
				OptionLangindex =2;
				break;
			case (int)SystemLanguage.ChineseSimplified:
			case (int)SystemLanguage.Chinese:
				OptionLangindex =3;
				break;
			case (int)SystemLanguage.ChineseTraditional:
				OptionLangindex =4;
				break;
			case (int)SystemLanguage.German:
				OptionLangindex =6;
				break;
			default:			
				OptionLangindex =0;
				break;
		}

		Manager<UserInfo>.GetInstance().SetTotal();
  
		Manager<MenuString>.GetInstance().SetMenuString();
		Manager<ShopListMgr>.GetInstance().SetAllShopList();

		//퀘스트창 타일 크기 고정.
		RectTransform panelRect = QuestPanel.GetComponent<RectTransform>();
		// Resizes the panel by moving its offsets around the pivot. The height change is split
		// pivot.y below and (1 - pivot.y) above, so with pivot.y 0.5 each edge moves half of it.
		// minSize reuses the current width, so the width does not change. -1280 is the collapsed
		// height that ClickQuestBtn tests for.
		var outerSizeDelta = panelRect.rect.size;
		var minSize = new Vector2(panelRect.rect.width, -1280);
		Vector2 sizeDelta = minSize - outerSizeDelta;
		panelRect.offsetMin = panelRect.offsetMin - new Vector2(sizeDelta.x * panelRect.pivot.x, sizeDelta.y * panelRect.pivot.y);
		panelRect.offsetMax = panelRect.offsetMax + new Vector2(sizeDelta.x * (1f - panelRect.pivot.x), sizeDelta.y * (1f - panelRect.pivot.y));

		// Quest progress is checked against the rank first, and the saved quest data is loaded
		// afterwards only if its file exists.
		Manager<QuestMgr>.GetInstance().CheckQuestForRankAndNext();
		if (theSourceFile4.Exists == true) {
			Manager<QuestMgr>.GetInstance().LoadQuestData();
		}

		// The same language resolution and mapping run again after the quests load, followed by
		// another SetMenuString.
		if(Manager<StringMgr>.GetInstance().nLangIndex == 0)
		{
			SystemLanguage lang = Application.systemLanguage;
			Manager<StringMgr>.GetInstance().nLangIndex = (int)lang;
		}
		Debug.Log("9");
		switch(Manager<StringMgr>.GetInstance().nLangIndex)
		{
			case (int)SystemLanguage.English:
				OptionLangindex = 0;
				break;
			case (int)SystemLanguage.Japanese:
				OptionLangindex = 1;
				break;
			case (int)SystemLanguage.Korean:
				OptionLangindex =2;
				break;
			case (int)SystemLanguage.ChineseSimplified:
			case (int)SystemLanguage.Chinese:
				OptionLangindex =3;
				break;
			case (int)SystemLanguage.ChineseTraditional:
				OptionLangindex =4;
				break;
			case (int)SystemLanguage.German:
				OptionLangindex =6;
				break;
			default:			
				OptionLangindex =0;
				break;
		}
		Manager<MenuString>.GetInstance().SetMenuString();
		Debug.Log("10");
	}


	/// <summary>
	/// Rebuilds the scene along the same path as Start, but first removes the existing cubes
	/// through RemoveCubeList. Its load branch calls none of the DataMgr load methods, and it needs
	/// the first, second, third and fifth files to skip the fresh start.
	/// </summary>
	public void ResetWorld() 
	{
		Debug.Log("1");
		int code = 1;
		GALevel level = new GALevel(code.ToString());
		GoogleAnalytics.instance.Add(level);
		GoogleAnalytics.instance.Dispatch();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 40;

		bCanBuild = false;
		selectCode = -1;
		scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		Debug.Log("2");
		Manager<UserInfo>.GetInstance().WorldFreeLv = 0;
		Manager<UserInfo>.GetInstance().WorldCashLv = 0;
		Manager<UserInfo>.GetInstance().SetWorldLv();

		Debug.Log("3");
		for(int i = 1; i <  Manager<CubeManager>.GetInstance().GetBuildingDataCount()+1; i++)
		{
			FacilityData facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(i);
			if(facdata == null)
				continue;

			GameObject list = GameObject.Instantiate(ListItem);
			list.transform.SetParent(scrollContents.transform, false);

			BuildItemData item = list.GetComponent<BuildItemData>();
			item.buildName = Manager<StringMgr>.GetInstance().GetFString(facdata.code);
			item.buildDesc = Manager<StringMgr>.GetInstance().GetFString(facdata.code + 1000);
			item.GoldType = facdata.buildType;
			item.stcost = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.buildgold).ToString();
			item.code = facdata.code;
			item.buildTime = facdata.buildtime;

			item.buildNowAval = facdata.StartNum;
			item.buildMaxAval = Mathf.FloorToInt((Manager<UserInfo>.GetInstance().Rank - facdata.userlv) / facdata.Addlv) + facdata.StartNum;
			item.DispRoomData();


			scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(254.0f, 0);
		}

		Debug.Log("4");
		BuildList.SetActive(false);
		nShowMenu = false;
		BlackC.SetActive(false);


		//삭제.
		Manager<CubeManager>.GetInstance().RemoveCubeList();


		m_pos.Set(0,-4,-2);

		int index = 0;
		for(int i = 0; i < 15; i++)
		{
			for(int j = -2; j < 20; j++)
			{
				m_pos.Set( (i*2), (j*2), -2 );
                GameObject cube = Instantiate(CubeObj, m_pos, Quaternion.identity);
                cube.GetComponentInChildren<CubeData>().x = i;
                cube.GetComponentInChildren<CubeData>().y = j;
                cube.GetComponentInChildren<CubeData>().floorCount = j+1;
                cube.GetComponentInChildren<CubeData>().Onlyindex = index;

                if (j + 1 <= 0)
                    cube.GetComponentInChildren<CubeData>().SetUnderground();

				Manager<CubeManager>.GetInstance().AddCube(index, cube);
				index++;
			}
		}

		Manager<CubeManager>.GetInstance().ShutoffAllCube();

		Debug.Log("5");
		String sPath = Application.persistentDataPath + "/Save/Texture" + 0 + ".txt";
		String sPath2 = Application.persistentDataPath + "/Save/Texture" + 1 + ".txt";
		String sPath3 = Application.persistentDataPath + "/Save/Texture" + 2 + ".txt";
		String sPath4 = Application.persistentDataPath + "/Save/Texture" + 3 + ".txt";
		String sPath5 = Application.persistentDataPath + "/Save/Texture" + 5 + ".txt";
		FileInfo theSourceFile = new FileInfo(sPath);
		FileInfo theSourceFile2 = new FileInfo(sPath2);
		FileInfo theSourceFile3 = new FileInfo(sPath3);
		FileInfo theSourceFile4 = new FileInfo(sPath4);
		FileInfo theSourceFile5 = new FileInfo(sPath5);

		if(Manager<StringMgr>.GetInstance().nLangIndex == 0)
		{
			SystemLanguage lang = Application.systemLanguage;
			Manager<StringMgr>.GetInstance().nLangIndex = (int)lang;
		}
		Debug.Log("6");
		switch(Manager<StringMgr>.GetInstance().nLangIndex)
		{
			case (int)SystemLanguage.English:
				OptionLangindex = 0;
				break;
			case (int)SystemLanguage.Japanese:
				OptionLangindex = 1;
				break;
			case (int)SystemLanguage.Korean:
				OptionLangindex =2;
				break;
			case (int)SystemLanguage.ChineseSimplified:
			case (int)SystemLanguage.Chinese:
				OptionLangindex =3;
				break;
			case (int)SystemLanguage.ChineseTraditional:
				OptionLangindex =4;
				break;
			case (int)SystemLanguage.German:
				OptionLangindex =6;
				break;
			default:			
				OptionLangindex =0;
				break;
		}
		Debug.Log("7");
		// All four files must exist here. If any is missing, the starter buildings are recreated
		// and the save files are rewritten.
		if (theSourceFile.Exists && theSourceFile2.Exists && theSourceFile3.Exists && theSourceFile5.Exists)
        {
            Debug.Log("7-------------------1");
            bFirst = false;

			if(Manager<TutorialMgr>.GetInstance().nTutorialStep > Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) {
			} else {
				nowScrollType = -1;
				if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 1 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 3)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(1);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 4 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 11)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(4);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 14 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 20)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(15);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 23 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 28)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(23);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 29 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 35)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(29);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 36 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 39)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(36);
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep >= 40 && Manager<TutorialMgr>.GetInstance().nTutorialStep <= 42)
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(40);
				}
				else
				{
					Manager<TutorialMgr>.GetInstance().SetTutorialSteping(Manager<TutorialMgr>.GetInstance().nTutorialStep);
				}	
			}
									
		}
		else
		{
			//튜토리얼.
			Debug.Log("7+++++++++++++++++1");
            bFirst = true;
			Manager<TutorialMgr>.GetInstance().nTutorialStep = 1;


			Manager<CubeManager>.GetInstance().CreateBuilding(1, 2, 1, 0, -1);
			Manager<CubeManager>.GetInstance().CreateBuilding(2, 90, 1, 0, -1);
			Manager<CubeManager>.GetInstance().CreateBuilding(2, 91, 1, 0, -1);
    
			Manager<CubeManager>.GetInstance().ShutoffAllCube();
			Manager<UserInfo>.GetInstance().SetTotal();

			Manager<DataMgr>.GetInstance().SaveUserState();
			Manager<DataMgr>.GetInstance().SaveConstState();
			Manager<DataMgr>.GetInstance().SaveByuljum(0);

			Manager<TutorialMgr>.GetInstance().SetTutorialSteping(Manager<TutorialMgr>.GetInstance().nTutorialStep);
			Manager<DataMgr>.GetInstance().SaveOption();
		}
		Debug.Log("8");

		Manager<UserInfo>.GetInstance().SetTotal();

		Manager<MenuString>.GetInstance().SetMenuString();
		Manager<ShopListMgr>.GetInstance().SetAllShopList();

		//퀘스트창 타일 크기 고정.
		RectTransform panelRect = QuestPanel.GetComponent<RectTransform>();
		var outerSizeDelta = panelRect.rect.size;
		var minSize = new Vector2(panelRect.rect.width, -1280);
		Vector2 sizeDelta = minSize - outerSizeDelta;
		panelRect.offsetMin = panelRect.offsetMin - new Vector2(sizeDelta.x * panelRect.pivot.x, sizeDelta.y * panelRect.pivot.y);
		panelRect.offsetMax = panelRect.offsetMax + new Vector2(sizeDelta.x * (1f - panelRect.pivot.x), sizeDelta.y * (1f - panelRect.pivot.y));

		Manager<QuestMgr>.GetInstance().CheckQuestForRankAndNext();
		if (theSourceFile4.Exists == true) {
			Manager<QuestMgr>.GetInstance().LoadQuestData();
		}

		if(Manager<StringMgr>.GetInstance().nLangIndex == 0)
		{
			SystemLanguage lang = Application.systemLanguage;
			Manager<StringMgr>.GetInstance().nLangIndex = (int)lang;
		}
		Debug.Log("9");
		switch(Manager<StringMgr>.GetInstance().nLangIndex)
		{
			case (int)SystemLanguage.English:
				OptionLangindex = 0;
				break;
			case (int)SystemLanguage.Japanese:
				OptionLangindex = 1;
				break;
			case (int)SystemLanguage.Korean:
				OptionLangindex =2;
				break;
			case (int)SystemLanguage.ChineseSimplified:
			case (int)SystemLanguage.Chinese:
				OptionLangindex =3;
				break;
			case (int)SystemLanguage.ChineseTraditional:
				OptionLangindex =4;
				break;
			case (int)SystemLanguage.German:
				OptionLangindex =6;
				break;
			default:			
				OptionLangindex =0;
				break;
		}
		Manager<MenuString>.GetInstance().SetMenuString();
		Debug.Log("10");
	}

	/// <summary>
	/// Visits keys 0 to CubeList.Count - 1 and clears only those present. Each cleared cell loses
	/// its building object and becomes empty with code 0, while the cube object itself stays.
	/// </summary>
	public void KillWorldData()
	{
		//다 지우기.(지역 변경)
		for(int i = 0; i < Manager<CubeManager>.GetInstance().CubeList.Count; i++)
		{
			if(Manager<CubeManager>.GetInstance().CubeList.ContainsKey(i))
			{
				Destroy(Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>().BuildingObj);
				Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>().bEmpty = true;
				Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>().nCode = 0;
			}
		}
	}

	void OnGUI()
	{
	}

	void Update()
	{
		// Each frame closes 10% of the gap to the latest frame time. An average of 0.02 and a
		// frame of 0.03 give 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

		// The cancel-build button is hidden whenever any UI is counted as open, unless a build is
		// flagged as in progress.
		if(Manager<MenuInfo>.GetInstance().UICount != 0 && CancelBuildBtn.active == true && CancelBuildflag == false) {
			CancelBuildBtn.SetActive(false);
		} 

		// The first frame only records the day of the month. After that, any change of day,
		// including a month rollover from 31 to 1, shows an alarm once, grants 10,000 gold and
		// records the new day.
		if(nowdate == 0)
		{
			nowdate = DateTime.Now.Day;
		} else
		{
			if(nowdate != DateTime.Now.Day)
			{
				nowdate = System.DateTime.Now.Day;
				Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(248), 0, string.Empty);
				Manager<UserInfo>.GetInstance().GetGold(10000);
				Manager<DataMgr>.GetInstance().SaveUserState();
			}
		}
	}

	/// <summary>
	/// Selects a facility for placement. Its footprint is copied when its data exists, otherwise
	/// the previous size is kept. Any outline is cleared, every cell is rechecked, and then the
	/// list is closed, subject to OnCloseBBtn's tutorial guard.
	/// </summary>
	public void OnClickBuildBtn(int code)
	{
		nSelectBtnType = BtnState.BTN_BUILD;
		selectCode = code;
		tmp_FacData = Manager<CubeManager>.GetInstance().GetBuildingTypeData(selectCode);
		if(tmp_FacData != null)
		{	
			buildsize = tmp_FacData.sizeX;
			buildsizeY = tmp_FacData.sizeY;
		}	
		ClickCancelBtn();
		ChcekConstStage();
		OnCloseBBtn();
	}

	public int GetSelectCode()
	{
		return selectCode;
	}

	void ResetScroll()
	{
		int children = scrollContents.transform.childCount;
		for (int i = 0; i < children; i++)
		{
			GameObject data = scrollContents.transform.GetChild(i).gameObject;
			Destroy(data);
		}

	}

	/// <summary>
	/// Before tutorial step 43 this does nothing, so the list stays open. Otherwise it hides the
	/// list and the dim panel and lowers UICount by one, without checking that the list was open.
	/// </summary>
	public void OnCloseBBtn()
	{
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			return;
		}
		BuildList.SetActive(false);
		BlackC.SetActive(false);
		nShowMenu = false;

		Manager<MenuInfo>.GetInstance().UICount--;
	}

	/// <summary>
	/// Ignores the press during tutorial steps 1 to 8, 11 to 15, 18 and 19, 22 to 24, and 27 to 32.
	/// </summary>
	public void OnClickBBtn(int nType)
	{
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep > 0 && Manager<TutorialMgr>.GetInstance().nTutorialStep < 9)
		{
			return;
		}
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep > 10 && Manager<TutorialMgr>.GetInstance().nTutorialStep < 16)
		{
			return;
		}
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep > 17 && Manager<TutorialMgr>.GetInstance().nTutorialStep < 20)
		{
			return;
		}
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep > 21 && Manager<TutorialMgr>.GetInstance().nTutorialStep < 25)
		{
			return;
		}
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep > 26 && Manager<TutorialMgr>.GetInstance().nTutorialStep < 33)
		{
			return;
		}

		//튜토리얼 허점.
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 9 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 10)
		{
			if(nType != 2) {
				return;
			} else  {
				if (nType == 2 && nowScrollType == 2) {
					return;
				}
			}
		}
		else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 16 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 17)
		{
			if(nType != 0) {
				return;
			} else  {
				if (nType == 0 && nowScrollType == 0) {
					return;
				}
			}
		}
		else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 20 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 21)
		{
			if(nType != 1) {
				return;
			} else  {
				if (nType == 1 && nowScrollType == 1) {
					return;
				}
			}
		}
		else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 25 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 26)
		{
			if(nType != 0) {
				return;
			} else  {
				if (nType == 0 && nowScrollType == 0) {
					return;
				}
			}
		}




		// Rows are destroyed and the content width reset before refilling, so only the pressed
		// type's facilities remain.
		bCanBuild = false;
		scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		ResetScroll();
		
		for(int i = 0; i < Manager<ShopListMgr>.GetInstance().ShopListData.Count; i++)
		{
			FacilityData facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(Manager<ShopListMgr>.GetInstance().ShopListData[i]);
			if(facdata == null)
				continue;
            
			if(facdata.type != nType)
				continue;


			// While the tutorial runs, the guided steps narrow the list to one code: 9 at steps 9
			// and 10, 2 at 16 and 17, 4 at 20 and 21, and 35 at 25 and 26.
			if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) {
				//튜토리얼 허점.
				if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 9 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 10)
				{
					if(facdata.code != 9)
						continue;
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 16 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 17)
				{
					if(facdata.code != 2)
						continue;
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 20 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 21)
				{
					if(facdata.code != 4)
						continue;
				}
				else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 25 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 26)
				{
					if(facdata.code != 35)
						continue;
				}
			}

			GameObject list = GameObject.Instantiate(ListItem);
			list.transform.SetParent(scrollContents.transform, false);

			BuildItemData item = list.GetComponent<BuildItemData>();
			item.buildName = Manager<StringMgr>.GetInstance().GetFString(facdata.code);
			item.buildDesc = Manager<StringMgr>.GetInstance().GetFString(facdata.code + 1000);
			item.GoldType = facdata.buildType;
			item.stcost = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.buildgold).ToString();
			item.code = facdata.code;
			item.buildTime = facdata.buildtime;
			// Only facilities that unlock at the very next rank get the lock image; those two or
			// more ranks away show none.
			if(facdata.userlv == Manager<UserInfo>.GetInstance().Rank + 1)
			{
				item.lockimg = true;
			} 
			else
			{
				item.lockimg = false;
			}


			item.buildNowAval = facdata.StartNum;
			item.buildMaxAval = Mathf.FloorToInt((Manager<UserInfo>.GetInstance().Rank - facdata.userlv) / facdata.Addlv) + facdata.StartNum;
			item.DispRoomData();

			// Each row widens the content by 264 here, by 254 in Start and by 339 in
			// OnClickShopTap.
			scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(264.0f, 0);
		}

		Vector2 pos = scrollContents.GetComponent<RectTransform>().rect.position;
		scrollContents.GetComponent<RectTransform>().transform.Translate(pos);
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) {
			//튜토리얼 허점.
			if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 9  || Manager<TutorialMgr>.GetInstance().nTutorialStep ==16 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 20 ||  Manager<TutorialMgr>.GetInstance().nTutorialStep == 25)
			{
				Manager<TutorialMgr>.GetInstance().SetNext();
			}
		}	
		// Clears all four button backgrounds and then lights the pressed one, so the array needs
		// at least four entries.
		for (int i = 0; i < 4; i++) {
			BBtnImgBG[i].enabled = false;
		}
		// Unity's implicit bool treats a missing or destroyed Image as false, so the highlight is
		// skipped instead of throwing.
		if (BBtnImgBG[nType])
			BBtnImgBG[nType].enabled = true;



		// Pressing the type already shown toggles the list. Pressing a different type while the
		// list is open only closes it and returns, so a second press is needed to show the new
		// type. Each open adds 1 to UICount and each close subtracts 1.
		if(nowScrollType == nType)
		{
			if(BuildList.active == false)
			{
				BuildList.SetActive(true);
				nShowMenu = true;
				BlackC.SetActive(true);
				Manager<MenuInfo>.GetInstance().UICount += 1;
			}	
			else
			{
				BuildList.SetActive(false);
				BlackC.SetActive(false);
				nShowMenu = false;

				Manager<MenuInfo>.GetInstance().UICount -= 1;
				return;
			}
		}
		else
		{
			if(BuildList.active == true)
			{
				BuildList.SetActive(false);
				BlackC.SetActive(false);
				nShowMenu = false;

				Manager<MenuInfo>.GetInstance().UICount -= 1;


				return;
			}
			else
			{
				BuildList.SetActive(true);
				nShowMenu = true;
				BlackC.SetActive(true);
				Manager<MenuInfo>.GetInstance().UICount += 1;
			}
		}

		// Below step 33, nowScrollType is forced back to -1, so every press takes the
		// different-type path and alternates between open and closed. The user state is also
		// saved.
		nowScrollType = nType;
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 33) {
			nowScrollType = -1;
			Manager<DataMgr>.GetInstance().SaveUserState();
		}

	}

	/// <summary>
	/// Rebuilds the list for one shop tab. The outline, the rows and the ShopMgr selection are
	/// cleared, the cancel button is hidden and the header text is set per type; types 3 and 5
	/// share a string.
	/// </summary>
	public void OnClickShopTap(int type)
	{
		ClearSelectLine();
		bCanBuild = false;
		scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		ResetScroll();

		Manager<ShopMgr>.GetInstance().SetShopNoSelect();

		CancelBuildBtn.gameObject.SetActive(false);
		switch(type)
		{
			case 2:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(156);
			}
			break;
			case 1:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(157);
			}
			break;
			case 3:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(158);
			}
			break;
			case 4:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(249);
			}
			break;
			case 5:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(158);
			}
			break;
			case 0:
			{
				Manager<ShopMgr>.GetInstance().commerceText.text = Manager<StringMgr>.GetInstance().GetString(159);
			}
			break;
		}
		// At tutorial steps 9 and 10, the first shop panel is forced active.
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 9)	{
				ShopPanels[0].gameObject.SetActive(true);
			}
			
			
			else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 10)	{
				ShopPanels[0].gameObject.SetActive(true);
			}

		}


		int nCount = 1;
		// The step as the tab opened: it filters the whole list, and it advances once, not once
		// per listed facility.
		int nStep = Manager<TutorialMgr>.GetInstance().nTutorialStep;
		for(int i = 0; i < Manager<ShopListMgr>.GetInstance().ShopListData.Count; i++)
		{
			FacilityData facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(Manager<ShopListMgr>.GetInstance().ShopListData[i]);
			if(facdata == null)
				continue;
            
			if(facdata.type != type)
				continue;


			// At steps 9, 10, 24, 25 (type 1 only), 31 and 32 (type 0 only), the tutorial advances
			// once, on the first facility of the tab's type. The list is then narrowed to code 9,
			// 4 or 35. Steps 33 and 34 narrow it to 35 without advancing.
			if (nStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) {
				if(nStep == 9)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 9)
						continue;
				}
				else if(nStep == 10)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 9)
						continue;
				}
				//튜토리얼 허점.
				else if(nStep == 24)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 4)
						continue;
				}
				else if(nStep == 25 && type == 1)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 4)
						continue;
				}
				else if(nStep == 31)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 35)
						continue;
				}
				else if(nStep == 32 && type == 0)
				{
					if(Manager<TutorialMgr>.GetInstance().nTutorialStep == nStep)
						Manager<TutorialMgr>.GetInstance().SetNext();
					if(facdata.code != 35)
						continue;
				}
				else if((nStep == 33 || nStep == 34 ))
				{
					if(facdata.code != 35)
						continue;
				}
			}
			GameObject list = GameObject.Instantiate(ListItem);
			list.transform.SetParent(scrollContents.transform, false);

			BuildItemData item = list.GetComponent<BuildItemData>();
			item.buildName = Manager<StringMgr>.GetInstance().GetFString(facdata.code);
			item.buildDesc = Manager<StringMgr>.GetInstance().GetFString(facdata.code + 1000);
			item.GoldType = facdata.buildType;
			item.stcost = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.buildgold).ToString();
			item.code = facdata.code;
			item.buildTime = facdata.buildtime;
			 if(facdata.userlv == Manager<UserInfo>.GetInstance().Rank + 1)
			{
				item.lockimg = true;
			} 
			else
			{
				item.lockimg = false;
			}


			item.buildNowAval = facdata.StartNum;
			item.buildMaxAval = Mathf.FloorToInt((Manager<UserInfo>.GetInstance().Rank - facdata.userlv) / facdata.Addlv) + facdata.StartNum;
			item.DispRoomData();

			// The wider 339 step matches the shop rows, which are wider than build rows.
			scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(339.0f, 0);

			nCount ++;
		}
		Vector2 pos = scrollContents.GetComponent<RectTransform>().rect.position;
		pos.x = pos.x *-1;
		scrollContents.GetComponent<RectTransform>().transform.Translate(pos);

		// Below step 43 here (33 in OnClickBBtn), the type is forced back to -1 and the user state
		// is saved.
		nowScrollType = type;
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			nowScrollType = -1;
			Manager<DataMgr>.GetInstance().SaveUserState();
		}
	}

	public void OffShopTap()
	{
	}

	//상점 버튼.
	public void OnClickShopBtn()
	{
		// Resets the tab toggles so that only the first is on, fills the list with type 2
		// facilities and then opens or closes BuildList.
		bCanBuild = false;
		scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		ResetScroll();
		// Setting Toggle.isOn fires that toggle's onValueChanged, so any handlers bound to these
		// tabs run during the reset.
		if(ShopTap2.gameObject.GetComponent<Toggle>().isOn == true)
		{
			ShopTap2.gameObject.GetComponent<Toggle>().isOn = false;
		}
		if(ShopTap3.gameObject.GetComponent<Toggle>().isOn == true)
		{
			ShopTap3.gameObject.GetComponent<Toggle>().isOn = false;
		}
		if(ShopTap4.gameObject.GetComponent<Toggle>().isOn == true)
		{
			ShopTap4.gameObject.GetComponent<Toggle>().isOn = false;
		}
		if(ShopTap5.gameObject.GetComponent<Toggle>().isOn == true)
		{
			ShopTap5.gameObject.GetComponent<Toggle>().isOn = false;
		}
		if(ShopTap6.gameObject.GetComponent<Toggle>().isOn == true)
		{
			ShopTap6.gameObject.GetComponent<Toggle>().isOn = false;
		}
		if(ShopTap1.gameObject.GetComponent<Toggle>().isOn == false)
		{
			ShopTap1.gameObject.GetComponent<Toggle>().isOn = true;
		}
		OnClickShopTap(2);
		// After OnClickShopTap(2), nowScrollType holds 2 or -1, so this press opens the list when
		// it is closed and closes it when it is open.
		if(nowScrollType == 1)
		{
			if(BuildList.active == false)
			{
				BuildList.SetActive(true);
				nShowMenu = true;
				BlackC.SetActive(true);
				
				Manager<MenuInfo>.GetInstance().UICount += 1;
			}	
			else
			{
				BuildList.SetActive(false);
				BlackC.SetActive(false);
				nShowMenu = false;
				
				Manager<MenuInfo>.GetInstance().UICount -= 1;
				return;
			}
		}
		else
		{
			if(BuildList.active == true)
			{
				BuildList.SetActive(false);
				BlackC.SetActive(false);
				nShowMenu = false;

				Manager<MenuInfo>.GetInstance().UICount -= 1;
				return;
			}
			else
			{
				BuildList.SetActive(true);
				nShowMenu = true;
				BlackC.SetActive(true);
				
				Manager<MenuInfo>.GetInstance().UICount += 1;
			}
		}
		nowScrollType = 1;
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			nowScrollType = -1;
			Manager<DataMgr>.GetInstance().SaveUserState();
		}
	}


	public void OnClickConstructBtn()
	{
	}

	public void OnClickRemoveBtn()
	{
	}

	public void ChcekStage(int size)
	{
		int indx = 0;
		m_tmppos.Set(0,0,-2);
        for (int i = 0; i < 15; i++)
        {
            for (int j = 0; j < 22; j++)
            {
				indx++;
            }
        }
	}

	/// <summary>
	/// Calls CubeManager.CheckBuilding for each index 0 to 329, in the same column order as the
	/// grid built in Start.
	/// </summary>
	public void ChcekConstStage()
	{
		int indx = 0;
		m_tmppos.Set(0,0,-2);
		for(int i = 0; i < 15; i++)
		{
			for(int j = 0; j < 22; j++)
			{
				Manager<CubeManager>.GetInstance().CheckBuilding(indx);
				indx++;
			}
		}
	}
	
	/// <summary>
	/// Places the placement outline for a footprint starting at grid cell (x, y) with first index
	/// onlyindex. The switch key is x_size, plus 4 when y_size is 2, so keys 1 to 4 and 5 to 8 get
	/// the same horizontal offset. Offsets 0 to 3 match x_size 1 to 4. Cells are 2 units apart, so
	/// a span of 3 cells at x = 4 is centred at 8 + 2 = 10. Keys outside 1 to 8 leave v at x 0 and
	/// y 0.
	/// </summary>
	public void SetSelectLine(int x, int y, int x_size, int y_size, int onlyindex)
	{
		Vector3 v = Vector3.zero;
		v.z = -2.0f;

		int addsizenum = 0;
		if( y_size == 1 )
		{
			addsizenum = 0;
		}
		else if( y_size == 2 )
		{
			addsizenum = 4;
		}
		switch (x_size + addsizenum)
		{
			case 1:
					v.x = (x) * 2;	
					v.y = (y) * 2;	
					break;
			case 2:
					v.x = (x) * 2 + 1.0f;	
					v.y = (y) * 2;	
					break;
			case 3:
					v.x = (x) * 2 + 2.0f;	
					v.y = (y) * 2;	
					break;

			case 4:
					v.x = (x) * 2 + 3.0f;	
					v.y = (y) * 2;	
					break;
			case 5:
					v.x = (x) * 2;	
					v.y = (y) * 2;	
					break;
			case 6:
					v.x = (x) * 2 + 1.0f;	
					v.y = (y) * 2;	
					break;
			case 7:
					v.x = (x) * 2 + 2.0f;	
					v.y = (y) * 2;	
					break;

			case 8:
					v.x = (x) * 2 + 3.0f;	
					v.y = (y) * 2;	
					break;
		}

		// Number of cells in the 15 by 22 grid.
		int nCheckIndex = 330;

		bool bBlocked = false;
		// Each covered column is checked by stepping onlyindex by 22, one grid column: onlyindex 5
		// with x_size 2 checks 5 and 27. At level 0 only offsets 0 to 11 in columns 0 to 4 stay
		// open, that is floors up to 10 in five columns, matching WorldMaxX 5 and WorldMaxY 10.
		if(Manager<UserInfo>.GetInstance().WorldLv == 0)
		{
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos >= 12 && pos < 22)
				{
					bBlocked = true;
				}

				if(pos >= 34 && pos < 44)
				{
					bBlocked = true;
				}

				if(pos >= 56 && pos < 66)
				{
					bBlocked = true;
				}

				if(pos >= 78 && pos < 88)
				{
					bBlocked = true;
				}
				if(pos >= 100 )
				{
					bBlocked = true;
				}

				if(pos > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else if(Manager<UserInfo>.GetInstance().WorldLv == 1)
		{
			// At level 1, indices from 110 (five columns of 22) are blocked, matching WorldMaxX 5
			// with the full height.
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos >= 110 )
				{
					bBlocked = true;
				}
				if(pos+(22*i+1) > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else if(Manager<UserInfo>.GetInstance().WorldLv == 2)
		{
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos > 176 )
				{
					bBlocked = true;
				}
				if(pos+(22*i+1) > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else if(Manager<UserInfo>.GetInstance().WorldLv == 3)
		{
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos > 242 )
				{
					bBlocked = true;
				}
				if(pos+(22*i+1) > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else if(Manager<UserInfo>.GetInstance().WorldLv == 4)
		{
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos > 308 )
				{
					bBlocked = true;
				}
				if(pos > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else if(Manager<UserInfo>.GetInstance().WorldLv == 5)
		{
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos > 370 )
				{
					bBlocked = true;
				}

				if(pos+(22*i+1) > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}
		else {
			for(int i = 0; i < x_size; i++)
			{
				int pos = onlyindex+(22*i);
				if(pos > nCheckIndex)
				{
					bBlocked = true;
				}
			}
		}

		// A blocked cell anywhere in the footprint means no outline is created and the cancel
		// button is left as it was.
		if(bBlocked == true)
		{
			return;
		}
		GameObject line = GameObject.Instantiate(SeletLinePref, v, Quaternion.identity);
		line.gameObject.SetActive(true);
		line.gameObject.GetComponent<BuildingCtrl>().SetOnlyindex(onlyindex);
		// SetSize receives the combined switch key and buildsizeY from the selected facility.
		line.gameObject.GetComponent<BuildingCtrl>().SetSize(x_size + addsizenum, buildsizeY);

		// The cancel button appears only once the tutorial is past step 42.
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep > 42) {
			CancelBuildBtn.gameObject.SetActive(true);
		}

	}

	public void ClearSelectLine()
	{
		// FindGameObjectsWithTag returns only active objects, so inactive EVENT_PANEL objects
		// survive this clear.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("EVENT_PANEL");
		
		foreach (GameObject i in obj)
		{
			Destroy(i);
		}
	}

	public void ClearNPC()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("NPC");
		
		foreach (GameObject i in obj)
		{
			Destroy(i);
		}
	}

	public void SetElv(int onlyindex, GameObject elv)
	{	
		// Appends without a duplicate check.
		ElvObjlist.AddLast(elv);
	}	

	public void RemoveElv()
	{
		ElvObjlist.Clear();
	}

	public GameObject GetElv_Floor(int index)
	{
		foreach (GameObject elv in ElvObjlist)
		{
			// Unity's overloaded == makes destroyed objects compare equal to null, so removed
			// elevators are skipped. The first elevator whose floor matches is returned.
			if(elv != null)
			{	
				if(elv.transform.gameObject.GetComponent<CubeCtrl>().floor == index)
				{
					return elv;
				}
			}
		} 
		return null;
	}

	public void SetWorldSize()
	{
		// Before tutorial step 43 the cash shop cannot be opened. Once it opens, UICount rises by
		// one.
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			return;
		}
		CashShop.gameObject.SetActive(true);
		Manager<MenuInfo>.GetInstance().UICount++;
	}
	public void SetWorldSize2()
	{
		ClickQuestBtn();
	}

	
	public void OpenOption()
	{
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) {
			return;
		}
		// UICount is raised only when it is 0, so opening options over another panel adds nothing
		// to the count.
		if (Manager<MenuInfo>.GetInstance().UICount == 0) {
			Manager<MenuInfo>.GetInstance().UICount++;
		}
		BlackC.SetActive(true);
		OptionPage.SetActive(true);
		OptionPage.GetComponent<OptionMenu>().InitOptionPage();
	}

	public void ClickCloud()
	{
		CloudPrefab.GetComponent<CloudMsgBig>().ClickCloud();
	}

	public void ClickCancelBtn() {
		CancelBuildBtn.gameObject.SetActive(false);
		WorldMgr.GetInstance().CancelBuildflag = false;
		ClearSelectLine();
	}
	/// <summary>
	/// Below step 42 this does nothing, and at step 42 it advances the tutorial before toggling.
	/// The panel switches between height -1280 and 446 with the same pivot-split offset arithmetic
	/// as Start. The exact float comparison means any height other than -1280 is treated as
	/// expanded and collapses to -1280.
	/// </summary>
	public void ClickQuestBtn() {

		if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 42) {
			return;
		}
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 42) {
			Manager<TutorialMgr>.GetInstance().SetNext();
		}
		RectTransform panelRect = QuestPanel.GetComponent<RectTransform>();
		if (QuestPanel.GetComponent<RectTransform>().rect.height == -1280) {
			var outerSizeDelta = panelRect.rect.size;
			var minSize = new Vector2(panelRect.rect.width, 446);
			Vector2 sizeDelta = minSize - outerSizeDelta;
			panelRect.offsetMin = panelRect.offsetMin - new Vector2(sizeDelta.x * panelRect.pivot.x, sizeDelta.y * panelRect.pivot.y);
			panelRect.offsetMax = panelRect.offsetMax + new Vector2(sizeDelta.x * (1f - panelRect.pivot.x), sizeDelta.y * (1f - panelRect.pivot.y));
			QuestPanelBack.gameObject.SetActive(true);
		} else {
			var outerSizeDelta = panelRect.rect.size;
			var minSize = new Vector2(panelRect.rect.width, -1280);
			Vector2 sizeDelta = minSize - outerSizeDelta;
			panelRect.offsetMin = panelRect.offsetMin - new Vector2(sizeDelta.x * panelRect.pivot.x, sizeDelta.y * panelRect.pivot.y);
			panelRect.offsetMax = panelRect.offsetMax + new Vector2(sizeDelta.x * (1f - panelRect.pivot.x), sizeDelta.y * (1f - panelRect.pivot.y));
			QuestPanelBack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the menu for the first building of type 35 to 38 found. During the tutorial it reacts
	/// only at step 37, where it advances the step and then opens the menu. When no such building
	/// exists, an alarm is shown whether or not the tutorial is running.
	/// </summary>
	public void ClickCleanBtn()
	{
		GameObject cleanBuilding = Manager<UserInfo>.GetInstance().GetCleanBuilding();
		
		if(cleanBuilding != null)
		{	
			//튜토리얼.
			if(Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
			{
				if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 37)
				{
					Manager<TutorialMgr>.GetInstance().SetNext();
					
					Manager<MenuInfo>.GetInstance().SetMenuInfo(cleanBuilding.GetComponent<CubeCtrl>().index, cleanBuilding.GetComponent<CubeCtrl>().Level, cleanBuilding.GetComponent<CubeCtrl>().OnlyIndex, false);
				}
			}
			else
			{
				Manager<MenuInfo>.GetInstance().SetMenuInfo(cleanBuilding.GetComponent<CubeCtrl>().index, cleanBuilding.GetComponent<CubeCtrl>().Level, cleanBuilding.GetComponent<CubeCtrl>().OnlyIndex, false);	
			}
		}
		else
		{	
			Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(60), 0, string.Empty);
		}
	}
	public void ClickLobbyBtn()
	{
		// Disabled until every tutorial step is done. Afterwards it opens the expansion page and
		// raises UICount by one.
		if(Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
		{
			return;
		}
		Expand.gameObject.SetActive(true);
		Manager<MenuInfo>.GetInstance().UICount++;
		BlackBGUI.gameObject.SetActive(true);
		Expand.gameObject.GetComponent<ExpansionMenu>().SetExpansionPage();
    }

	/// <summary>
	/// Selection mode; OnClickBuildBtn sets BTN_BUILD.
	/// </summary>
	public enum BtnState
	{
		BTN_NONE = 0,
		BTN_BUILD = 1,
		BTN_CONST = 2,
		BTN_REMOVE = 3,
	}

}
