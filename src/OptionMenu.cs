/*
 * Drives the option screen. Volume sliders write to UserInfo, the music source and a sound-effect
 * prefab, then save the options. Four tabs share the screen with one menu shown at a time. Cloud
 * save and load go through DataMgr and GPGSMgr, and a language choice maps a tab index to a
 * StringMgr language index. InitOptionPage resets the tabs to the first one and fills in the name,
 * cloud text and profile picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenu : MonoBehaviour {
	public Slider MusicVol;
	public Slider FXVol;

	public GameObject CoinPref;
	
	public GameObject HelpBtn;
	public GameObject LangBtn;

	public GameObject CSaveBtn;
	public GameObject CLoadBtn;
	
	public GameObject Save1Btn;
	public GameObject Load1Btn;
	
	public GameObject Save2Btn;
	public GameObject Load2Btn;
	
	public GameObject Save3Btn;
	public GameObject Load3Btn;

	public Text CloudSaveString;
	public string CloudString;

	public Text CloudUserInfo;

	public GameObject LanguMenu;

	public float bgmvol;
	public float sfxvol;

	// 구글 로그인, 언어 추가, 게스트 추가
	public GameObject[] TabBtn;				// 4개
	public GameObject[] TabMenu;			// 4개

	public int nowTab;

	public Text googleName;
	public Text BuildingName;
	public GameObject GoogleFaceImg;

	public int localLangindex;

	// Use this for initialization
	void Start () {
		nowTab = 0;
		localLangindex = 0;

		// The stored bgmvol goes to both the slider and the music source; the next line does the
		// same for effects on CoinPref.
		Manager<MusicMgr>.GetInstance().GetComponent<AudioSource>().volume = MusicVol.value = bgmvol;
		
		CoinPref.GetComponent<AudioSource>().volume = FXVol.value = sfxvol;
	}

	public void SetCloudSave(int SaveTime, int Lv, int gold) {
		CLoadBtn.SetActive(true);

	}

	public void SetSave1(int SaveTime, int Lv, int gold) {
		Load1Btn.SetActive(true);
	}

	public void SetSave2(int SaveTime, int Lv, int gold) {
		Load2Btn.SetActive(true);
	}

	public void SetSave3(int SaveTime, int Lv, int gold) {
		Load3Btn.SetActive(true);
	}

	public void SetVolume() {
		// The slider value is copied to UserInfo and bgmvol, applied to the music, then persisted
		// through SaveOption.
		Manager<UserInfo>.GetInstance().bgmVol = bgmvol = MusicVol.value;
		Manager<MusicMgr>.GetInstance().GetComponent<AudioSource>().volume = MusicVol.value;
		Manager<DataMgr>.GetInstance ().SaveOption ();
	}

	public void SetFX() {
		Manager<UserInfo>.GetInstance().sfxVol = sfxvol = FXVol.value;
		CoinPref.GetComponent<AudioSource>().volume = FXVol.value;
		Manager<DataMgr>.GetInstance ().SaveOption ();
	}

	/// <summary>
	/// Unlike SetVolume, this only stores the value; nothing is applied to audio or saved.
	/// </summary>
	public void SaveVol(float vol) {
		Manager<UserInfo>.GetInstance().bgmVol = bgmvol = vol;
	}

	public void SaveFX(float vol) {
		Manager<UserInfo>.GetInstance().sfxVol = sfxvol = vol;
	}

	public void SetCloudSaveData() {
		CloudSaveString.text = CloudString;
	}

	public void ClickHelp() {

	}

	public void ClickLanguage() {
		LanguMenu.gameObject.SetActive(true);
		LanguMenu.GetComponent<LanguageMenu>().SetLanguage();
		Manager<MenuInfo>.GetInstance().UICount ++;
		// The increment and decrement cancel out, leaving UICount unchanged as the language picker
		// takes this menu's place.
		gameObject.SetActive(false);
		Manager<MenuInfo>.GetInstance().UICount --;
	}

	public void ClickCloudSave() {
        
        // Loading mode 0 starts first. Then user, constant, option and quest data are saved before
        // SaveToCloud runs.
        Manager<DataMgr>.GetInstance().StartLoading(true, 0);
		Manager<DataMgr>.GetInstance().SaveUserState();
		Manager<DataMgr>.GetInstance().SaveConstState();
		Manager<DataMgr>.GetInstance().SaveOption();
		Manager<QuestMgr>.GetInstance ().SaveQuestData ();
		Manager<GPGSMgr>.GetInstance().SaveToCloud();
	}	

	public void ClickSave1() {
		
	}

	public void ClickSave2() {

	}

	public void ClickSave3() {

	}

	public void ClickCloudLoad() {
		// Cloud loading uses mode 1, where saving uses 0.
		Manager<DataMgr>.GetInstance().StartLoading(true, 1);
		Manager<GPGSMgr>.GetInstance().LoadFromCloud();
	}

	public void ClickLoad1() {

	}

	public void ClickLoad2() {

	}

	public void ClickLoad3() {

	}

	public void Close() {
		Manager<WorldMgr>.GetInstance().BlackC.SetActive(false);
		Manager<MenuInfo>.GetInstance().UICount --;
		gameObject.SetActive(false);	
	}

	public void InitOptionPage() {
		// 초기 설정
		if(TabBtn[3].gameObject.GetComponent<Toggle>().isOn) {
			TabBtn[3].gameObject.GetComponent<Toggle>().isOn = false;
		}
		
		if(TabBtn[1].gameObject.GetComponent<Toggle>().isOn) {
			TabBtn[1].gameObject.GetComponent<Toggle>().isOn = false;
		}
		
		if(TabBtn[2].gameObject.GetComponent<Toggle>().isOn) {
			TabBtn[2].gameObject.GetComponent<Toggle>().isOn = false;
		}
		
		// Tabs 1 to 3 are switched off and tab 0 on, so the toggles agree with the ClickTab(0)
		// call below.
		if(TabBtn[0].gameObject.GetComponent<Toggle>().isOn == false) {
			TabBtn[0].gameObject.GetComponent<Toggle>().isOn = true;
		}
		
		ClickTab(0);
		
		BuildingName.text = Manager<UserInfo>.GetInstance().BuilingName;
		
		// 구글 닉네임 설정
		if(Manager<GPGSMgr>.GetInstance().GetNameGPGS() != null) {
			googleName.text = Manager<GPGSMgr>.GetInstance().GetNameGPGS();
		}
		else {
			// Without a player name, the field is cleared rather than kept from an earlier
			// opening.
			googleName.text = string.Empty;
		}
		
		// 클라우드 저장 데이터 불러오기
		SetCloudSaveData();
		
		// 프로필 사진 가져오기
		Texture2D tex = Manager<GPGSMgr>.GetInstance().GetImageGPGS();
		
		// The profile texture becomes a sprite that covers the whole image with a centred pivot;
		// with no texture, the old sprite stays.
		if(tex != null) {
			Rect rect = new Rect(0,0,tex.width, tex.height);
			GoogleFaceImg.GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
		}
	}
	
	void OffTab() {
		// Both loops assume TabBtn and TabMenu have at least four entries.
		for(int i=0; i<4; ++i) {
			TabBtn[i].gameObject.SetActive(false);
		}
	}
	
	void OffMenu() {
		for(int i=0; i<4; ++i) {
			TabMenu[i].gameObject.SetActive(false);
		}
	}

	public void ClickTab(int index) {
		nowTab = index;
		
		OffMenu();
		TabMenu [index].gameObject.SetActive (true);
		
		// Tab 3 is the language tab, and its toggle is synced to WorldMgr.OptionLangindex each
		// time it opens.
		if(index == 3) {
			TabMenu[index].gameObject.GetComponent<OptionLang>().SetLangIndex(Manager<WorldMgr>.GetInstance().OptionLangindex);
		}
	}

	public void ClickProtect() {
		Application.OpenURL("https://docs.google.com/document/d/PRIVACY_POLICY_DOCUMENT_ID/pub");
	}

	public void ClickLang(int index) {

		Manager<WorldMgr>.GetInstance().OptionLangindex = index;

		// The option index and the StringMgr language index differ; for example, option 1 sets
		// nLangIndex to 22. Any index above 6 falls back to the value for case 0.
		switch(Manager<WorldMgr>.GetInstance().OptionLangindex) {
		case 0:	// 한국어
			Manager<StringMgr>.GetInstance().nLangIndex = 10;
			break;
		case 1:	// 영어
			Manager<StringMgr>.GetInstance().nLangIndex = 22;
			break;
		case 2: // 일어
			Manager<StringMgr>.GetInstance().nLangIndex = 23;
			break;
		case 3: // 중국
			Manager<StringMgr>.GetInstance().nLangIndex = 6;
			break;
		case 4: // 인도
			Manager<StringMgr>.GetInstance().nLangIndex = 34;
			break;
		case 5:	// 베트남
			Manager<StringMgr>.GetInstance().nLangIndex = 28;
			break;
		case 6:	// 아랍
			Manager<StringMgr>.GetInstance().nLangIndex = 15;
			break;
		default:	// 한국어
			Manager<StringMgr>.GetInstance().nLangIndex = 10;
			break;
		}

		// The user state is saved before the menus are redrawn in the new language.
		Manager<DataMgr>.GetInstance().SaveUserState();
		Manager<MenuString>.GetInstance().SetMenuString();
	}
}
