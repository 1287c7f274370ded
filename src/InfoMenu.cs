/*
 * Runs a building information panel. SetInfo fills the title, picture and up to four stat slots
 * from its arguments, records the building in infoindex, Onlyindex and ConstLevel, shows the panel
 * and raises MenuInfo.UICount; ClickClose and the code 2 path of ClickExpansion hide it and lower
 * the count again. ClickLevelUp spends gold, raises and saves the level, then RefreshInfo rebuilds
 * the slots from FacilityLevelData and SetLevel gates the level-up button by rank and maximum
 * level. For codes 35 to 38 a cleaning gauge is shown, which ClickCleaning starts and Update fills
 * frame by frame while nCharging is set. TutorialMgr's current step alters several of these paths.
 */
using UnityEngine;
using UnityEngine.UI; 

public class InfoMenu : MonoBehaviour {

    public Text Title;
    public Text Msg;
    public Text pre1;
    public Text pre2;
    public Text pre3;
    public Text pre4;

    public Text lvup1;
    public Text lvup2;
    public Text lvup3;
    public Text lvup4;

    public Text NowLV;
    /// <summary>
    /// Image whose sprite SetInfo takes from ReturnShopImg.GetShopImg(imgcode).
    /// </summary>
    public GameObject ShopImg;

    //0:골드,1:유지비,2:인원수,3:행복도,4:청소,5:저장량,6:플로피,7:보호율,8:예방,9:대처
    public GameObject[] InfoSlot_icon;
    /// <summary>
    /// Paired by index with InfoSlot_icon, so slot n shows icon n next to text n. Every layout
    /// branch sets indices 0 through 3, so both arrays need at least four entries.
    /// </summary>
    public Text[] InfoSlot_text;

    //청소 게이지
    public  Text gaugeText;
    /// <summary>
    /// Overlay that ClickClose and the code 2 build path of ClickExpansion hide. Nothing in this
    /// class shows it.
    /// </summary>
    public GameObject BlackBG;
    public Image  gauge;
    /// <summary>
    /// True while a paid cleaning fill is running, and also while the tutorial fill runs in Update.
    /// ClickCleaning, ClickRemove, ClickWatchMovie and ClickClose all return at once while it is
    /// true, so the panel cannot be closed and the building cannot be sold in the middle of a fill.
    /// </summary>
    public bool nCharging = false;

    /// <summary>
    /// SetInfo and RefreshInfo first reset these to a default: gauge and clean button hidden,
    /// level-up and remove shown, expansion hidden. Each layout branch and SetLevel then change
    /// only what differs.
    /// </summary>
    public GameObject CleanGauge;
    public GameObject CleanBtn;
    public GameObject LevelUpBtn;
    public GameObject ExpenBtn;
    public GameObject RemoveBtn;
    public GameObject Expand;

    /// <summary>
    /// Shown by default in SetInfo and RefreshInfo and hidden only for building code 2.
    /// </summary>
    public GameObject LevelUpMaxImg;

    /// <summary>
    /// Building code of the shown building, copied from SetInfo's imgcode. It picks the slot
    /// layout, the FacilityLevelData rows, the FacilityData used by ClickRemove and RefreshInfo,
    /// and whether Update animates the gauge (codes 35 to 38).
    /// </summary>
    public int infoindex;
    /// <summary>
    /// Current level of the shown building, counted from 1. Every upgrade table read uses
    /// Level[ConstLevel - 1], so level 1 reads row 0, and ConstLevel must lie between 1 and the
    /// number of rows. ClickLevelUp raises it by one, and SetLevel compares it with MaxLevel.
    /// </summary>
    public int ConstLevel;

    /// <summary>
    /// LvUpGold belongs to the usable LevelUpBtn and LvUpGold_no to LevelUpNoBtn. SetLevel fills
    /// only the label that matches the shown button, and it treats RankReq and RankReqNo the same
    /// way.
    /// </summary>
    public Text LvUpGold;
    public Text LvUpGold_no;


    public GameObject LevelUpNoBtn;
    public GameObject LevelUpNoIMG;

    public Text RankReq;
    public Text RankReqNo;

    /// <summary>
    /// Gold price of a cleaning refill. SetInfoClean works it out, and ClickCleaning truncates it
    /// to int when it checks and charges it, so 199.9 costs 199.
    /// </summary>
    public float CleanCost;
    public Text CleanCostText;

