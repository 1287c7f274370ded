using UnityEngine;
using UnityEngine.UI;

// 상점에서 각각 아이템슬롯의 정보를 담아 가지고 있는 스크립트
public class BuildItemData : MonoBehaviour
{
    /// <summary>
    /// Filled in before DispRoomData runs, which copies it into the slot's text fields.
    /// </summary>
    [HideInInspector] public string buildName = string.Empty;                                                         // 건물의 이름.
    [HideInInspector] public string buildDesc = string.Empty;                                                         // 건물의 설명.
    [HideInInspector] public string stcost = string.Empty;                                                                // 건물의 코스트(string)
    [HideInInspector] public int code;                                                                                        // 건물의 코드
    [HideInInspector] public int GoldType;                                                                                // 골드의 타입
    [HideInInspector] public bool lockimg;                                                                                // 잠금

    [HideInInspector] public int buildTime;                                                                               // 건물의 건설 시간
    [HideInInspector] public int buildMaxAval;                                                                            // 건물의 가질수 있는 개수
    /// <summary>
    /// Refreshed from UserInfo on every DispRoomData, so a value set elsewhere is overwritten.
    /// </summary>
    public int buildNowAval;                                                                              // 건물의 현재 갖고 있는 개수   

    public Text textBuildName;                                                                                    // index를 통해 받아온 건물이름
    public Text textBuildDesc;                                                                                    // index를 통해 받아온 건물설명
    public Text textBuildCost;                                                                                    // index를 통해 받아온 건물코스트

    public Text textBuildTime;                                                                            // index를 통해 받아온 건물 건설시간 
    public Text textAvailable;                                                                            // index를 통해 받아온건물가용 숫자
    public Text Available;                                                                         

    public int buildCode;                                                                                     // index를 통해 받아온 코드  
    public Image[] GoldTypeImg;                                                                           // index를 통해 받아온 골드 타입   
    public Image[] BG1;                                                                                           // 화폐 포맷
    public Image[] BG2;                                                                                           // 화폐 포맷

    public GameObject ShopImg;                                                                                    // 이미지
    public Text BuildTime;                                                                                        // index를 통해 받아온 건물 건설시간
    public GameObject toggleg;                                                                                // toggle

    private bool bPossible;                                                                                               // 건물 설치 가능 여부
    /// <summary>
    /// Starts true and is only reassigned for the four codes checked in DispRoomData, so every
    /// other building keeps its last value.
    /// </summary>
    private bool bCleanPossible = true;

    // 건물의 정보들을 BuildItemData scripts로 전달
    public void DispRoomData()
    {
        // A locked slot is shown as code 0 with no cost. GoldType 2 hides both currency icons. The
        // description is string 169 formatted with the rank after the user's current one.
        if (lockimg == true)
        {
            code = 0;
            stcost = string.Empty;
            buildDesc = string.Format(Manager<StringMgr>.GetInstance().GetString(169), Manager<UserInfo>.GetInstance().Rank + 1);
            GoldType = 2;
        }

        textBuildName.text = buildName;
        textBuildDesc.text = buildDesc;
        textBuildCost.text = stcost;

        textBuildName = Manager<ArabicTextMgr>.GetInstance().SetArabic(textBuildName, ARABIC_TEXT_TYPE.MSG);
        textBuildDesc = Manager<ArabicTextMgr>.GetInstance().SetArabic(textBuildDesc, ARABIC_TEXT_TYPE.MSG);
        textBuildCost = Manager<ArabicTextMgr>.GetInstance().SetArabic(textBuildCost, ARABIC_TEXT_TYPE.MSG);

        buildCode = code;

        CheckAndSetGoldType(GoldType);
        ShopImg.GetComponent<Image>().sprite = Manager<ReturnShopImg>.GetInstance().GetShopImg(code);

        // Example: 150 minutes shows "2 H  30 M", and 45 minutes shows "45 M".
        if (buildTime >= 60)
        {
            BuildTime.text = (buildTime / 60) + " H" + "  " + ((buildTime % 60) + " M");                           // 건물건설시간 받아온 것을 시간, 분단위로 포맷해주기 위한 수식 
        }
        else
        {
            BuildTime.text = (buildTime % 60) + " M";                                                                   // 1시간 이내라면 분단위로 표시
        }

        // 건물 요소중, 어떤 건물인지를 판단해서 건물의 현재 갖고 있는 개수를 설정해준다
        buildNowAval = Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(code);
        Available.text = buildNowAval + " / " + buildMaxAval;                                                               // 건물의 현재 갖고 있는 개수를 표시

        // 건물의 현재 갖고 있는 개수가 건물의 가질수 있는 개수 이상이면 설치 불가
        if(buildNowAval >= buildMaxAval)
        {
            bPossible = false;
        }
        else
        {
            bPossible = true;
        }

        // For these four codes, installing also depends on GetCleanRoomPossible, apart from the
        // owned count.
        if (code == 35 || code == 36 || code == 37 || code == 38)
        {
            if (Manager<UserInfo>.GetInstance().GetCleanRoomPossible())
            {
                bCleanPossible = true;
            }
            else
            {
                bCleanPossible = false;
            }
        }

        // Every slot joins the scroll content's ToggleGroup, so only one slot can be selected at a
        // time.
        this.transform.GetComponent<Toggle>().group = Manager<WorldMgr>.GetInstance().scrollContents.gameObject.transform.GetComponent<ToggleGroup>();
    }

    //  골드 표시 화폐 이미지를 갱신
    public void CheckAndSetGoldType(int type)
    {
        if (type == 0)
        {
            GoldTypeImg[0].enabled = true;
            GoldTypeImg[1].enabled = false;
        }
        else if (type == 1)
        {
            GoldTypeImg[0].enabled = false;
            GoldTypeImg[1].enabled = true;
        }
        else if( type == 2)
        {
            GoldTypeImg[0].enabled = false;
            GoldTypeImg[1].enabled = false;
        }
    }

    // 버튼 클릭시(건물선택) shopmgr에게 건물 정보 전달
    public void ClickBtn()
    {
        // The toggle event also fires when a slot is deselected. Returning here keeps a deselect
        // from sending this slot to the shop.
        if (!gameObject.GetComponent<Toggle>().isOn)
        {
            return;
        }

        Manager<ShopMgr>.GetInstance().SetShopInfo(buildCode, buildDesc, BuildTime.text, Available.text);       // ShopMgr에 buildItemData에서 받아온 건물의 정보들을 전달

        // 건물을 더 이상 설치할 수 없으면 설치 비활성화
        if (bPossible == false)
        {
            Manager<ShopMgr>.GetInstance().SetOffInstall();
        }
        if(bCleanPossible == false)
        {
          Manager<ShopMgr>.GetInstance().SetOffInstall();
        }
    }
}
