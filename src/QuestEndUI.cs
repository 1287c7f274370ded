/*
 * Shows the quest-complete popup and pays its reward when the player confirms.
 * QuestMgr.QuestComplete fills it through SetComplete, which sets the text, face and reward icon,
 * stores the reward and counts the popup in MenuInfo.UICount. ClickComplete undoes that count,
 * pays gold, cash or experience through UserInfo, and asks QuestMgr to drop the finished quest
 * from the active list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestEndUI : MonoBehaviour
{
    public Text Msg;
    public Text Money;
    public GameObject gold;
    public GameObject cash;
    public GameObject build;
    public GameObject namecard;
    public GameObject exp;
    /// <summary>
    /// Code of the quest this popup was last filled for; ClickComplete uses it to find and remove
    /// the matching active quest.
    /// </summary>
    public int QuestCode;
    //Reward 정보
    int RewardType;
    /// <summary>
    /// Reward kind and amount are kept between SetComplete and ClickComplete, because the payout
    /// only happens on the click.
    /// </summary>
    int RewardNum;
    public Image Face;

    public void SetComplete(int index, string msg, int faceindex, int rewardtype, int reward)
    {
        QuestCode = index;
        Msg.text = msg;
        Money.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);

        Face.sprite = Manager<ReturnShopImg>.GetInstance().GetFaceBig(faceindex);

        // The BUILDING and NAMECARD branches change nothing, so the icons and the amount's
        // visibility stay as the previous popup left them; for the three paid kinds exactly one
        // icon shows beside the comma-formatted amount.
        if (rewardtype == (int)REWARD_TYPE.NOT_REWARD)
        {
            gold.gameObject.SetActive(false);
            cash.gameObject.SetActive(false);
            exp.gameObject.SetActive(false);
            Money.gameObject.SetActive(false);
        }
        else if (rewardtype == (int)REWARD_TYPE.GOLD)
        {
            gold.gameObject.SetActive(true);
            cash.gameObject.SetActive(false);
            exp.gameObject.SetActive(false);
            Money.gameObject.SetActive(true);
            Money.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
        }
        else if (rewardtype == (int)REWARD_TYPE.CASH)
        {
            gold.gameObject.SetActive(false);
            cash.gameObject.SetActive(true);
            exp.gameObject.SetActive(false);
            Money.gameObject.SetActive(true);
            Money.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
        }
        else if (rewardtype == (int)REWARD_TYPE.BUILDING)
        {
        }
        else if (rewardtype == (int)REWARD_TYPE.NAMECARD)
        {
        }
        else if (rewardtype == (int)REWARD_TYPE.EXP)
        {
            gold.gameObject.SetActive(false);
            cash.gameObject.SetActive(false);
            exp.gameObject.SetActive(true);
            Money.gameObject.SetActive(true);
            Money.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
        }

        RewardType = rewardtype;
        RewardNum = reward;

        gameObject.SetActive(true);
        // Each open popup adds one to UICount, and QuestMgr.Update offers no new quest while it is
        // above zero, so ClickComplete must lower it again.
        Manager<MenuInfo>.GetInstance().UICount++;
    }

    public void ClickComplete()
    {
        Manager<MenuInfo>.GetInstance().UICount--;

        gameObject.SetActive(false);

        if (RewardType == (int)REWARD_TYPE.NOT_REWARD)
        {
        }
        else if (RewardType == (int)REWARD_TYPE.GOLD)
        {
            Manager<UserInfo>.GetInstance().GetGold(RewardNum);
        }
        else if (RewardType == (int)REWARD_TYPE.CASH)
        {
            Manager<UserInfo>.GetInstance().GetCash(RewardNum);
        }
        else if (RewardType == (int)REWARD_TYPE.BUILDING)
        {
        }
        else if (RewardType == (int)REWARD_TYPE.NAMECARD)
        {
        }
        else if (RewardType == (int)REWARD_TYPE.EXP)
        {
            Manager<UserInfo>.GetInstance().GetExp(RewardNum);
        }

        Manager<QuestMgr>.GetInstance().CheckQuestForRankAndNext();

        // When this popup came from QuestComplete, the code is already in the completed list, so
        // this call takes its other branch, which deletes the matching row and list entry and
        // saves.
        Manager<QuestMgr>.GetInstance().QuestComplete(QuestCode);

        foreach (GameObject item in Manager<QuestMgr>.GetInstance().NowQuestList)
        {
            if (item.GetComponent<QuestItem>().nQuestCode == QuestCode)
            {
                Manager<QuestMgr>.GetInstance().DeleteItemScroll(QuestCode);
                Manager<QuestMgr>.GetInstance().NowQuestList.Remove(item);
                // Leaving right after Remove keeps the foreach from stepping on through a
                // LinkedList it has just changed, which would throw.
                break;
            }
        }
    }
}
