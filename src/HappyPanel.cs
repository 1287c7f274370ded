/*
 * Shows two panel icons with their tooltips. The first is a happiness icon taken from a point
 * value, and the second is a "press" icon of type 0 to 4. SetIconHappy stores the points and a
 * band 0 to 4, and SetIconPression stores its type and also sets NPCBrain.RespownTime. The two
 * click handlers read those stored fields, show one tip, hide the other, and reveal CloseBtn.
 */
using UnityEngine;

public class HappyPanel : Manager<HappyPanel> 
{
    public GameObject PanelTips;
    public GameObject PanelTip_press;
    public GameObject HappyIcon;
    public GameObject HappyIcon_press;
    public GameObject CloseBtn;

    public int icontype;
    public int icontype_press;
    public int happypoint;

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    public void SetIconHappy(int happy)
    {
        happypoint = happy;

        int icon = 0;
        // Bands of 20 points, from 0 for 80 and up down to 4 below 20. Example: 85 gives 0, 79
        // gives 1, and 19 or a negative value gives 4.
        if (happy >= 80)
            icon = 0;
        else if (happy >= 60 && happy < 80)
            icon = 1;
        else if (happy >= 40 && happy < 60)
            icon = 2;
        else if (happy >= 20 && happy < 40)
            icon = 3;
        else if (happy < 20)
            icon = 4;

        icontype = icon;

        HappyIcon.GetComponent<UnityEngine.UI.Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetHappyIcon(icon);
    }

    public void SetIconPression(int type)
    {
        // Press sprites are the happiness icon indices shifted by five, 5 to 9.
        HappyIcon_press.GetComponent<UnityEngine.UI.Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetHappyIcon(type + 5);
        icontype_press = type;

		// Times run from 1.0 for type 0 to 1.5 for type 4. Any other type leaves RespownTime
		// unchanged.
		switch (type) {
		case 0:
			Manager<NPCBrain>.GetInstance().RespownTime = 1.0f;
			break;
		case 1:
			Manager<NPCBrain>.GetInstance().RespownTime = 1.1f;
			break;
		case 2:
			Manager<NPCBrain>.GetInstance().RespownTime = 1.2f;
			break;
		case 3:
			Manager<NPCBrain>.GetInstance().RespownTime = 1.3f;
			break;
		case 4:
			Manager<NPCBrain>.GetInstance().RespownTime = 1.5f;
			break;
		}
    }

    public void ClickPanelPress()
    {
        //추가버프 문구 추가 
        string Str = string.Empty;
        // A type outside 0 to 4 leaves Str empty.
        if (icontype_press == 0)
            Str = "+ 20%";
        else if (icontype_press == 1)
            Str = "+ 10%";
        else if (icontype_press == 2)
            Str = "+ 0%";
        else if (icontype_press == 3)
            Str = "- 10%";
        else if (icontype_press == 4)
            Str = "- 20%";

        PanelTips.gameObject.SetActive(false);
        CloseBtn.gameObject.SetActive(true);
        // Example: type 2 uses tip icon 7 and string 148 followed by "+ 0%".
        PanelTip_press.GetComponent<PanelTip>().SetTip(icontype_press + 5, Manager<StringMgr>.GetInstance().GetString(146 + icontype_press) + "\n" + Str, Manager<StringMgr>.GetInstance().GetString(151));
    }

    public void ClickPanel()
    {
        PanelTip_press.gameObject.SetActive(false);
        CloseBtn.gameObject.SetActive(true);

        // Band 0 uses string 142, bands 1 and 2 use 143, and bands 3 and 4 use 144. Each text is
        // followed by the stored point value as a percentage.
        if (icontype == 0)
            PanelTips.GetComponent<PanelTip>().SetTip(icontype, Manager<StringMgr>.GetInstance().GetString(142) + "\n" + happypoint + "%", Manager<StringMgr>.GetInstance().GetString(145));
        else if (icontype != 0 && icontype <= 2)
            PanelTips.GetComponent<PanelTip>().SetTip(icontype, Manager<StringMgr>.GetInstance().GetString(143) + "\n" + happypoint + "%", Manager<StringMgr>.GetInstance().GetString(145));
        else
            PanelTips.GetComponent<PanelTip>().SetTip(icontype, Manager<StringMgr>.GetInstance().GetString(144) + "\n" + happypoint + "%", Manager<StringMgr>.GetInstance().GetString(145));
    }
}
