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
		for(int i = 1; i < Manager<CubeManager>.GetInstance().GetBuildingDataCount() + 1; i++) {
			FacilityData data = Manager<CubeManager>.GetInstance().GetBuildingTypeData(i);
			if(data != null && data.userlv <= rank + 1) {
				ShopListData.Add(data.code);
			}
		}
	}
}
