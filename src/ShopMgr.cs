/*
 * Drives the building shop panel. SetShopInfo fills the description, build-time and availability
 * texts and stores the chosen building code, and SetShopNoSelect blanks the panel and resets that
 * code to 0. ClickInstallBtn checks the player's gold or cash against the building's price and
 * then asks WorldMgr to build it. ClickQuestBtn asks WorldMgr to build with no price check. While
 * the tutorial runs, these methods advance TutorialMgr only at set steps, and ClickInstallBtn
 * refuses any code other than the one the current step expects.
 */
using ProtocolEnum;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShopMgr : Manager<ShopMgr>
{
    /// <summary>
    /// SetShopNoSelect disables these two texts and SetShopInfo enables them again.
    /// </summary>
    public Text buildtext;
    public Text availtext;
    public GameObject InstallBtn;
    public Text commerceText;

    /// <summary>
    /// These titles are shown and hidden together with InstallBtn.
    /// </summary>
    public GameObject BUILDTITLE;
    public GameObject AVAILTITLE;
    //상점에 정보~!
    public void SetShopInfo(int buildCode, string desc, string buildtime, string available)
    {
        // These texts are re-enabled here so the panel works again after SetShopNoSelect has
        // hidden them.
        buildtext.enabled = true;
        availtext.enabled = true;

        desctext.text   = desc;
        buildtext.text  = buildtime;
        availtext.text  = available;

        InstallBtn.gameObject.SetActive(true);
        BUILDTITLE.gameObject.SetActive(true);
        AVAILTITLE.gameObject.SetActive(true);
        // The field is set before the tutorial checks below, which read buildcode rather than the
        // parameter.
        buildcode = buildCode;
        // Selecting the building a tutorial step is waiting for advances it: step 11 with code 9,
        // step 26 with code 4, step 33 with code 35. Any other selection leaves the step unchanged
        // here.
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 11)
        {
            // 성전
            if (buildcode == 9)
            {
                Manager<TutorialMgr>.GetInstance().SetNext();
            }
        }
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 26)
        {
            if (buildcode == 4)
            {
                Manager<TutorialMgr>.GetInstance().SetNext();
            }
        }
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 33)
        {
            if (buildcode == 35)
            {
                Manager<TutorialMgr>.GetInstance().SetNext();
            }
        }
    }

    public void SetShopNoSelect()
    {        
        // String 164 is the description shown when nothing is selected.
        desctext.text = Manager<StringMgr>.GetInstance().GetString(164);
        buildtext.enabled = false;
        availtext.enabled = false;

        InstallBtn.gameObject.SetActive(false);
        BUILDTITLE.gameObject.SetActive(false);
        AVAILTITLE.gameObject.SetActive(false);
        // A buildcode of 0 makes both click handlers do nothing.
        buildcode = 0;
    }

    public void SetOffInstall()
    {
        InstallBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Code of the selected building, read by both click handlers. 0 means no selection.
    /// </summary>
    public int buildcode;

    public void ClickInstallBtn()
    {

        if (buildcode != 0)
        {
            // A buildType of 0 means the price in buildgold is paid in Gold. Any other buildType
            // compares the same buildgold value against Cash.
            FacilityData fd = CubeManager.GetInstance().GetBuildingTypeData(buildcode);            
            //골드가 부족합니다.
            if (fd.buildType == 0)
            {
                if (UserInfo.GetInstance().Gold < fd.buildgold)
                {
                    MsgBoxAlarm.GetInstance().PushAlarm(BOXALARM_TYPE.CASH,
                       Manager<StringMgr>.GetInstance().GetString(125),
                           2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty,
                           Manager<StringMgr>.GetInstance().GetString(92));
                    // Returning here skips both the build and the tutorial advance, so a click
                    // without enough funds changes nothing.
                    return;
                }
            }
            else
            {
                //코인이 부족합니다.
                if (UserInfo.GetInstance().Cash < fd.buildgold)
                {
                    MsgBoxAlarm.GetInstance().PushAlarm(BOXALARM_TYPE.CASH,
                       Manager<StringMgr>.GetInstance().GetString(126),
                           2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty,
                           Manager<StringMgr>.GetInstance().GetString(92));
                    return;
                }
            }

            //02.20추가
            //튜토리얼 하면서 꼬이는것 방지!
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                //성전들어오면~!
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 12)
                {
                    if(buildcode == 9)
                    {
                        // During the tutorial, only the matching step/code pair builds. For
                        // example, choosing code 4 at step 17 builds nothing and leaves the step
                        // at 17.
                        Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);

                    }
                }//어도비 들어오면~!
                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 17)
                {
                    if (buildcode == 2)
                    {
                        Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);
                    }
                }//dragon툼들어오면~!
                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 27)
                {
                    if (buildcode == 4)
                    {
                        Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);
                    }
                }
                else if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 34)
                {
                    if (buildcode == 35)
                    {
                        Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);
                    }
                }
            }
            else
            {
                // Once nTutorialStep is past the tutorial data count, any selected code is built.
                Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);
            }

            //튜토리얼일때만 처리
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                //성전들어오면~!
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 12 && buildcode == 9)
                {
                    // These are separate ifs, but each SetNext moves the step off its own value,
                    // so at most one advance happens per click, and only for the step's building.
                    Manager<TutorialMgr>.GetInstance().SetNext();
                
                }//어도비 들어오면~!
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 17 && buildcode == 2)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }//dragon툼들어오면~!
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 27 && buildcode == 4)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();                  
                }
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 34 && buildcode == 35)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
            }
        }
    }

    public void ClickQuestBtn()
    {
        if (buildcode != 0)
        {
            // Unlike ClickInstallBtn, this builds with no gold or cash check and no limit on which
            // code is selected.
            Manager<WorldMgr>.GetInstance().OnClickBuildBtn(buildcode);

            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                // The tutorial advances at steps 10, 17, 21 and 26, whatever building is selected.
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 10)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 17)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 21)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 26)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                } 
                
            }
        }        
    }

    // Use this for initialization
    void Start()
    {
        
    }
    /// <summary>
    /// Description text, written by both SetShopInfo and SetShopNoSelect.
    /// </summary>
    public Text desctext;
    // Update is called once per frame
    void Update()
    {
        
    }
}
