using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's talk bubble: a face and a line of talk.
/// </summary>
public class TalkUI : Manager<TalkUI> {

	public GameObject TalkPanel;
	public Text TalkText;
	public Image Face;

	public void SetTalk(int type, int img, string talk) {
		TalkText.text = talk;
		Face.sprite = Manager<ReturnShopImg>.GetInstance().GetFaceBig(img);
		TalkPanel.SetActive(true);
	}

	public void CloseTalk() {
		TalkPanel.SetActive(false);
	}
}
