using UnityEngine;

public class Hitbox : MonoBehaviour {
	private bool		bBlink;  //보여야만 하는가
	public GameObject	blinkobj;
	private Color		blinkcolor;		//깜빡거림 타겟 색상
	private Color 		originalColor;		//원래 색상
	private float cycleTime = 2f;

	public GameObject GetParObj() {
		return transform.parent.gameObject;
	}

	public void SetBlink(bool show) {
		bBlink = show;
		cycleTime = 2f;
	}

	// Use this for initialization
	void Start ()
	{
		//깜빡거림색상만들기
		blinkcolor = Color.white;
		blinkcolor.a = 0.6f;
		//깜빡거림오브젝트의 원색상
		originalColor = blinkobj.GetComponent<MeshRenderer>().material.color;

		cycleTime = Mathf.Abs(cycleTime);
		// Keeps the division in LateUpdate from being by zero.
		if (cycleTime == 0f) {
			cycleTime = 1f;
		}
	}

	void Update() {
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// Triangle wave between 1 and 0 over one cycle, e.g. time 2.5, cycle 2 gives |0.25*2-1| =
		// 0.5.
		float a = Time.time / cycleTime;
		a = Mathf.Abs((a - Mathf.Floor(a)) * cycleTime - 1);
		if (bBlink) {//깜빡거림을 실행
			blinkobj.GetComponent<MeshRenderer>().material.color = Color.Lerp(originalColor,blinkcolor,a);
		}
		else {//원래의 색상으로 세팅
			blinkobj.GetComponent<MeshRenderer>().material.color = originalColor;
		}
	}
}
