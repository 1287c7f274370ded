/*
 * Switches between two panels and the player's own info view. ClickBtn hides both panels, shows
 * the info and back button, and has UserInfo recompute totals; ClickOut hides all four.
 */
using UnityEngine;

public class PlayerPanel : MonoBehaviour {

	public GameObject backbtn;
	public GameObject myinfo;
	public GameObject Panel1;
    public GameObject Panel2;

    // Use this for initialization
    void Start () {
    }
	
	public void ClickBtn() {
		Panel1.gameObject.SetActive(false);
		Panel2.gameObject.SetActive(false);

		backbtn.gameObject.SetActive(true);
		myinfo.gameObject.SetActive(true);

		Manager<UserInfo>.GetInstance().SetTotal();
    }

    public void ClickOut() {
		backbtn.gameObject.SetActive(false);
		myinfo.gameObject.SetActive(false);
		Panel1.gameObject.SetActive(false);
        Panel2.gameObject.SetActive(false);
	}
}
