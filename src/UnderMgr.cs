using UnityEngine;

public class UnderMgr : Manager < UnderMgr >  {
	public GameObject[] UnderPlay;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// From 22, slot = (index/22)*2 + index%22 for remainders 0–1, e.g. 45 gives 5. 2–21 are
	/// ignored.
	/// </summary>
	public void SetUnderPlay(bool show, int index){
		if (index >= 22){
			int ai = index % 22;
			int id=0;
			int d=0;

			id = (index/ 22)*2;

			if (ai>=0 && ai<2){//0~1,
				d = ai +id;
			}else return;

			UnderPlay[d].gameObject.SetActive(show);
		}else if (index == 0 || index ==1)
			UnderPlay[index].gameObject.SetActive(show);
	}
}
