/*
 * Shows the world-expansion page and sells the next world level for gold or cash. ClickGoldBuy and
 * ClickCashBuy only push a confirmation alarm (types 6 and 5). GoldBuy and CashBuy do the purchase
 * itself: they check the balance, deduct the price, raise WorldLv by one and start the contract
 * effect, or push a shortage alarm instead. Both then redraw the page through SetExpansionPage,
 * which reads WorldLv. GoCont and Update share bAnimGo and delta, and while the 3.5-second effect
 * runs both click handlers return at once.
 */
using ProtocolEnum;
using UnityEngine;
using UnityEngine.UI;

public class ExpansionMenu : Manager<ExpansionMenu> 
{
    /// <summary>
    /// EXBG and EXBG_Pos are indexed 0 to 4 by SetExpansionPage, so each needs at least five
    /// entries.
    /// </summary>
    public GameObject[] EXBG;
    public GameObject[] EXBG_Pos;
    /// <summary>
    /// CheckIcon and LockIcon are indexed only 0 to 3, so four entries are enough.
    /// </summary>
    public GameObject[] CheckIcon;
    public GameObject[] LockIcon;
    public GameObject BGImg;

    public GameObject Contract;
    public Animator ConAnim;
    public Animator ConCompleteAnim;
    public GameObject ConBG;
    public GameObject ConObjEff;
    public GameObject canvas;
    public GameObject ConObj;
    /// <summary>
    /// Advances only while bAnimGo is set, and goes back to 0 when it reaches 3.5.
    /// </summary>
    float delta;
    bool bShow;
    bool bAnimGo;

    //확장목록
    public Text Goldtext;
    public Text Cashtext;
    public Text LimitRanktext;
    public Text AreaText1;

    public GameObject GoldBuyBtn;
    public GameObject CashBuyBtn;
    public GameObject LockBtn;
    public GameObject LockCashBtn;

	void Start () 
    {
        delta = 0.0f;
        bShow = false;
	}

