/*
 * Shows a cleaning panel with a shop image, title, message and a slider gauge that fills toward
 * 100%. In the tutorial the gauge starts at half, and at step 31 Update fills it and advances the
 * tutorial. After the tutorial, ClickCleaning sets nCharging and Update adds 0.005 per frame until
 * the gauge is full. While nCharging is true the click handlers return at once. SetInfo raises
 * MenuInfo.UICount and ClickClose lowers it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CleanMenu : Manager<CleanMenu>
{
    public Text Title;
    public Text Msg;
    public Text gaugeText;
    public GameObject BlackBG;
    public Slider gauge;

    public bool nCharging;

    public GameObject ShopImg;

    public void SetInfo(int imgcode, string title, string msg)
    {
        ShopImg.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetShopImg(imgcode);

        Title.text = title.ToString();
        Msg.text = msg.ToString();

        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) { gauge.value = 0.5f; }
        else { gauge.value = Manager<UserInfo>.GetInstance().NowClean / Manager<UserInfo>.GetInstance().MaxClean; }

        // Percent text truncates, so 0.5 shows "50 %" and 0.997 shows "99 %".
        gaugeText.text = (int)(gauge.value *100) + " %";
        this.gameObject.SetActive(true);
        Manager<MenuInfo>.GetInstance().UICount++;
    }

    public void ClickCleaning()
    {
        if (nCharging) { return; }

        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
        {
            // At step 30 a click only advances the tutorial and sets no flag, because Update
            // drives the gauge at step 31.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 30)
            {
                Manager<TutorialMgr>.GetInstance().SetNext();
            }
        }
        else { nCharging = true; }

        
    }

    void Update()
    {
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
        {
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 31)
            {
                if (gauge.value >= 1)
                {
                    gauge.value = 1;
                    gaugeText.text = (int)(gauge.value * 100) + " %";
                    nCharging = false;
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
                else
                {
                    nCharging = true;
                    // The fill rate is per frame, not per second, so going from 0.5 to 1 takes 100
                    // frames.
                    gauge.value += 0.005f;
                    gaugeText.text = (int)(gauge.value * 100) + " %";
                }
            }
        }
        else
        {

            if (nCharging)
            {
                // Going from 0 to full takes 200 frames; the value is then clamped to 1 and
                // charging stops.
                gauge.value += 0.005f;
                if (gauge.value >= 1)
                {
                    gauge.value = 1;
                    nCharging = false;
                }

                gaugeText.text = (int)(gauge.value * 100) + " %";
            }

        }
    }

    public void ClickRemove()
    {
        if (nCharging) { return; }
    }

    public void ClickWatchMovie()
    {
        if (nCharging) { return; }
    }

    public void ClickClose()
    {
        if (nCharging) { return; }

        //튜토리얼때 비활성
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43) { return; }

        BlackBG.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        // Matches the UICount increment in SetInfo.
        Manager<MenuInfo>.GetInstance().UICount--;
    }
}
