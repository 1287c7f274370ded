using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up that destroys itself after 3 seconds of game time. This scales with GameSpeed, so at
/// speed 2 it lasts 1.5 real seconds.
/// </summary>
public class Report : MonoBehaviour
{
    float delta;
    public Text Textmsg;


    // Use this for initialization
    void Start()
    {
        delta = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        delta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
        if (delta > 3.0f)
        {
            Destroy(this.gameObject);
        }
    }

    public void SetReport(int icon, string msg)
    {
        Textmsg.text = msg;
    }
}