    /// <summary>
    /// Key of this particular building in CubeManager.CubeList, whereas infoindex is shared by
    /// every building with the same code. It is used to write and save the new level and is handed
    /// to the removal alarm.
    /// </summary>
    public int Onlyindex;

    /// <summary>
    /// ClickExpansion shows this once the tutorial step is past 42, together with setting
    /// WorldMgr.CancelBuildflag.
    /// </summary>
    public GameObject CancelBuildBtn;

    /// <summary>
    /// Shows the cleaning gauge, swaps the level-up button for the clean button, and recomputes the
    /// fill, the percent label and CleanCost. It is called from the code 35 to 38 layouts of
    /// SetInfo and RefreshInfo. Update also calls it when a paid fill completes, so the gauge
    /// settles on the value UserInfo holds at that point.
    /// </summary>
    public void SetInfoClean()
    {
        CleanGauge.gameObject.SetActive(true);
        CleanBtn.gameObject.SetActive(true);
        LevelUpBtn.gameObject.SetActive(false);

        // While the tutorial is still running (the step is not past the tutorial data count), the
        // gauge is pinned at half whatever UserInfo holds. The scripted fill in Update therefore
        // always starts from 50 %.
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
        {
            gauge.fillAmount = 0.5f;
        }
        else
        {
            gauge.fillAmount = Manager<UserInfo>.GetInstance().NowClean / Manager<UserInfo>.GetInstance().MaxClean;
        }


        // The cast truncates, so a fill of 0.456 shows 45 %, and only an exact 1.0 shows 100 %.
        int nPercent = (int)(gauge.fillAmount*100);
        gaugeText.text = nPercent + " %";

        // The price is the missing cleanliness divided by totalcleannum, times ten. For example,
        // MaxClean 100, NowClean 40 and totalcleannum 3 give 60 / 3 = 20, which becomes 200 gold.
        // It is worked out from UserInfo even during the tutorial, while the gauge itself shows 50
        // %.
        CleanCost = ((Manager<UserInfo>.GetInstance().MaxClean - Manager<UserInfo>.GetInstance().NowClean) / Manager<UserInfo>.GetInstance().totalcleannum)*10;

        CleanCostText.text = Manager<UserInfo>.GetInstance().GetThousandCommaText((int)CleanCost);
    }