    /// <summary>
    /// UICount is the same counter that makes CloudMsgBig ignore cloud clicks while it is not zero,
    /// so each extra call here leaves it one lower.
    /// </summary>
    public void ClickClose()
    {
        Manager<MenuInfo>.GetInstance().UICount--;
        BGImg.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Runs the 3.5-second contract window started by GoCont. At its end it hides ConBG and clears
	/// bAnimGo, which lets the buy clicks work again.
	/// </summary>
	void Update () 
    {
        if(bAnimGo)
        {
            delta += Time.deltaTime;
            if (delta >= 3.5f)
            {
                delta = 0.0f;
                bAnimGo = false;
                ConBG.gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// SetParent keeps the world position, so the new effect sits at the world point given by the
    /// prefab's localPosition values. delta is not reset here, so a second call during the effect
    /// does not lengthen it.
    /// </summary>
    public void GoCont()
    {
        ConBG.gameObject.SetActive(true);
        ConObj = Instantiate(ConObjEff, ConObjEff.transform.localPosition, Quaternion.identity);
        ConObj.transform.SetParent(canvas.transform);
        bAnimGo = true;
    }

    /// <summary>
    /// Gold prices are 100,000 at level 0 and 1,000,000 at level 1. At any other level no gold is
    /// taken and WorldLv stays the same. Example: 150,000 gold at level 0 leaves 50,000 and sets
    /// WorldLv to 1. Neither branch checks Rank.
    /// </summary>
    public void GoldBuy()
    {
        int wlv = Manager<UserInfo>.GetInstance().WorldLv;

        if (wlv == 0)
        {
            if (Manager<UserInfo>.GetInstance().Gold >= 100000)
            {
                Manager<UserInfo>.GetInstance().UseGold(100000);
                wlv++;
                GoCont();
            }
            else
            {
                // The gold shortage alarm uses string 125, and CashBuy uses 126 for its cash
                // shortage alarm.
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(125), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }
        else if (wlv == 1)
        {
            if (Manager<UserInfo>.GetInstance().Gold >= 1000000)
            {
                Manager<UserInfo>.GetInstance().UseGold(1000000);
                wlv++;
                GoCont();
            }
            else
            {
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(125), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }

        // Written back and redrawn on every path, even when the purchase failed and wlv did not
        // change.
        Manager<UserInfo>.GetInstance().WorldLv = wlv;
        SetExpansionPage();
    }

    /// <summary>
    /// While the contract effect plays, the click is ignored, so no second alarm can be queued.
    /// </summary>
    public void ClickGoldBuy()
    {
        if (bAnimGo)
            return;

        Manager<MsgBoxAlarm>.GetInstance().PushAlarm(6, Manager<StringMgr>.GetInstance().GetString(213), 2, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Cash prices are 50, 100, 300 and 500 for levels 0 to 3. At level 4 or higher nothing is
    /// charged. Example: 320 cash at level 2 leaves 20 and sets WorldLv to 3.
    /// </summary>
    public void CashBuy()
    {
        int wlv = Manager<UserInfo>.GetInstance().WorldLv;

        if (wlv == 0)
        {
            if (Manager<UserInfo>.GetInstance().Cash >= 50)
            {
                Manager<UserInfo>.GetInstance().UseCash(50);
                wlv++;
                GoCont();
            }
            else
            {
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(126), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }
        else if (wlv == 1)
        {
            if (Manager<UserInfo>.GetInstance().Cash >= 100)
            {
                Manager<UserInfo>.GetInstance().UseCash(100);
                wlv++;
                GoCont();
            }
            else
            {
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(126), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }
        else if (wlv == 2)
        {
            if (Manager<UserInfo>.GetInstance().Cash >= 300)
            {
                Manager<UserInfo>.GetInstance().UseCash(300);
                wlv++;
                GoCont();
            }
            else
            {
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(126), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }
        else if (wlv == 3)
        {
            if (Manager<UserInfo>.GetInstance().Cash >= 500)
            {
                Manager<UserInfo>.GetInstance().UseCash(500);
                wlv++;
                GoCont();
            }
            else
            {
                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(BOXALARM_TYPE.CASH, Manager<StringMgr>.GetInstance().GetString(126), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            }
        }

        Manager<UserInfo>.GetInstance().WorldLv = wlv;
        SetExpansionPage();
    }

    public void ClickCashBuy()
    {
        if (bAnimGo)
            return;

        Manager<MsgBoxAlarm>.GetInstance().PushAlarm(5, Manager<StringMgr>.GetInstance().GetString(213), 2, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// First resets everything: all five backgrounds and position markers hidden, the four lock
    /// icons shown and the check icons hidden. The case then shows backgrounds 0 through wlv and
    /// the marker for the next slot, wlv+1, and fills in prices, rank limit and buttons. A WorldLv
    /// outside 0 to 4 leaves only the reset state. Example: wlv 1 at Rank 15 shows EXBG 0 and 1 and
    /// marker 2, prices 1,000,000 and 100, and LockBtn stays visible because 15 &lt; 20.
    /// </summary>
    public void SetExpansionPage()
    {
		int wlv = Manager<UserInfo>.GetInstance().WorldLv;

		for (int i = 0; i < 5; i++) 
		{
			EXBG[i].gameObject.SetActive(false);
			EXBG_Pos[i].gameObject.SetActive(false);
			// Index 4 is skipped because the lock and check arrays cover only the first four
			// slots.
			if (i != 4) 
			{
				CheckIcon [i].gameObject.SetActive (false);
				LockIcon[i].gameObject.SetActive (true);
			}
		}

		switch (wlv) 
		{
		case 0:
			EXBG [wlv].gameObject.SetActive (true);
			EXBG_Pos [wlv + 1].gameObject.SetActive (true);
			Goldtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (100000);
			Cashtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (50);
			LimitRanktext.text = 10 + " RANK";
			LockCashBtn.gameObject.SetActive (false);
			GoldBuyBtn.gameObject.SetActive (true);
			CashBuyBtn.gameObject.SetActive (true);
			// The rank gate only switches LockBtn: it is hidden from Rank 10 here and from Rank 20
			// in case 1.
			if (Manager<UserInfo>.GetInstance ().Rank >= 10)
				LockBtn.gameObject.SetActive (false);
			else
				LockBtn.gameObject.SetActive (true);

			// Locks are cleared and the check shown only for Rank 1 or higher. Below that the slot
			// keeps its lock from the reset.
			if (Manager<UserInfo>.GetInstance ().Rank >= 1) 
			{
				LockIcon [wlv].gameObject.SetActive (false);
				CheckIcon [wlv].gameObject.SetActive (true);
			}
			break;
		case 1:
			EXBG [wlv].gameObject.SetActive (true);
			EXBG [wlv - 1].gameObject.SetActive (true);
			EXBG_Pos [wlv + 1].gameObject.SetActive (true);
			Goldtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (1000000);
			Cashtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (100);
			LimitRanktext.text = 20 + " RANK";
			LockCashBtn.gameObject.SetActive (false);
			GoldBuyBtn.gameObject.SetActive (true);
			CashBuyBtn.gameObject.SetActive (true);
			if (Manager<UserInfo>.GetInstance ().Rank >= 20)
				LockBtn.gameObject.SetActive (false);
			else
				LockBtn.gameObject.SetActive (true);

			if (Manager<UserInfo>.GetInstance ().Rank >= 1) 
			{
				LockIcon [wlv - 1].gameObject.SetActive (false);
				LockIcon [wlv].gameObject.SetActive (false);
				CheckIcon [wlv].gameObject.SetActive (true);
			}
			break;
		case 2:
			EXBG [wlv].gameObject.SetActive (true);
			EXBG [wlv - 1].gameObject.SetActive (true);
			EXBG [wlv - 2].gameObject.SetActive (true);
			EXBG_Pos [wlv + 1].gameObject.SetActive (true);
			// From level 2 on there is no gold price and no rank check: LockBtn always shows and
			// the limit reads "?? RANK". CashBuyBtn is not set in cases 2 and 3, so it keeps its
			// earlier state.
			LockBtn.gameObject.SetActive (true);
			LockCashBtn.gameObject.SetActive (false);
			GoldBuyBtn.gameObject.SetActive (false);
			Cashtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (300);
			LimitRanktext.text = "?? RANK";
			LockIcon [wlv - 2].gameObject.SetActive (false);
			LockIcon [wlv - 1].gameObject.SetActive (false);
			LockIcon [wlv].gameObject.SetActive (false);
			CheckIcon [wlv].gameObject.SetActive (true);
			break;
		case 3:
			EXBG [wlv].gameObject.SetActive (true);
			EXBG [wlv - 1].gameObject.SetActive (true);
			EXBG [wlv - 2].gameObject.SetActive (true);
			EXBG [wlv - 3].gameObject.SetActive (true);
			EXBG_Pos [wlv + 1].gameObject.SetActive (true);
			LockBtn.gameObject.SetActive (true);
			LockCashBtn.gameObject.SetActive (false);
			GoldBuyBtn.gameObject.SetActive (false);
			Cashtext.text = Manager<UserInfo>.GetInstance ().GetThousandCommaText (500);
			LimitRanktext.text = "?? RANK";
			LockIcon [wlv - 3].gameObject.SetActive (false);
			LockIcon [wlv - 2].gameObject.SetActive (false);
			LockIcon [wlv - 1].gameObject.SetActive (false);
			LockIcon [wlv].gameObject.SetActive (false);
			CheckIcon [wlv].gameObject.SetActive (true);
			break;
		// Last level: all five backgrounds show, with no next-slot marker and no check icon, and
		// only LockCashBtn is left in place of the buy buttons.
		case 4:
			EXBG [wlv].gameObject.SetActive (true);
			EXBG [wlv - 1].gameObject.SetActive (true);
			EXBG [wlv - 2].gameObject.SetActive (true);
			EXBG [wlv - 3].gameObject.SetActive (true);
			EXBG [wlv - 4].gameObject.SetActive (true);
			LockBtn.gameObject.SetActive (true);
			GoldBuyBtn.gameObject.SetActive (false);
			CashBuyBtn.gameObject.SetActive (false);
			LockCashBtn.gameObject.SetActive (true);
			LimitRanktext.text = "?? RANK";
			LockIcon [wlv - 4].gameObject.SetActive (false);
			LockIcon [wlv - 3].gameObject.SetActive (false);
			LockIcon [wlv - 2].gameObject.SetActive (false);
			LockIcon [wlv - 1].gameObject.SetActive (false);
			break;
		}
		// Called after every redraw, including redraws where WorldLv did not change.
		Manager<UserInfo>.GetInstance().SetWorldLv();
    }
}
