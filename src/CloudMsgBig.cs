using UnityEngine;

/// <summary>
/// A drifting cloud that closes itself after five game-speed-scaled seconds, or bursts into a gold
/// reward when tapped.
/// </summary>
public class CloudMsgBig : MonoBehaviour 
{
    float delta;
    float goldGetdelta;
    bool bClose;
    bool bTouch;
    bool bGoldPaid;
    public GameObject GetIcon;

    //아이콘
    GameObject coin;

    //구름
    public GameObject CloudIcon;

    public void SetIcon(int type)
    {
        CloudIcon.GetComponent<SpriteRenderer>().sprite = Manager<ReturnShopImg>.GetInstance().GetCloudImg(type);
    }

    void OnTriggerEnter(Collider coll)
    {
    }

    void Start()
    {
        bClose = false;    
    }
	
	void Update() 
    {
        // Scaled by GameSpeed so the cloud's lifetime follows the game clock, not real time.
        delta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;

        //닫힘.
        if(delta >= 5.0f && delta < 6.1f && !bClose)
        {
            SetClose();
        }

        // The reward is paid here rather than in ClickCloud, and bGoldPaid makes sure one cloud
        // pays only once. Example: Rank 3 pays 150 gold.
        if(bTouch && bGoldPaid == false)
        {
            bGoldPaid = true;
            bTouch = false;
            Manager<UserInfo>.GetInstance().GetGold(50 * Manager<UserInfo>.GetInstance().Rank);
            Manager<QuestMgr>.GetInstance().QuestCheck(5, 1);
            coin = Instantiate(GetIcon, transform.position, Quaternion.identity);
            coin.GetComponent<GetGoldAnim>().SetIconPlay(0);
            goldGetdelta = 0.0f;
            Destroy(coin, 1.5f);
        }

        if(delta >= 6.2f)
        {
            Destroy(gameObject);
        }
    }

    // Both restart the clock at 5, so the close or burst animation plays until Update destroys the
    // cloud at 6.2.
    public void SetClose()
    {
        bClose = true;
        delta = 5.0f;
        gameObject.GetComponent<Animator>().SetBool("Close", true);
    }

    public void SetExplo()
    {
        bClose = true;
        delta = 5.0f;
        gameObject.GetComponent<Animator>().SetBool("Explo", true);
    }

    public void ClickCloud()
    {
        // Taps are ignored while any UI window is open.
        if (Manager<MenuInfo>.GetInstance().UICount != 0)
            return;

        bTouch = true;
        // Update pays the reward; the cloud bursts and is gone 1.2 game seconds later.
        SetExplo();
    }

}