    /// <summary>
    /// Handles the expansion button, which the layouts show only for codes 1, 2 and 3. Code 3
    /// matches neither branch, so nothing happens for it.
    /// </summary>
    public void ClickExpansion()
    {
        // Code 1 hands over to ExpansionMenu and hides this panel without touching BlackBG or
        // UICount.
        if (infoindex == 1)
        {
            Expand.gameObject.SetActive(true);
            Expand.GetComponent<ExpansionMenu>().SetExpansionPage();
            gameObject.SetActive(false);
        }
        else if (infoindex == 2)
        {
            FacilityData facdata;
            // If code 2 has no FacilityData, the count limit is skipped and build mode starts
            // straight away. The return also skips closing this panel and the tutorial handling
            // below.
            facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(2);

            if (facdata == null)
            {
                Manager<WorldMgr>.GetInstance().OnClickBuildBtn(2);
                return;
            }
            else
            {
                int builtCount = Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(2);
                int currRank = Manager<UserInfo>.GetInstance().Rank;
                // The allowed count grows by one for every Addlv ranks past userlv, starting at
                // StartNum. For example, Rank 10, userlv 2, Addlv 4 and StartNum 1 give floor(8 /
                // 4) + 1 = 3. FloorToInt rounds down, so a rank below userlv subtracts: Rank 1
                // with userlv 2 and StartNum 1 gives floor(-0.25) + 1 = 0.
                int maxNum = (Mathf.FloorToInt(((float)currRank - (float)facdata.userlv) / facdata.Addlv) + facdata.StartNum);
                
                // Building is allowed only while the current count is strictly below the limit. At
                // the limit an alarm is raised instead and build mode is not entered.
                if (builtCount < maxNum)
                {
                    Manager<WorldMgr>.GetInstance().OnClickBuildBtn(2);
                }
                else
                {
                    Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(241), 0, string.Empty);
                }
            }


            // The panel is closed and UICount lowered whether or not build mode was entered, which
            // undoes SetInfo's increment.
            BlackBG.gameObject.SetActive(false);
            Manager<MenuInfo>.GetInstance().UICount--;
            gameObject.SetActive(false);

            // Past tutorial step 42, the player gets a cancel button for the pending build, and
            // WorldMgr is flagged to match.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep > 42)
            {
                CancelBuildBtn.gameObject.SetActive(true);
                Manager<WorldMgr>.GetInstance().CancelBuildflag = true;
            }

            // During the tutorial, reaching this point at step 20 moves the tutorial on; other
            // steps are left as they are.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 20)
                {
                    Manager<TutorialMgr>.GetInstance().SetNext();
                }
                
            }
        }
    }

    /// <summary>
    /// Starts a paid refill of the cleaning gauge. The press is refused while a fill is running,
    /// when the gauge is exactly full, or when gold is below the truncated CleanCost; only the last
    /// case raises the not-enough-gold alarm.
    /// </summary>
    public void ClickCleaning()
    {
        if(nCharging == true)
        {
            return;
        }

        // An exact comparison is enough here, because a full gauge is set to exactly 1.0, either
        // by Update's clamp or by a NowClean equal to MaxClean.
        if(gauge.fillAmount == 1.0f)
        {
            return;
        }

        if(Manager<UserInfo>.GetInstance().Gold< (int)CleanCost)
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2, Manager<StringMgr>.GetInstance().GetString(125), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            return;
        }

        // During the tutorial the press only advances step 38 and never sets nCharging. No gold is
        // spent and CleanMax is not called; the gauge is filled by Update's step 39 branch
        // instead.
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
        {
            if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 38)
              Manager<TutorialMgr>.GetInstance().SetNext();
        }
        else
        {
            // Outside the tutorial the flag is set before paying. That both starts Update's fill
            // and blocks a second press.
            nCharging = true;
        }
        if(nCharging ==true)
        {
            // Payment and UserInfo.CleanMax happen as soon as the button is pressed. Update only
            // animates the gauge afterwards and re-reads UserInfo through SetInfoClean once it
            // reaches full.
            Manager<UserInfo>.GetInstance().UseGold((int)CleanCost);
            Manager<UserInfo>.GetInstance().CleanMax();
        }
       
    }

    // Update is called once per frame
    void Update () {
	   // Only panels showing codes 35 to 38 animate the gauge. It gains 0.01 per frame, so a fill
	   // from 0.30 takes about 70 frames, and its speed follows the frame rate.
	   if(  (infoindex == 35)
		    || (infoindex == 36)
		    || (infoindex == 37)
		    || (infoindex == 38)
		    )
        {

            // During the tutorial only step 39 animates. nCharging is held true while filling so
            // the panel cannot be closed. On reaching full, the gauge is clamped, the flag cleared
            // and the tutorial advanced; since that moves past step 39, this happens once. From
            // the pinned 50 % it takes about 50 frames.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                if(Manager<TutorialMgr>.GetInstance().nTutorialStep == 39)
                {
                    if(gauge.fillAmount >= 1.0f)
                    {
                        gauge.fillAmount = 1.0f;
                        int tempPercent = (int)(gauge.fillAmount * 100);
                        gaugeText.text = tempPercent + " %";
                        nCharging = false;
                        Manager<TutorialMgr>.GetInstance().SetNext();
                    }
                    else
                    {
                        nCharging = true;
                        gauge.fillAmount += 0.01f;
                        int nPercent = (int)(gauge.fillAmount * 100);
                        gaugeText.text = nPercent + " %";
                    }
                }
            }
            else if (nCharging == true)
            {
                // Outside the tutorial the fill runs only after ClickCleaning has set nCharging.
                gauge.fillAmount += 0.01f;

                    // Steps of 0.01 in float rarely land on exactly 1.0, so the test is >= and the
                    // value is clamped. SetInfoClean then redraws the gauge and the price from
                    // UserInfo.
                    if (gauge.fillAmount >= 1.0f)
                {
                    gauge.fillAmount = 1.0f;
                    nCharging = false;

                    SetInfoClean();
                }
                // The label is written after the fill has settled, so it shows whatever value
                // SetInfoClean left.
                int nPercent = (int)(gauge.fillAmount * 100);
                gaugeText.text = nPercent + " %";
            }
        }
    }

    /// <summary>
    /// Asks the player to confirm selling the shown building. The request is refused while the
    /// gauge is charging and for the whole tutorial. The alarm receives Onlyindex, infoindex and
    /// the amount along with the message.
    /// </summary>
    public void ClickRemove()
    {
        if(nCharging == true)
        {
            return;
        }
        if(Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
        {
            return;
        }
        //판매하기
        FacilityData facdata;
        facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(infoindex);

        // buildType 0 offers a fifth of buildgold, so buildgold 1000 gives 200. Other build types
        // raise alarm 4 with the message formatted from buildgold * 10 and buildgold, and pass
        // buildgold as the amount.
        if (facdata.buildType == 0)
        {

            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(3, string.Format(Manager<StringMgr>.GetInstance().GetString(209), facdata.buildgold / 5), 2, 
                Onlyindex, infoindex, facdata.buildgold / 5);
        }
        else
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(4, string.Format(Manager<StringMgr>.GetInstance().GetString(210), facdata.buildgold * 10, facdata.buildgold), 2, Onlyindex, infoindex, facdata.buildgold);
        }
    }

    public void ClickWatchMovie()
    {
        if(nCharging == true)
        {
            return;
        }
    }

    /// <summary>
    /// Buys the next level. The price is upgradegold from the row for the current level, so at
    /// level 2 Level[1] is charged. Rank and maximum level are not checked in this method; SetLevel
    /// decides whether LevelUpBtn is shown at all.
    /// </summary>
    public void ClickLevelUp()
    {
        FacilityUpgrade upgrade;
        upgrade = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(infoindex);


        // UseGold reports whether the gold was taken. On false, the not-enough-gold alarm is shown
        // and nothing else changes.
        if (!Manager<UserInfo>.GetInstance().UseGold(upgrade.Level[ConstLevel - 1].upgradegold))
        {
            Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2, Manager<StringMgr>.GetInstance().GetString(125), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
            return;
        }

        {

        // The level is raised only when Onlyindex is in CubeList. The CubeData component, the
        // CubeCtrl from UserInfo and the saved data all receive the same new value, in that order.
        if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(Onlyindex))
        {
            ConstLevel++;

            Manager<CubeManager>.GetInstance().CubeList[Onlyindex].GetComponent<CubeData>().level = ConstLevel;
            CubeCtrl cubeCtrl = Manager<UserInfo>.GetInstance().GetCubeCtrlFromIndex(Onlyindex);
            cubeCtrl.Level = ConstLevel;

            Manager<DataMgr>.GetInstance().SaveConst(Onlyindex);
        }

            // Both calls run either way. RefreshInfo redraws the slots for the new level and turns
            // LevelUpBtn back on, so SetLevel has to come after it to set the final button state.
            RefreshInfo();
            SetLevel();
        }
    }

    /// <summary>
    /// Rebuilds the panel after a level change using the same layouts as SetInfo. The figures come
    /// from the upgrade row for ConstLevel and from the FacilityData for infoindex, and the layout
    /// is chosen by facdata.type. It neither shows the panel nor changes UICount.
    /// </summary>
    void RefreshInfo()
    {
        FacilityUpgrade upgrade;
        upgrade = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(infoindex);
        FacilityData facdata;
        facdata = Manager<CubeManager>.GetInstance().GetBuildingTypeData(infoindex);

        // Resets the default button state before the layout branch adjusts it.
        CleanGauge.gameObject.SetActive(false);
        LevelUpMaxImg.gameObject.SetActive(true);
        CleanBtn.gameObject.SetActive(false);
        LevelUpBtn.gameObject.SetActive(true);
        ExpenBtn.gameObject.SetActive(false);
        RemoveBtn.gameObject.SetActive(true);

        //유틸
        switch (facdata.type)
        {
            // Types 1, 2 and 3 share the first two slots, costnum and repaircost from the current
            // row. Type 1 adds facdata.Addperson as a third slot, and type 3 adds the row's happy
            // value.
            case 2:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(false);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(false);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].costnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                break;
            case 1:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(true);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(true);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(2);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].costnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.Addperson).ToString();
                break;
            case 3:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(true);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(true);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].costnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].happy).ToString();
                break;
            // Type 0 first hides all four icons and then picks a layout by building code. A code
            // that matches none of the groups leaves every icon hidden, while the slot texts keep
            // their earlier visibility.
            case 0:

                //유지비
                InfoSlot_icon[0].gameObject.SetActive(false);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(false);
                InfoSlot_icon[2].gameObject.SetActive(false);
                InfoSlot_icon[3].gameObject.SetActive(false);

                // Codes 1 to 3 show only repaircost and the expansion button. Code 1 also hides
                // level-up, clean and remove. Code 2 additionally hides LevelUpMaxImg and always
                // hides RemoveBtn, since canRemove is not available here.
                if (infoindex == 1 || infoindex == 2 || infoindex == 3)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(false);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(false);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();

                    ExpenBtn.gameObject.SetActive(true);

                    if (infoindex == 1)
                    {
                        LevelUpBtn.gameObject.SetActive(false);
                        CleanBtn.gameObject.SetActive(false);
                        RemoveBtn.gameObject.SetActive(false);
                    }

                    if (infoindex == 2)
                    {
                        LevelUpMaxImg.gameObject.SetActive(false);
                        LevelUpBtn.gameObject.SetActive(false);
                        CleanBtn.gameObject.SetActive(false);
                        RemoveBtn.gameObject.SetActive(false);
                        ExpenBtn.gameObject.SetActive(true);
                    }
                }
                else if (infoindex == 30)
                {
                    // The remaining groups lead with repaircost: 30 adds Addperson, 31 to 34 add
                    // cleanstorage, 35 to 38 add cleannum plus the gauge, 39 to 42 add
                    // safeprevention and safeanswer, and 47 adds safeprevention with its own two
                    // icons. Codes 44 and 45 use the three-slot costnum, repaircost and happy
                    // layout of type 3.
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(2);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(facdata.Addperson).ToString();

                }
                else if (infoindex == 31 || infoindex == 32 || infoindex == 33 || infoindex == 34)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(5);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].cleanstorage).ToString();
                }
                else if (infoindex == 35 || infoindex == 36 || infoindex == 37 || infoindex == 38)
                {
                    //청소
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].cleannum).ToString();

                    // Codes 35 to 38 also bring up the cleaning gauge and its price through
                    // SetInfoClean, which reads UserInfo rather than the upgrade row.
                    SetInfoClean();
                }
                else if (infoindex == 39 || infoindex == 40 || infoindex == 41 || infoindex == 42)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(true);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(true);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(8);
                    InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(9);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].safeprevention).ToString();
                    InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].safeanswer).ToString();
                }
                else if (infoindex == 47)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(6);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(7);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].safeprevention).ToString();
                }
                else if (infoindex == 44 || infoindex == 45)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(true);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(true);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].costnum).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].repaircost).ToString();
                    InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].happy).ToString();
                }
                break;

        }

        // The level label is drawn from ConstLevel, which ClickLevelUp has just raised.
        NowLV.text = "LV " + ConstLevel;
    }

    /// <summary>
    /// Closes the panel, hides BlackBG and undoes SetInfo's UICount increment. Closing is refused
    /// while the gauge is charging and for tutorial steps below 43.
    /// </summary>
    public void ClickClose()
    {
        if(nCharging == true)
        {
            return;
        }

        if(Manager<TutorialMgr>.GetInstance().nTutorialStep < 43)
        {
            return;
        }
        BlackBG.gameObject.SetActive(false);
        gameObject.SetActive(false);
        Manager<MenuInfo>.GetInstance().UICount--;
    }

    /// <summary>
    /// Raises a plain alarm with string 16 from StringMgr and changes nothing else.
    /// </summary>
    public void ClickNOLevelUp()
    {
        Manager<MsgBoxAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(16), 0, string.Empty);
    }

    /// <summary>
    /// Chooses between LevelUpBtn, LevelUpNoBtn and LevelUpNoIMG for the current level. At MaxLevel
    /// both buttons are hidden and the image is shown. Below it, levels 1 to 4 need rank 1, 5, 15
    /// and 25; too low a rank shows the disabled button, otherwise the usable one, each with its
    /// rank and price labels. For example, ConstLevel 3 with Rank 12 shows LevelUpNoBtn with RANK
    /// 15 and the price from Level[2].
    /// </summary>
    public void SetLevel()
    {
        FacilityUpgrade upgrade;
        upgrade = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(infoindex);

        // Hidden first, so that only the max-level case shows it.
        LevelUpNoIMG.gameObject.SetActive(false);
        bool lvUpMax=false;
        //상위 랭크 달성 전에 버튼 봉인해두기
        //억지로 맥스 업 거시기 달성 시에 숨기기
        if (upgrade.MaxLevel == ConstLevel)
        {
            lvUpMax = true;
        }

        if (lvUpMax)
        {
            LevelUpBtn.gameObject.SetActive(false);
            LevelUpNoBtn.gameObject.SetActive(false);
            LevelUpNoIMG.gameObject.SetActive(true);
        }
        else if (ConstLevel == 1)
        {
            // Each level's branch has the same shape; only the rank threshold and its label
            // change. For a level above 4 that is not the maximum, no branch runs and the buttons
            // keep the state they had before the call.
            if (Manager<UserInfo>.GetInstance().Rank  < 1)
            {
                LevelUpBtn.gameObject.SetActive(false);
                LevelUpNoBtn.gameObject.SetActive(true);

                RankReqNo.text = "RANK 1";
                LvUpGold_no.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
            else
            {
                LevelUpNoBtn.gameObject.SetActive(false);
                LevelUpBtn.gameObject.SetActive(true);

                RankReq.text = "RANK 1";
                LvUpGold.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
            
        }
        else if (ConstLevel == 2)
        {

            if (Manager<UserInfo>.GetInstance().Rank < 5)
            {
                LevelUpNoBtn.gameObject.SetActive(true);
                LevelUpBtn.gameObject.SetActive(false);

                RankReqNo.text = "RANK 5";
                LvUpGold_no.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
            else
            {
                
                LevelUpNoBtn.gameObject.SetActive(false);
                LevelUpBtn.gameObject.SetActive(true);

                RankReq.text = "RANK 5";
                LvUpGold.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }

            
        }
        else if (ConstLevel == 3)
        {

            if (Manager<UserInfo>.GetInstance().Rank < 15)
            {
                LevelUpNoBtn.gameObject.SetActive(true);
                LevelUpBtn.gameObject.SetActive(false);

                RankReqNo.text = "RANK 15";
                LvUpGold_no.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
            else
            {

                LevelUpNoBtn.gameObject.SetActive(false);
                LevelUpBtn.gameObject.SetActive(true);

                RankReq.text = "RANK 15";
                LvUpGold.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
        }
        else if (ConstLevel == 4)
        {

            if (Manager<UserInfo>.GetInstance().Rank < 25)
            {
                LevelUpNoBtn.gameObject.SetActive(true);
                LevelUpBtn.gameObject.SetActive(false);

                RankReqNo.text = "RANK 25";
                LvUpGold_no.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
            else
            {

                LevelUpNoBtn.gameObject.SetActive(false);
                LevelUpBtn.gameObject.SetActive(true);

                RankReq.text = "RANK 25";
                LvUpGold.text = Manager<UserInfo>.GetInstance().GetThousandCommaText(upgrade.Level[ConstLevel - 1].upgradegold);
            }
        }
    }

    /// <summary>
    /// Opens the panel for one building from values the caller passes. It records imgcode as
    /// infoindex, along with onlyindex and level, resets the buttons, fills the slots by type (and
    /// by imgcode for type 0), and calls SetLevel. It then applies the code 2 override, shows the
    /// panel and raises UICount. Each call adds one to UICount, which ClickClose or ClickExpansion
    /// takes back.
    /// </summary>
    public void SetInfo(bool canRemove, int imgcode, int onlyindex,  string title, string msg,
        int type , int level, int limitLv, int constnum, int repaircost,
        int happy, int addperson, int cleannum, int cleanstorig, int safepre, int safeanw) {

      

        ShopImg.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetShopImg(imgcode);
        Title.text = title.ToString();
        Msg.text = msg.ToString();

        // infoindex has to be set here, because SetLevel, SetInfoClean and the click handlers all
        // read it later.
        infoindex = imgcode;
        Onlyindex = onlyindex;

        // ConstLevel must be set before SetLevel runs at the end, since SetLevel reads it to
        // choose the button and price row.
        ConstLevel = level;


        // The default button state is restored on every call, so a previous building's layout does
        // not carry over; the branches below change only what differs.
        CleanGauge.gameObject.SetActive(false);
        LevelUpMaxImg.gameObject.SetActive(true);
        CleanBtn.gameObject.SetActive(false);
        LevelUpBtn.gameObject.SetActive(true);
        ExpenBtn.gameObject.SetActive(false);
        RemoveBtn.gameObject.SetActive(true);
        //유틸
        switch (type)
        {
            // The stat figures in every branch come straight from the arguments, whereas
            // RefreshInfo draws the same layouts from FacilityLevelData.
            case 2:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(false);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(false);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite =  Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(constnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString() ;
                break;
            case 1:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(true);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(true);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(2);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(constnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(addperson).ToString();
                break;
            case 3:
                //유지비
                InfoSlot_icon[0].gameObject.SetActive(true);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(true);
                InfoSlot_icon[2].gameObject.SetActive(true);
                InfoSlot_icon[3].gameObject.SetActive(false);

                InfoSlot_text[0].gameObject.SetActive(true);
                InfoSlot_text[1].gameObject.SetActive(true);
                InfoSlot_text[2].gameObject.SetActive(true);
                InfoSlot_text[3].gameObject.SetActive(false);

                //스프라이트
                InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                //숫자쪽
                InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(constnum).ToString();
                InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(happy).ToString();
                break;
            case 0:

                    //유지비
                    InfoSlot_icon[0].gameObject.SetActive(false);
                //수리비
                InfoSlot_icon[1].gameObject.SetActive(false);
                InfoSlot_icon[2].gameObject.SetActive(false);
                InfoSlot_icon[3].gameObject.SetActive(false);

                if (imgcode == 1 || imgcode == 2 || imgcode == 3)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(false);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(false);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();

                    ExpenBtn.gameObject.SetActive(true);

                    if (imgcode == 1)
                    {
                        LevelUpBtn.gameObject.SetActive(false);
                        CleanBtn.gameObject.SetActive(false);
                        RemoveBtn.gameObject.SetActive(false);
                    }

                    if (imgcode == 2)
                    {
                        LevelUpMaxImg.gameObject.SetActive(false);
                        LevelUpBtn.gameObject.SetActive(false);
                        CleanBtn.gameObject.SetActive(false);
                        
                        // RemoveBtn is shown when canRemove is false and hidden when it is true.
                        if(!canRemove)
                        {
                            RemoveBtn.gameObject.SetActive(true);
                        }else if(canRemove)
                        {
                            RemoveBtn.gameObject.SetActive(false);
                        }
                    }
                }
                else if (imgcode == 30)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(2);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(addperson).ToString();
                    
                }
                else if (imgcode == 31 || imgcode == 32 || imgcode == 33 || imgcode == 34)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(5);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(cleanstorig).ToString();
                }
                else if (imgcode == 35 || imgcode == 36 || imgcode == 37 || imgcode == 38)
                {
                    //청소
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(cleannum).ToString();

                    // The gauge fill and its price come from UserInfo through SetInfoClean, not
                    // from the arguments.
                    SetInfoClean();
                }
                else if (imgcode == 39 || imgcode == 40 || imgcode == 41 || imgcode == 42)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(true);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(true);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(8);
                    InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(9);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(safepre).ToString();
                    InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(safeanw).ToString();
                }
                else if (imgcode == 47)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(false);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(false);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(6);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(7);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(safepre).ToString();
                }
                else if (imgcode == 44 || imgcode == 45)
                {
                    InfoSlot_icon[0].gameObject.SetActive(true);
                    InfoSlot_icon[1].gameObject.SetActive(true);
                    InfoSlot_icon[2].gameObject.SetActive(true);
                    InfoSlot_icon[3].gameObject.SetActive(false);

                    InfoSlot_text[0].gameObject.SetActive(true);
                    InfoSlot_text[1].gameObject.SetActive(true);
                    InfoSlot_text[2].gameObject.SetActive(true);
                    InfoSlot_text[3].gameObject.SetActive(false);

                    //스프라이트
                    InfoSlot_icon[0].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(0);
                    InfoSlot_icon[1].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(1);
                    InfoSlot_icon[2].gameObject.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetInfoIcon(4);

                    //숫자쪽
                    InfoSlot_text[0].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(constnum).ToString();
                    InfoSlot_text[1].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(repaircost).ToString();
                    InfoSlot_text[2].text = Manager<UserInfo>.GetInstance().GetThousandCommaText(happy).ToString();
                }
                break;

        }

        // NowLV and SetLevel use level, which has already been copied into ConstLevel.
        NowLV.text = "LV " + level;
        SetLevel();

        // This override must come after SetLevel, which can switch LevelUpBtn on, so that code 2
        // ends with no level-up button.
        if (imgcode == 2)
        {
            LevelUpMaxImg.gameObject.SetActive(false);
            LevelUpBtn.gameObject.SetActive(false);
            CleanBtn.gameObject.SetActive(false);
        }

        // The panel becomes visible and UICount rises only after all content is set, and each call
        // adds exactly one.
        gameObject.SetActive(true);
        Manager<MenuInfo>.GetInstance().UICount++;
    }
}
