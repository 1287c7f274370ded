/*
 * Shows a tip panel with an icon chosen by type, a title and a description, and hides it when its
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTip : MonoBehaviour {

	public GameObject HappyIcon;
	public Text Titletext;
	public Text Desctext;
	
	
	public void SetTip(int type, string Title, string Desc) {
		gameObject.SetActive(true);

		HappyIcon.GetComponent<Image>().sprite = Manager<ReturnShopImg> .GetInstance().GetHappyIcon(type);
		Titletext.text = Title;
		Desctext.text = Desc;

		// Each field is replaced by the Text that SetArabic returns, using title or message
		// layout.
		Titletext = Manager<ArabicTextMgr>.GetInstance().SetArabic(Titletext, ARABIC_TEXT_TYPE.TITLE);
        Desctext = Manager<ArabicTextMgr>.GetInstance().SetArabic(Desctext, ARABIC_TEXT_TYPE.MSG);
	}

	public void ClickBtn() {
		gameObject.SetActive(false);
	}
}
