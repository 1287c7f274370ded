/*
 * Shows a day or month settlement of profit and cost, charges the cost to gold, and closes on
 * Accept or by itself after about ten seconds. SetCalcul fills the texts and rearms the countdown,
 * Update counts down while ALtouch is false, and ClickAccept zeroes the current profit and cost,
 * saves, hides the panel and sometimes requests a front ad. MenuInfo.UICount drops once per accept
 * and is raised again only while an ad is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CalculateMenu : Manager<CalculateMenu>
{
    public Text Profit;
    public Text Cost;
    public Text Total;

    public GameObject daytext;
    public GameObject monthtext;
    public GameObject BGImg;

    public GameObject AcpMsg;

    /// <summary>
    /// Seconds since SetCalcul in real time, unaffected by game speed.
    /// </summary>
    float cooltime = 0;
    bool ALtouch = false;

    private ShowOptions _ShowOpt = new ShowOptions();

    public void ClickAccept()
    {
        ALtouch = true;

        Manager<MenuInfo>.GetInstance().UICount--;
        Manager<UserInfo>.GetInstance().nowProfit = 0;
        Manager<UserInfo>.GetInstance().nowCost = 0;
        Manager<DataMgr>.GetInstance().SaveUserState();
        BGImg.gameObject.SetActive(false);
        this.gameObject.SetActive(false);

        //광고추가
        //임의의 수를 뽑아 30이하로 나오면 광고노출
        if (Random.Range(1, 100) <= 30)
        {
            Manager<AdMob>.GetInstance().ShowFrontAD();
            // UICount is raised again only while an ad is really up; AdMob.EventAdClose lowers it.
            if (Manager<AdMob>.GetInstance().bShow)
            {
                Manager<MenuInfo>.GetInstance().UICount++;
                Manager<BackKeyMgr>.GetInstance().bShowAD = true;
            }
        }
    }


    /// <summary>
    /// Lowers UICount by one for any ShowResult.
    /// </summary>
    void OnAdsShowResultCallBack(ShowResult result)
    {
        Manager<MenuInfo>.GetInstance().UICount--;
    }

    void Update()
    {
        if (!ALtouch)
        {
            if (cooltime <= 10)
            {
                cooltime += Time.deltaTime;
                // Shows the whole seconds left; for example, a cooltime of 3.4 gives (int)6.6,
                // which is 6.
                AcpMsg.GetComponent<Text>().text = "ACCECT (" + (int)(10 - cooltime) + ")";
            }
            else
            {
                // Past 10 seconds the panel accepts itself, and ALtouch stops the countdown until
                // SetCalcul clears it.
                AcpMsg.GetComponent<Text>().text = "ACCECT";
                ClickAccept();
                cooltime = 0;
                ALtouch = true;
            }
        }
    }

    public void SetCalcul(bool bDay, int stProfit, int stCost)
    {
        BGImg.gameObject.SetActive(true);

        if (bDay)   { monthtext.gameObject.SetActive(false); daytext.gameObject.SetActive(true); }
        else        { daytext.gameObject.SetActive(false); monthtext.gameObject.SetActive(true); }
        
        Profit.text = "+" + Manager<UserInfo>.GetInstance().GetThousandCommaText(stProfit);
        Cost.text = "-" + Manager<UserInfo>.GetInstance().GetThousandCommaText(stCost);
        // Gold is charged here, when the settlement is shown, not on accept.
        Manager<UserInfo>.GetInstance().UseGold(stCost);

        //수익에서 비용을 뺸 총 수익
        int netProfit = stProfit - stCost;
        if (netProfit < 0) 
        { 
            Total.color = new Color(0.75686276f, 0, 0);
            Total.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(netProfit);
        }
        else 
        {
            Total.color = new Color(0, 0.2509804f, 0.5294118f);
            Total.text = "+" + Manager<UserInfo>.GetInstance().GetThousandCommaText(netProfit);
        }

        // Rearms the auto-accept countdown for this showing.
        ALtouch = false;
        cooltime = 0;
    }

   

}
