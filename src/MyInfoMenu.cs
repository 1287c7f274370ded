/*
 * Writes the player's building name, rank, experience bar, upkeep and facility stats into the info
 * panel's text fields, with numbers formatted through UserInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyInfoMenu : Manager<MyInfoMenu> {
	
	bool bShow;
	
	// 레벨, 경험치, 유지비, 쾌적, 만족, 안전, 다른 건물 닫는 버튼 등
	public Text buildnametext;
	public Text ranktext;
	public Text totalexp;
	
	public Image slider;
	
	public Text MaintCost;

	public Text Clean;
	public Text Happy;
	public Text Safepre;
	public Text SafeAns;
	
	public void ShowMyInfo() {

	}
	
	public bool GetShow() {
		return bShow;
	}
	public void SetMyInfo(string buildname, string google, int rank, int nowexp, int maxexp, int maint, float nowclean, float maxclean, int happy, int safepre, int safeans) {

		// A zero upkeep skips the whole update and leaves whatever the panel showed before.
		if (maint == 0) {
			return;
		} 
		buildnametext.text = buildname;

		ranktext.text = "RANK " + rank.ToString();
		
		totalexp.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(nowexp) + " / " + 
																Manager<UserInfo>.GetInstance().GetThousandCommaText(maxexp);
		
		// The fill is the experience fraction; for example, 250 of 1000 gives 0.25.
		slider.fillAmount = (float)nowexp / (float)maxexp;
		
		MaintCost.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(maint) + " GOLD";
		
		// Cleanliness values are truncated to int before formatting, so 12.7 shows as 12.
		Clean.text = Manager<UserInfo>.GetInstance().GetThousandCommaText((int)nowclean) + " / " + Manager<UserInfo>.GetInstance().GetThousandCommaText((int)maxclean) + " CP";
		Happy.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(happy);
		Safepre.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(safepre) + "% Increase";
		SafeAns.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(safeans) + "Sec Decease";
		
	}
}
