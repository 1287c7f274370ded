using UnityEngine;

/// <summary>
/// The cash shop panel; whoever opens it adds one to UICount and closing takes it away.
/// </summary>
public class CashShop : MonoBehaviour {

	public void ClickClose() {
		gameObject.SetActive(false);
		Manager<MenuInfo>.GetInstance().UICount --;
	}
}
