using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The facility codes the build list shows, in table order: those open at the player's rank, and
/// those of the next rank, which the list shows locked.
/// </summary>
public class ShopListMgr : Manager<ShopListMgr> {

	public List<int> ShopListData = new List<int>();

	public void SetAllShopList() {
		ShopListData.Clear();
		int rank = Manager<UserInfo>.GetInstance().Rank;
		foreach(string file in Manager<CubeManager>.GetInstance().FacilityDataFiles) {
			foreach(FacilityData data in new Loader<FacilityData>().Load(file)) {
				if(data.userlv <= rank + 1) {
					ShopListData.Add(data.code);
				}
			}
		}
	}
}
