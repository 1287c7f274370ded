/*
 * Handles the Escape key (the back key on Android) once per press by closing a single open UI
 * panel. While the tutorial runs it does nothing. Otherwise it first closes a "MSGBOX" message box
 * if bShowMsg is set, then stops if UIList[8] or UIList[9] is active, then closes the
 * highest-indexed active panel from UIList[7] down to UIList[0]. If nothing was closed it pushes
 * an alarm instead. UIList needs at least ten entries, ordered as the index comment lists them.
 */
using UnityEngine;

public class BackKeyMgr : Manager<BackKeyMgr>
{
    public GameObject[] UIList;

    //0.날짜확인 1.CashShop 2.옵션창 3.건물전체보기 4.건물선택(정보창) 
    //5.정보창 6.확장창 7.캘린더 8.점검중 - 9.청소창
    public bool bShowMsg;
    public bool bShowAD;

    int count = 0;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //튜토리얼 할때는 백키가 작동하지 않도록
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) { return; }
            

            //씬 UI초기화
            if(bShowMsg )
            {
                GameObject msg = GameObject.FindGameObjectWithTag("MSGBOX");
                if (msg != null)
                {
                    bShowMsg = false;
                    msg.GetComponent<MsgBox>().CloseMsg();
                    return;
                }
                else { bShowMsg = false; }
            }

            //점검중, 청소창은 백키 비활성화
            if (UIList[8].gameObject.activeSelf) { return; }
            if (UIList[9].gameObject.activeSelf) { return; }

            // Walks from index 7 down, so later-listed panels close before earlier ones. Each
            // handled case closes one panel and returns, so one press closes at most one panel.
            for (int i = 7; i > -1 ; i--)
            {
                if (UIList[i].gameObject.activeSelf)
                {
                    // Index 7 has no case, so an active UIList[7] is passed over and the loop
                    // continues with lower indices.
                    switch (i)
                    {
                        case 0:
                            UIList[i].gameObject.GetComponent<CalculateMenu>().ClickAccept();
                            count++;
                            return;

                        case 1:
                            UIList[i].gameObject.GetComponent<CashShop>().ClickClose();
                            count++;
                            return;

                        case 2:
                            UIList[i].gameObject.GetComponent<OptionMenu>().Close();
                            count++;
                            return;

                        case 3:
                            Manager<WorldMgr>.GetInstance().OnCloseBBtn();
                            count++;
                            return;

                        case 4:
                            Manager<WorldMgr>.GetInstance().ClickCancelBtn();
                            count++;
                            return;

                        case 5:
                            UIList[i].gameObject.GetComponent<InfoMenu>().ClickClose();
                            count++;
                            return;

                        case 6:
                            UIList[i].gameObject.GetComponent<ExpansionMenu>().ClickClose();
                            count++;
                            return;
                    }
                }
            }

            // Reached only when no panel from 0 to 6 was handled; the text comes from string 212.
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(10000, Manager<StringMgr>.GetInstance().GetString(212), 1, string.Empty, string.Empty, string.Empty);

        }
    }
}
