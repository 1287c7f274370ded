using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pop-up over a tapped facility: its name and level, placed at the facility on screen. The
/// info button opens the facility's info menu.
/// </summary>
public class SelectAlarm : Manager<SelectAlarm> {

	public GameObject AlarmPanel;
	public Text NameText;
	public Text LevelText;
	public GameObject InfoBtn;

	bool bEnergy;
	int nIndex;
	int nOnlyIndex;
	int nLevel;

	/// <summary>
	/// A facility under construction (bConst) offers no info button.
	/// </summary>
	public void PopUpAlarm(bool energy, int index, int onlyIndex, bool bConst, int level, string name, Vector3 pos) {
		bEnergy = energy;
		nIndex = index;
		nOnlyIndex = onlyIndex;
		nLevel = level;

		NameText.text = name;
		LevelText.text = "LV " + level;
		InfoBtn.SetActive(!bConst);
		AlarmPanel.transform.position = Camera.main.WorldToScreenPoint(pos);
		AlarmPanel.SetActive(true);
	}

	public void FadeAlarm() {
		AlarmPanel.SetActive(false);
	}

	/// <summary>
	/// An energised index 2 tile is passed as CanRemove, which hides its sell button. At tutorial
	/// step 19 (an elevator, once the new one is placed) it moves the tutorial on.
	/// </summary>
	public void ClickInfo() {
		FadeAlarm();
		Manager<MenuInfo>.GetInstance().SetMenuInfo(nIndex, nLevel, nOnlyIndex, bEnergy);
		if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 19)
			Manager<TutorialMgr>.GetInstance().SetNext();
	}
}
