/*
 * Fills a language picker's fifteen labels from the string table. On confirm it writes the chosen
 * index into StringMgr, refreshes the menu text and closes itself. SetLanguage must run before the
 * picker is used, because it seeds selectindex with the current language.
 */
using UnityEngine;

public class LanguageMenu : MonoBehaviour {

	// 0번 한국어부터 순서대로 
	private int selectindex;
	
	public UnityEngine.UI.Text[] Langtext;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetLanguage() {
		selectindex = Manager<StringMgr>.GetInstance().nLangIndex;

		// 텍스트 설정
		Langtext[0].text = Manager<StringMgr>.GetInstance().GetString(70);
		// Labels come in groups of three whose IDs step by 5 (70, 75, 80, then 71, 76, 81, and so
		// on), and the last group ends on 92. Langtext needs at least 15 entries.
		Langtext[1].text = Manager<StringMgr>.GetInstance().GetString(75);
		Langtext[2].text = Manager<StringMgr>.GetInstance().GetString(80);

		Langtext[3].text = Manager<StringMgr>.GetInstance().GetString(71);
		Langtext[4].text = Manager<StringMgr>.GetInstance().GetString(76);
		Langtext[5].text = Manager<StringMgr>.GetInstance().GetString(81);
		
		Langtext[6].text = Manager<StringMgr>.GetInstance().GetString(72);
		Langtext[7].text = Manager<StringMgr>.GetInstance().GetString(77);
		Langtext[8].text = Manager<StringMgr>.GetInstance().GetString(82);

		Langtext[9].text = Manager<StringMgr>.GetInstance().GetString(73);
		Langtext[10].text = Manager<StringMgr>.GetInstance().GetString(78);
		Langtext[11].text = Manager<StringMgr>.GetInstance().GetString(83);

		Langtext[12].text = Manager<StringMgr>.GetInstance().GetString(74);
		Langtext[13].text = Manager<StringMgr>.GetInstance().GetString(79);
		Langtext[14].text = Manager<StringMgr>.GetInstance().GetString(92);
	}

	public void ClickLangIndex(int index) {
		selectindex = index;
	}

	public void ClickSetBtn() {
		Manager<WorldMgr>.GetInstance().BlackC.SetActive(false);
		// The index goes into nLangIndex as it is. If no language was clicked, it keeps the value
		// SetLanguage read, so the language stays unchanged.
		Manager<StringMgr>.GetInstance().nLangIndex = selectindex;

		Manager<MenuString>.GetInstance().SetMenuString();
		// Closing removes this panel from MenuInfo's count of open panels.
		Manager<MenuInfo>.GetInstance().UICount --;
		gameObject.SetActive(false);
	}
}
