/*
 * Keeps a count of open UI panels and pauses TimeMgr while that count is above zero, resuming once
 * it falls back to zero. Other menus raise and lower UICount as they open and close. It also fills
 * the facility info menu from building data and per-level data.
 */
using UnityEngine;

public class MenuInfo : Manager<MenuInfo> {

	public GameObject MenuObj;
	public GameObject BGobj;
	public GameObject CleanMenuObj;
	public GameObject LobbyMenu;

    public int UICount;

	// Use this for initialization
	void Start () {
		UICount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(UICount == 0) {
			if(Manager<TimeMgr>.GetInstance().GetPause()) {
				Manager<TimeMgr>.GetInstance().SetPause(false);
			}
		}
		else  {
			// A negative count is reset to 0 here but still pauses for this frame; the next frame
			// sees 0 and resumes.
			if(UICount < 0) {
				UICount = 0;
			}
            if (!Manager<TimeMgr>.GetInstance().GetPause()) {
				Manager<TimeMgr>.GetInstance().SetPause(true);
			}
		}
    }


	public void ClickLevelUp() {
		
	}

	public void ClickRemove() {
		
	}

	public void ClickClose() {
        BGobj.gameObject.SetActive (false);

        MenuObj.gameObject.SetActive (false);
		Manager<MenuInfo>.GetInstance().UICount --;
	}

    public void SetMenuInfo(int code, int level, int onlyindex, bool CanRemove = false)
    {
        FacilityData data = Manager<CubeManager>.GetInstance().GetBuildingTypeData(code);
		// An unknown code leaves both the menu and its background untouched.
		if(data == null) {
			return;
		}
        FacilityUpgrade maxlevel = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(code);
        
        BGobj.gameObject.SetActive (true);
		// Level is 1-based, so level 1 reads Level[0]. The description string ID is the name's ID
		// plus 1000.
		MenuObj.GetComponent<InfoMenu>().SetInfo(	CanRemove,
													code				,
													onlyindex			,
													Manager<StringMgr>.GetInstance().GetFString(data.code),
													Manager<StringMgr>.GetInstance().GetFString(data.code + 1000),
													data.type			,		// 방종류
													level				,
													maxlevel.MaxLevel	,
													maxlevel.Level[level-1].costnum,			// 비용
													maxlevel.Level[level-1].repaircost,		// 건설비용
													maxlevel.Level[level-1].happy				,		// 만족도
													data.Addperson				,		// 수용인원
													maxlevel.Level[level-1].cleannum			,		// 쾌적도
													maxlevel.Level[level-1].cleanstorage		,		// 축적량
													maxlevel.Level[level-1].safeprevention	,		// 안전도 2
													maxlevel.Level[level-1].safeanswer);
    }
}
