/*
 * Shows the popup that offers a new quest: the speaker's name, large face, start talk and reward
 * icon. QuestMgr.RefreshNewQuest fills it through SetQuestStartUI, which raises MenuInfo.UICount
 * so that no further offer is made while it is open. ClickAccept hides it, lowers the count and
 * asks QuestMgr for the next offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestStartUI : MonoBehaviour
{
    public Text Name;
    public Image Face;
    public Text Msg;
    public Text Reward;
    public int RewardType;
    public GameObject BlackBG;
    public GameObject goldobj;
    public GameObject cashobj;
    public GameObject expobj;

    public void SetQuestStartUI(string name, int faceindex, string msg, int rewardtype, int reward)
    {
        Manager<MenuInfo>.GetInstance().UICount++;
        Name.text = name;
        Face.sprite = Manager<ReturnShopImg>.GetInstance().GetFaceBig(faceindex);
        this.Msg.text = msg;
        // Gold, cash and experience show one icon and the comma-formatted amount. No-reward hides
        // all three icons but leaves Reward's text at its previous value, and BUILDING and
        // NAMECARD leave the icons and text as before.
        switch (rewardtype)
        {
            case (int)REWARD_TYPE.NOT_REWARD:
                {
                    expobj.gameObject.SetActive(false);
                    goldobj.gameObject.SetActive(false);
                    cashobj.gameObject.SetActive(false);
                }
                break;
            case (int)REWARD_TYPE.GOLD:
                {
                    expobj.gameObject.SetActive(false);
                    goldobj.gameObject.SetActive(true);
                    cashobj.gameObject.SetActive(false);
                    Reward.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
                }
                break;
            case (int)REWARD_TYPE.CASH:
                {
                    expobj.gameObject.SetActive(false);
                    goldobj.gameObject.SetActive(false);
                    cashobj.gameObject.SetActive(true);
                    Reward.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
                }
                break;
            case (int)REWARD_TYPE.BUILDING:
                {
                }
                break;
            case (int)REWARD_TYPE.NAMECARD:
                {
                }
                break;
            case (int)REWARD_TYPE.EXP:
                {
                    expobj.gameObject.SetActive(true);
                    goldobj.gameObject.SetActive(false);
                    cashobj.gameObject.SetActive(false);
                    Reward.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(reward);
                }
                break;
        }

        // The dark backdrop is shown here and hidden again in ClickAccept.
        BlackBG.gameObject.SetActive(true);
    }

    public void ClickAccept()
    {
        BlackBG.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        Manager<MenuInfo>.GetInstance().UICount--;

        // The quest was already added to the active list when offered, so accepting only closes
        // the popup and may immediately open the next offer.
        Manager<QuestMgr>.GetInstance().RefreshNewQuest();
    }
}
