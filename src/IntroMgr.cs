/*
 * Times the intro scene and loads "scMenu" after three seconds; from one second on, ClickBtn can
 * skip ahead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroMgr : MonoBehaviour
{
    private float deltatime;

    private bool bSkip;
    private bool bStop;

    void Start()
    {
    }

    void Update()
    {
        if (!bStop) { deltatime += Time.deltaTime; }

        if (deltatime >= 1) { bSkip = true; }

        if (deltatime >= 3)
        {
            bStop = true;
            deltatime = 0;
            SceneManager.LoadScene("scMenu");
            
        }
    }
    
    public void ClickBtn()
    {
        if (bSkip)
        {
            // Setting 3.1 passes the three-second test on the next Update, which loads the menu,
            // and bStop then freezes the timer.
            deltatime = 3.1f;
        }
    }
}
