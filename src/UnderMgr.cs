/*
 * Shows or hides entries of UnderPlay for a slot index.
 */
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
	/// From 22 up, index/22 picks a pair and index%22 must be 0 or 1; for example, 45 gives slot
	/// 4+1=5. Below 22, only 0 and 1 map directly.
	/// </summary>
	public void SetUnderPlay(bool show, int index){
		if (index >= 22){
			int floor = index % 22;
			int columnSlot=0;
			int slot=0;

			columnSlot = (index/ 22)*2;

			if (floor>=0 && floor<2){//0~1,
				slot = floor +columnSlot;
			}else return;

			UnderPlay[slot].gameObject.SetActive(show);
		}else if (index == 0 || index ==1)
			UnderPlay[index].gameObject.SetActive(show);
	}
}
