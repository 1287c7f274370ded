/*
 * Singleton that shows a message in JanText, then replaces JanText with ArabicTextMgr's
 * MSG-formatted result.
 */
using UnityEngine;
using UnityEngine.UI;

public class Jansori : Manager<Jansori> {
	public Text JanText;
	private float deltime;
	
	private void Start() {
		deltime = 0;
	}
	
	private void Update()	{
	}
	
	public void SetJansori(string jansori) {
		JanText.text = jansori;
		JanText = Manager<ArabicTextMgr>.GetInstance().SetArabic(JanText, ARABIC_TEXT_TYPE.MSG);
	}
}
