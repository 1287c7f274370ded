/*
 * Holds the player's running totals (gold, cash, rank, experience, cleanliness, happiness) and the
 * list of placed building objects, and keeps the on-screen texts and two ring gauges in step with
 * them. Other managers reach it through Manager<UserInfo>.GetInstance(). The earning and spending
 * methods change a balance and then call DataMgr.SaveUserState, so most changes are written out at
 * once. SetTotal and CleanMax walk LinkedObj, sum each CubeCtrl into the totals, then call
 * CalculHappy and SetInfo to refresh the texts. GetExp advances Rank against RankMgr thresholds
 * and, on a rank-up, calls LevelUpStart, which pauses time and fills the unlock list for the new
 * rank.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class UserInfo : Manager<UserInfo> {

    public int ClickCountNum = 1;
    /// <summary>
    /// Starting balance before any load. UseGold refuses any spend that would take it below zero,
    /// while GetGold adds without an upper limit.
    /// </summary>
    public int Gold = 30000;

    public int Exp;
    public int Rank;
	/// <summary>
	/// Sum of NowClean over the buildings in LinkedObj, written by SetTotal and CleanMax. Update
	/// shows NowClean / MaxClean on RingGauge2 every frame.
	/// </summary>
	public float NowClean;
    public float MaxClean;
    /// <summary>
    /// Sum of the buildings' Happy values. CalculHappy adds it to both the top and the bottom of
    /// its ratio.
    /// </summary>
    public float MaxHappy;
	public float totalcleannum;
	public int Cash;
	/// <summary>
	/// Percentage produced by CalculHappy and clamped at zero.
	/// </summary>
	public int TotalHappy;
	public int depression;
    public Text GoldText; 
    public Text CashText; 
    public Text TotalText; 
    public Text RankText;
    public Text ExpText;

	public int WorldLv;
	public int WorldFreeLv;
	public int WorldCashLv;
	public int WorldMaxX;
	public int WorldMaxY;

	public Image RingGauge;
	public Image RingGauge2;
	/// <summary>
	/// Threshold last passed to SetUpdateExp, kept so the info panel can show progress against it.
	/// </summary>
	int MaxExp;
	public Animator LVUPAnim;
	public Animator LVUPAnim2;
	public GameObject LvObj;
    public Text LvTex;

    public GameObject ListItem;
    public GameObject scrollContents;
    public GameObject UnlockList;

    //점수 표시
    public int scoreValue;   // 게임 진행 중 점수를 받아서 저장할 변수
    public int scoreValue2;

    //sfx
    public GameObject OptionPage;
    public float sfxVol = 1f;
    public float bgmVol = 1f;

	/// <summary>
	/// Every placed building GameObject. The scans below read a CubeCtrl from each entry directly,
	/// so each entry must carry that component.
	/// </summary>
	public System.Collections.Generic.LinkedList<GameObject> LinkedObj = new System.Collections.Generic.LinkedList<GameObject>();

    public string BuilingName;
    public Text InputName;

    public int TotalSafePrevention;
    public int TotalRepairCost;
    public int TotalSafeAnswer;

	public GameObject myinfo;

    public int nowProfit;
    public int nowMonthProfit;
    public int nowCost;


    public GameObject CoinSound;

    public int BB ;

	public void SaveState()
	{
	}

	/// <summary>
	/// Appends without a duplicate check, so adding the same object twice makes it count twice in
	/// SetTotal and in the counts below.
	/// </summary>
	public void AddLinkObj(GameObject elv)
	{
		LinkedObj.AddLast(elv);
	}

	public void RemoveLinkObj()
	{
		LinkedObj.Clear();
	}

	/// <summary>
	/// LinkedList.Remove takes out only the first matching node, and it does nothing but return
	/// false when the object is absent.
	/// </summary>
	public void DelLinkObj(GameObject elv)
	{
		LinkedObj.Remove (elv);
	}

	/// <summary>
	/// SetTotal fills the totals and texts from LinkedObj. Both gauges are then zeroed, and SetExp
	/// refills the experience gauge from the current rank's threshold.
	/// </summary>
	public void Initialize()
	{
        LvObj.SetActive(false);
		SetTotal();
		SetInfo();
        SetWorldLv();
		RingGauge.fillAmount = 0;
		RingGauge2.fillAmount = 0;
        SetExp();
    }

    void SetExp()
    {
        RankData rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(Rank);
        // When RankMgr has no data for the current rank, the experience gauge keeps the zero fill
        // that Initialize set.
        if (rankData == null)
        {
            return;
        }
        SetUpdateExp(rankData.Exp, Exp);
    }
	public void CalculHappy()
	{
		// Happiness is (NowClean + MaxHappy) as a percentage of (MaxClean + MaxHappy). For
		// example, NowClean 30, MaxClean 50 and MaxHappy 50 give 80 / (100 * 0.01) = 80. The cast
		// to int truncates any fraction.
		TotalHappy = (int)((NowClean + MaxHappy) / ((MaxClean + MaxHappy) * 0.01));
		if (TotalHappy < 0)
		{
			TotalHappy = 0;
		}
        TotalText.text = TotalHappy.ToString();

        // The same values also drive the icons in HappyPanel, so the text and the icons agree.
        Manager<HappyPanel>.GetInstance().SetIconHappy(TotalHappy);
		Manager<HappyPanel>.GetInstance().SetIconPression(depression);

	}



	/// <summary>
	/// Adds to both the balance and nowProfit and reports the new balance as a score. At most one
	/// of three achievements is unlocked, chosen by the band the balance falls in: 25,000 unlocks
	/// 18 and 250,000 unlocks 19. A balance of 10,000,000 or more unlocks none of them.
	/// </summary>
	public void GetGold(int money)
	{

        Gold += money;
        nowProfit += money;

        Manager<GPGSMgr>.GetInstance().ReportScore(Gold);
        
		if(Gold >= 10000 && Gold < 100000)
		{
			Manager<GPGSMgr>.GetInstance().UnlockAchieve(18);	
		}
		
		if(Gold >= 100000 && Gold < 1000000)
		{
			Manager<GPGSMgr>.GetInstance().UnlockAchieve(19);	
		}
		
		if(Gold >= 1000000 && Gold < 10000000)
		{
			Manager<GPGSMgr>.GetInstance().UnlockAchieve(20);	
		}

        // Persisted after every gain, so a crash right after a reward keeps the gold.
        Manager<DataMgr>.GetInstance().SaveUserState();
	}

	public void GetCash(int money)
	{
		Cash += money;
        Manager<DataMgr>.GetInstance().SaveUserState();
	}

	/// <summary>
	/// Unlike GetGold and GetCash, this does not save. SetTotal and CleanMax later reset
	/// TotalSafePrevention to the sum over buildings, which replaces what was added here.
	/// </summary>
	public void GetSaveper(int saveper)
	{
		TotalSafePrevention += saveper;
	}

	/// <summary>
	/// Spends only when the balance covers the whole amount. With Cash 100, UseCash(100) leaves 0
	/// and returns true, while UseCash(101) changes nothing and returns false.
	/// </summary>
	public bool UseCash(int money)
	{
		if(Cash - money >= 0)
		{
			Cash -= money;
            Manager<DataMgr>.GetInstance().SaveUserState();
			return true;
		}

		return false;
	}
	public bool UseGold(int money)
	{
		if(Gold - money >= 0)
		{
            Gold -= money;
            Manager<DataMgr>.GetInstance().SaveUserState();
            return true;
		}
		return false;
	}

	public void UseFinish()
	{

	}

	/// <summary>
	/// Achievement unlocks are checked against the Rank held before this gain is applied, in
	/// five-rank bands from 5 up to 34.
	/// </summary>
	public void GetExp(int exp)
	{
        if (Manager<UserInfo>.GetInstance().Rank >= 5 && Manager<UserInfo>.GetInstance().Rank < 10)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(2);
        }
        if (Manager<UserInfo>.GetInstance().Rank >= 10 && Manager<UserInfo>.GetInstance().Rank < 15)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(3);
        }
        if (Manager<UserInfo>.GetInstance().Rank >= 15 && Manager<UserInfo>.GetInstance().Rank < 20)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(4);
        }
        if (Manager<UserInfo>.GetInstance().Rank >= 20 && Manager<UserInfo>.GetInstance().Rank < 25)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(5);
        }
        if (Manager<UserInfo>.GetInstance().Rank >= 25 && Manager<UserInfo>.GetInstance().Rank < 30)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(6);
        }
        if (Manager<UserInfo>.GetInstance().Rank >= 30 && Manager<UserInfo>.GetInstance().Rank < 35)
        {
            Manager<GPGSMgr>.GetInstance().UnlockAchieve(7);
        }

        // Ranks below 29 accumulate experience against the current rank's threshold; rank 29 goes
        // to 30, the last rank.
        if (Rank < 29)
        {
            // If the current rank has no threshold, the user state is still saved and the
            // experience is not added.
            RankData rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(Rank);
            if (rankData == null)
            {
                Manager<DataMgr>.GetInstance().SaveUserState();
                return;
            }
            Exp += exp;
            // Leftover experience is dropped rather than carried over. With a threshold of 100,
            // Exp 90 and a gain of 30, Rank rises by one and Exp becomes 0, not 20.
            if (Exp >= rankData.Exp)
            {
                Rank++;
                Exp = 0;
                // The gauge measures against the new rank's threshold.
                rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(Rank);
                // Rank is already raised at this point, so LevelUpStart shows the new rank and
                // lists its unlocks.
                LevelUpStart();
                Manager<ShopListMgr>.GetInstance().SetAllShopList();
            }
            SetUpdateExp(rankData.Exp, Exp);
            Manager<DataMgr>.GetInstance().SaveUserState();
        }
        else if(Rank == 29)
        {
            RankData rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(29);
            if (rankData == null)
            {
                Manager<DataMgr>.GetInstance().SaveUserState();
                return;
            }
            // Any gain at rank 29 moves straight to 30, whatever its size. Exp is set to rank 29's
            // threshold, so the gauge fill becomes threshold / threshold = 1.
            Rank = 30;
            Exp = rankData.Exp;            
            LevelUpStart();
            Manager<ShopListMgr>.GetInstance().SetAllShopList();
            SetUpdateExp(rankData.Exp, Exp);
            Manager<DataMgr>.GetInstance().SaveUserState();
        }
        else
        {
            // At rank 30 or above, Rank is pinned to 30 with a full gauge, and no level-up popup
            // or shop refresh runs.
            RankData rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(29);
            if (rankData == null)
            {
                Manager<DataMgr>.GetInstance().SaveUserState();
                return;
            }

            Rank = 30;
            Exp = rankData.Exp;
            SetUpdateExp(rankData.Exp, Exp);
            Manager<DataMgr>.GetInstance().SaveUserState();
        }
	}

	/// <summary>
	/// Opens the level-up popup. It marks a menu as shown, pauses the game clock, rebuilds the
	/// unlock list for the current Rank and raises MenuInfo.UICount by one for the popup.
	/// </summary>
	public void LevelUpStart()
	{
		Manager<WorldMgr>.GetInstance().nShowMenu = true;
		Manager<TimeMgr>.GetInstance().SetPause(true);
		GetUnlockList();
		Manager<MenuInfo>.GetInstance().UICount++;
        LvObj.SetActive(true);
        LvTex.text = Rank.ToString();
        // The alarm appears only on reaching rank 5, and only while BB is 0.
        if (Rank == 5 && BB == 0 )
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(9999, Manager<StringMgr>.GetInstance().GetString(243), 2, string.Empty);

        }
		LVUPAnim.SetTrigger("StartPlay");
		LVUPAnim2.SetTrigger("StartPlay");
	}
	public void SetUpdateExp(int max, int now)
	{
		// Fill is now / max, so 40 of 200 gives 0.2. A max of 0 makes the float division yield
		// infinity or NaN rather than throw.
		RingGauge.fillAmount = (float)now / (float)max;
		Exp = now;
		MaxExp = max;
	}

	public void SetUpdateClean()
	{
		// Called from Update every frame, so the cleanliness gauge follows NowClean without
		// explicit refreshes.
		RingGauge2.fillAmount = NowClean / MaxClean;

	}
	// Update is called once per frame
	void Update () {
        GoldText.text = GetThousandCommaText(Gold);
        CashText.text = GetThousandCommaText(Cash);

		SetUpdateClean();
	}

   public string GetThousandCommaText(int Data)
    {
        // The #,##0 pattern groups thousands with the current culture's separator. Under an
        // English culture 1234567 becomes 1,234,567, and 0 stays 0.
        return string.Format("{0:#,##0}", Data);
    }


	/// <summary>
	/// Computes the same sums as SetTotal, except that each building's NowClean is first set to its
	/// MaxClean, so the resulting NowClean equals MaxClean. RepairCost is added only for buildings
	/// whose bConst is false.
	/// </summary>
	public void CleanMax()
	{
		int tempCleanMax = 0;
		int tempCleanNow = 0;
		int tempTotalHappty = 0;
		TotalRepairCost = 0;
		TotalSafePrevention = 0;
		TotalSafeAnswer = 0;

		foreach(GameObject temp in LinkedObj)
		{
			temp.transform.gameObject.GetComponent<CubeCtrl>().NowClean = temp.transform.gameObject.GetComponent<CubeCtrl>().MaxClean;
			tempCleanMax += temp.transform.gameObject.GetComponent<CubeCtrl>().MaxClean;
			tempCleanNow += temp.transform.gameObject.GetComponent<CubeCtrl>().NowClean;
			tempTotalHappty += temp.transform.gameObject.GetComponent<CubeCtrl>().Happy;
			TotalSafePrevention += temp.transform.gameObject.GetComponent<CubeCtrl>().Saveper;
			TotalSafeAnswer += temp.transform.gameObject.GetComponent<CubeCtrl>().SafeAnswer;

			if (temp.transform.gameObject.GetComponent<CubeCtrl>().bConst == false)
			{
				TotalRepairCost += temp.transform.gameObject.GetComponent<CubeCtrl>().RepairCost;
			}
		}

		

		MaxClean = tempCleanMax;
		NowClean = tempCleanNow;
		MaxHappy = tempTotalHappty;
        CalculHappy();
        SetInfo();

		// The info panel is refreshed only while myinfo is active; otherwise it keeps older values
		// until the next recount.
		if(myinfo.gameObject.active)
		{
			Manager<MyInfoMenu>.GetInstance().SetMyInfo(BuilingName, "owner@mail.example",Rank, 
			                 Exp, MaxExp, TotalRepairCost, NowClean,MaxClean, 
			                 TotalHappy,TotalSafePrevention, TotalSafeAnswer);
		}
	}

	/// <summary>
	/// Linear search over LinkedObj. It returns the first building whose OnlyIndex matches, or
	/// null.
	/// </summary>
	public CubeCtrl GetCubeCtrlFromIndex(int onlyindex)
	{
		foreach(GameObject temp in LinkedObj)
		{
			if (temp.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex == onlyindex)
			{
				return temp.transform.gameObject.GetComponent<CubeCtrl>();
			}
		}

		return null;
	}

	public bool GetIsThereBuilding(int onlyindex)
	{
		// Indices outside 0 to 329 report no building without touching CubeList. 330 is the
		// 15-column by 22-row grid that WorldMgr creates.
		if(onlyindex >= 330)
		{
			return false;
		}

		if(onlyindex < 0)
		{
			return false;
		}

		// The cube at the index must be present in CubeList and carry CubeData.
		if (Manager<CubeManager>.GetInstance().CubeList[onlyindex].GetComponent<CubeData>().bEmpty != true)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only when no placed building has type 35, 36, 37 or 38. GetCleanBuilding looks
	/// for the same four types.
	/// </summary>
	public bool GetCleanRoomPossible()
	{
		bool tempState = true;
		int check = 0;
		foreach(GameObject temp in LinkedObj)
		{
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 35)
			{
				check ++;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 36)
			{
				check ++;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 37)
			{
				check ++;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 38)
			{
				check ++;
			}
		}
		if(check > 0)
		{
			tempState = false;
		}
		
		return tempState;
	}

	public int GetBuildingCountFromIndex(int code)
	{
		int check = 0;
		foreach(GameObject temp in LinkedObj)
		{
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == code)
			{
				check ++;
			}
		}

		return check;
	}

	public int GetCubeDataCount()
	{
		return LinkedObj.Count;
	}

	public GameObject GetCleanBuilding()
	{
		foreach(GameObject temp in LinkedObj)
		{
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 35)
			{
				return temp;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 36)
			{
				return temp;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 37)
			{
				return temp;
			}
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == 38)
			{
				return temp;
			}
		}

		return null;
	}

    public GameObject GetLobbyBuilding()
    {
        foreach (GameObject temp in LinkedObj)
        {
            if (temp.transform.gameObject.GetComponent<CubeCtrl>().index == 1)
            {
                return temp;
            }
        }

        return null;
    }

	/// <summary>
	/// Highest Level among buildings of the given type, or 0 when none is placed.
	/// </summary>
	public int GetCubeDataLevelFromIndex(int code)
	{
		int lv = 0;
		foreach(GameObject temp in LinkedObj)
		{
			if(temp.transform.gameObject.GetComponent<CubeCtrl>().index == code)
			{
				if(temp.transform.gameObject.GetComponent<CubeCtrl>().Level >= lv)
				{
                    lv = temp.transform.gameObject.GetComponent<CubeCtrl>().Level;
				}
			}
		}

		return lv ;
	}

	/// <summary>
	/// Returns the type of the building at a 1-based position in the list, or 0
	/// when the position is out of range.
	/// </summary>
	public int GetCubeDataCodeFromPosition(int position)
	{
		// The counter starts at 1, so position 1 is the first node. With three buildings, position
		// 2 returns the second one's type.
		int check = 1;
		foreach(GameObject temp in LinkedObj)
		{
			if(position == check)
			{
				return temp.transform.gameObject.GetComponent<CubeCtrl>().index;
			}
			else
			{
				check ++;
			}
		}

		return 0 ;
	}

	/// <summary>
	/// Recomputes every total from scratch rather than adjusting it, so calling it after any add or
	/// remove keeps the totals consistent. That is why the three Total fields are zeroed before the
	/// loop.
	/// </summary>
	public void SetTotal()
	{
		int tempCleanMax = 0;
		int tempCleanNow = 0;
		int tempTotalHappty = 0;
		TotalRepairCost = 0;
		TotalSafePrevention = 0;
		TotalSafeAnswer = 0;

		foreach(GameObject temp in LinkedObj)
		{
			tempCleanMax += temp.transform.gameObject.GetComponent<CubeCtrl>().MaxClean;
			tempCleanNow += temp.transform.gameObject.GetComponent<CubeCtrl>().NowClean;
			tempTotalHappty += temp.transform.gameObject.GetComponent<CubeCtrl>().Happy;
			TotalSafePrevention += temp.transform.gameObject.GetComponent<CubeCtrl>().Saveper;
			TotalSafeAnswer += temp.transform.gameObject.GetComponent<CubeCtrl>().SafeAnswer;
			
			if (temp.transform.gameObject.GetComponent<CubeCtrl>().bConst == false)
			{
				TotalRepairCost += temp.transform.gameObject.GetComponent<CubeCtrl>().RepairCost;
			}

		}
		
		
		MaxClean = tempCleanMax;
		NowClean = tempCleanNow;
		MaxHappy = tempTotalHappty;
        CalculHappy();
        SetInfo();
		if(myinfo.gameObject.active)
		{
			Manager<MyInfoMenu>.GetInstance().SetMyInfo(BuilingName, "owner@mail.example",Rank, 
			                 Exp, MaxExp, TotalRepairCost, NowClean,MaxClean, 
			                 TotalHappy,TotalSafePrevention, TotalSafeAnswer);
		}
	}

	/// <summary>
	/// Pushes the current TotalHappy, Rank and Exp into their texts. Callers run CalculHappy first
	/// so TotalHappy is current.
	/// </summary>
	public void SetInfo()
    {
        TotalText.text = TotalHappy.ToString();
        RankText.text = Rank.ToString();
        ExpText.text = Exp.ToString();
	}

	public void SetMaxHappy()
	{
	}

	public void SetWorldLv()
	{		
		SetWorldLvForXY ();		
	}


	/// <summary>
	/// Maps WorldLv to the buildable size. Level 0 is 5 by 10; from level 1 the height stays 20 and
	/// the width grows from 5 by 3 per level, reaching 20 at level 6. Any other value leaves
	/// WorldMaxX and WorldMaxY unchanged.
	/// </summary>
	public void SetWorldLvForXY()
	{		
		
		Debug.Log ("SetWorldLevel !!!  : " + WorldLv);

		switch (WorldLv) {
		case 0:
			WorldMaxX = 5;
			WorldMaxY = 10;
			break;
			
		case 1:
			WorldMaxX = 5;
			WorldMaxY = 20;
			break;
			
		case 2:
			WorldMaxX = 8;
			WorldMaxY = 20;
			break;
			
		case 3:
			WorldMaxX = 11;
			WorldMaxY = 20;
			break;
			
		case 4:
			WorldMaxX = 14;
			WorldMaxY = 20;
			break;
		case 5:
			WorldMaxX = 17;
			WorldMaxY = 20;
			break;
		case 6:
			WorldMaxX = 20;
			WorldMaxY = 20;
			break;			
		}

	}

	void ResetScroll()
	{
		// childCount is read once before the loop. Destroy takes effect at the end of the frame,
		// so every child can still be reached by index while the loop runs.
		int nCount = scrollContents.transform.childCount;
		for (int i = 0; i < nCount; ++i)
		{
			GameObject temp = scrollContents.transform.GetChild(i).gameObject;
			Destroy(temp);
		}
	}

    public void Applysound()
    {
        Manager<MusicMgr>.GetInstance().GetComponent<AudioSource>().volume = bgmVol;
        CoinSound.GetComponent<AudioSource>().volume = sfxVol;
    }

    /// <summary>
    /// Empties the unlock list and resets its size first, so no rows from a previous rank remain.
    /// With no RankData the list stays empty.
    /// </summary>
    public void GetUnlockList()
    {
        ResetScroll();
        scrollContents.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        RankData rankData = Manager<RankMgr>.GetInstance().GetRankTypeData(Rank);

        if (rankData == null)
        {
            return;
        }

        // Each non-zero Unlock slot becomes one row. Slots 2 to 4 each add 100 to the content
        // height, while slot 1 adds nothing.
        if (rankData.Unlock1 != 0)
        {
            GameObject listitem = Instantiate(ListItem);
            listitem.transform.SetParent(scrollContents.transform, false);
            UnlockItemData unlockitemdata = listitem.GetComponent<UnlockItemData>();
            unlockitemdata.imgcode = 0;
            unlockitemdata.unlockName = Manager<StringMgr>.GetInstance().GetString(rankData.Unlock1);
            unlockitemdata.unlockMsg = Manager<StringMgr>.GetInstance().GetString(rankData.Unlockreward1);
            unlockitemdata.DispRoomData();
        }

        if (rankData.Unlock2 != 0)
        {
            GameObject listitem = Instantiate(ListItem);
            listitem.transform.SetParent(scrollContents.transform, false);
            UnlockItemData unlockitemdata = listitem.GetComponent<UnlockItemData>();
            unlockitemdata.imgcode = 0;
            unlockitemdata.unlockName = Manager<StringMgr>.GetInstance().GetString(rankData.Unlock2);
            unlockitemdata.unlockMsg = Manager<StringMgr>.GetInstance().GetString(rankData.Unlockreward2);
            unlockitemdata.DispRoomData();

            scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 100);
        }

        if (rankData.Unlock3 != 0)
        {
            GameObject listitem = Instantiate(ListItem);
            listitem.transform.SetParent(scrollContents.transform, false);
            UnlockItemData unlockitemdata = listitem.GetComponent<UnlockItemData>();
            unlockitemdata.imgcode = 0;
            unlockitemdata.unlockName = Manager<StringMgr>.GetInstance().GetString(rankData.Unlock3);
            unlockitemdata.unlockMsg = Manager<StringMgr>.GetInstance().GetString(rankData.Unlockreward3);
            unlockitemdata.DispRoomData();

            scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 100);
        }

        if (rankData.Unlock4 != 0)
        {
            GameObject listitem = Instantiate(ListItem);
            listitem.transform.SetParent(scrollContents.transform, false);
            UnlockItemData unlockitemdata = listitem.GetComponent<UnlockItemData>();
            unlockitemdata.imgcode = 0;
            unlockitemdata.unlockName = Manager<StringMgr>.GetInstance().GetString(rankData.Unlock4);
            unlockitemdata.unlockMsg = Manager<StringMgr>.GetInstance().GetString(rankData.Unlockreward4);
            unlockitemdata.DispRoomData();

            scrollContents.GetComponent<RectTransform>().sizeDelta += new Vector2(0, 100);
        }
    }

    public void SetBuildingName()
    {
        // Any non-empty input is accepted and the tutorial moves on. An empty name shows an alarm
        // and leaves BuilingName as it was.
        if (InputName.text.Count() != 0)
        {
            BuilingName = InputName.text;
            Manager<TutorialMgr>.GetInstance().SetNext();
        }
        else
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0,Manager<StringMgr>.GetInstance().GetString(90), 0, string.Empty);
        }

    }
}
