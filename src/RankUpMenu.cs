/*
 * Closes the rank-up panel: clears WorldMgr's menu flag, lowers UICount, calls SetTotal, and
 * advances the tutorial when it sits at step 14.
 */
using UnityEngine;

public class RankUpMenu : Manager<RankUpMenu>
{
    public GameObject obj;
    public void OnClose()
    {
        Manager<WorldMgr>.GetInstance().nShowMenu = false;
        obj.SetActive(false);
        Manager<MenuInfo>.GetInstance().UICount--;
        Manager<UserInfo>.GetInstance().SetTotal();
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 14)
        {
            Manager<TutorialMgr>.GetInstance().SetNext();
        }
    }
}
