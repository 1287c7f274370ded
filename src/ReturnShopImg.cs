using UnityEngine;

/// <summary>
/// Sprite look-ups for the UI. ShopImg is indexed by facility code, and 0 is the locked image.
/// </summary>
public class ReturnShopImg : Manager<ReturnShopImg> {

	public Sprite[] ShopImg;
	public Sprite[] InfoIcon;	// 10 slot icons, in InfoMenu's slot order
	public Sprite[] HappyIcon;	// 0-4 happiness, 5-9 depression
	public Sprite[] CloudImg;
	public Sprite[] FaceBig;
	public Sprite[] FaceSmall;

	public Sprite GetShopImg(int code) {
		return ShopImg[code];
	}

	public Sprite GetInfoIcon(int i) {
		return InfoIcon[i];
	}

	public Sprite GetHappyIcon(int i) {
		return HappyIcon[i];
	}

	public Sprite GetCloudImg(int i) {
		return CloudImg[i];
	}

	public Sprite GetFaceBig(int i) {
		return FaceBig[i];
	}

	public Sprite GetFaceSmall(int i) {
		return FaceSmall[i];
	}
}
