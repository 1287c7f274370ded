/*
 * Shows a lobby notice with a shop image, a title and a message, and counts itself in
 * MenuInfo.UICount while open; from there it can hand over to the expansion page or close.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyMenu : MonoBehaviour {

	public Text Title;		// 타이틀
	public Text Msg;		// 메세지
	public GameObject ShopImg;
	public GameObject Expand;
	public GameObject BGobj;


	public void SetInfo(int imgcode, string title, string msg) {
		ShopImg.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetShopImg(imgcode);
		Title.text = title.ToString();
		Msg.text = msg.ToString();

		gameObject.SetActive(true);
		Manager<MenuInfo>.GetInstance().UICount ++;
	}

	public void ClickExpansion() {
		Expand.gameObject.SetActive(true);
		Expand.gameObject.GetComponent<ExpansionMenu>().SetExpansionPage();
		// UICount is not lowered here, so the count taken in SetInfo stays raised while the
		// expansion page is open.
		gameObject.SetActive(false);
	}

	public void ClickClose() {
		BGobj.gameObject.SetActive(false);
		gameObject.SetActive(false);
		Manager<MenuInfo>.GetInstance().UICount --;
	}
}
