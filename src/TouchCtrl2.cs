using UnityEngine;
using UnityEngine.EventSystems;
using Vectrosity;
using Vectrosity.Demos;

/// <summary>
/// Handles world taps. It raycasts from the mouse, then places or clears buildings on tiles, or
/// charges gold or cash when building on a building collider.
/// </summary>
public class TouchCtrl2 : MonoBehaviour {

    // 1 inch = 2.54cm
    private const float inchToCm = 2.54f;
    public float perspectiveZoomSpeed = 0.2f;        // The rate of change of the field of view in perspective mode.
    public float orthoZoomSpeed = 0.2f;

    public float Speed;
    public Vector2 nowPos;
    public Vector2 prePos;
    public Vector3 movePos;


    public Vector3 renewposnow;
    public Vector3 renewposdelta;

    public Vector3 lastpos;


    public Camera mainCamera;
    bool gDraw = false;
    public Vector2 touchpos = new Vector2();

    string boxContent;

    private float m_NowZoomDist = 0.0f;
    private float m_OldZoomDist = 0.0f;
    private float m_ZoomSpeed = 0.0f;
    float distance_two;

    [SerializeField] //%%% PIXEL DRAG AREA
    private float dragThresholdCM = 0.5f;
    [SerializeField]
    private EventSystem eventSystem; 


    private bool one_click = false; 
    private bool timer_running;
    private float timer_for_double_click;
    private float delay = 0.5f; 
    private float _buttonDownPhaseStart;
    private float _doubleClickPhaseStart;
    private bool alreadyClick = false;

    private bool bTriggerCheck;

    public GameObject Canv;

    void SetDragThreshold()
    {
        if (eventSystem != null)
        {
            // Converts centimetres to pixels. 0.5 cm at 326 dpi gives 0.5*326/2.54, about 64 px.
            // Unity reports Screen.dpi as 0 when it is unknown, which gives a threshold of 0.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    void Awake()
    {
        SetDragThreshold();   
    }



	// Use this for initialization
	void Start () {
	}


    /// <summary>
    /// The bounds widen as camera z grows. At z = -10: min about -2.64, max about 31.55, umin about
    /// -8.27, umax about 63.27.
    /// </summary>
    void MoveLimit()
    {
        float min = -0.6818f * mainCamera.transform.position.z - 9.4545f;
        float max = 0.6818f * mainCamera.transform.position.z + 38.3636f;

        float umin = -0.3636f * mainCamera.transform.position.z - 11.909f;
        float umax = 0.3636f * mainCamera.transform.position.z + 66.909f;

        
        if (mainCamera.transform.position.x > max) //Right
        {
            Vector3 temp = mainCamera.transform.position;
            temp.Set(max, mainCamera.transform.position.y, mainCamera. transform.position.z);
            mainCamera.transform.position = temp;
        }

        if (mainCamera.transform.position.x < min) //Left
        {
            Vector3 temp = mainCamera.transform.position;
            temp.Set(min, mainCamera.transform.position.y, mainCamera.transform.position.z);
            mainCamera.transform.position = temp;
        }

        if (mainCamera.transform.position.y > umax) //Up
        {
            Vector3 temp = mainCamera.transform.position;
            temp.Set(mainCamera.transform.position.x, umax, mainCamera.transform.position.z);
            mainCamera.transform.position = temp;
        }

        if (mainCamera.transform.position.y < umin) //Down
        {
            Vector3 temp = mainCamera.transform.position;
            temp.Set(mainCamera.transform.position.x, umin, mainCamera.transform.position.z);
            mainCamera.transform.position = temp;
        }
    }

    void WorldTouch()
    {
        if (Input.GetMouseButtonUp(0))
        {
        }
    }
	// Update is called once per frame
	void Update () {

        // This runs only while no menu is shown.
        if (Manager<WorldMgr>.GetInstance().nShowMenu == false) //월드화면일때만 
        {
          StartCoroutine("WorldTouch"); //타일 누르기임 - 건물을 짓는것도 가능
        }
    }

    void touchClick()
    {
        RaycastHit hit;
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition); //1. 마우스의 위치에 레이저를 쏨
        // If nothing is hit, hit keeps its default value, so collider stays null and every branch
        // below is skipped.
        Physics.Raycast(ray, out hit); //2. 레이저로 특정 물체의 정보를 감지함 -> 건물, 히트박스 조사


        if (hit.collider != null)
        {

            // This flips on every tap that hits a collider.
            if (!gDraw)
                gDraw = true;
            else
                gDraw = false;




            CubeData CubeInform = hit.collider.gameObject.GetComponent<CubeData>(); // 터치의 타일
            Hitbox HitBoxInform = hit.collider.gameObject.GetComponent<Hitbox>(); // 


            GameObject hitParent = null;

            // hitParent is only set for hitbox colliders. The info branch below reads it.
            if (HitBoxInform != null)
            {
                hitParent = HitBoxInform.GetParObj();
            } 




            if (CubeInform != null) //터치 정보가 NULL이 아니면
            {
              

                //타일에 빌딩이 없을 때
                if (CubeInform.IsEmpty()) //범위 안에 건물이 없으면
                {
                    switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                    {
                        case WorldMgr.BtnState.BTN_NONE: //건물을 짓는 버튼이 눌려있지 않음 -> 터치효과만 나타나고 끝남
                            CubeInform.SetBuilding(0, 1, 0, -1); //(0 = 건설대, Lv 1, 유지기간, 빌드 인덱스) 
                            break;

                        case WorldMgr.BtnState.BTN_CONST: //건설대 버튼이 눌려져 있을 때

                          // Code 3 is also used for BTN_CONST in the building branch below. Keep
                          // both the same.
                          Manager<CubeManager>.GetInstance().CreateBuilding(3, CubeInform.Onlyindex, 1, 0, -1);
                          // CheckBuilding runs after CreateBuilding, on the same Onlyindex.
                          Manager<CubeManager>.GetInstance().CheckBuilding(CubeInform.Onlyindex);
                            break;

                        case WorldMgr.BtnState.BTN_BUILD: //건설 버튼이 눌려져 있을 때

                            Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode()
                                                                      , CubeInform.Onlyindex, 1, 0, -1);
                            Manager<CubeManager>.GetInstance().CheckBuilding(CubeInform.Onlyindex);

                            break;

                        case WorldMgr.BtnState.BTN_REMOVE: //철거 버튼이 눌러져 있을 때 -> 해당 부분에서 건물이 없으므로 효과가 없음
                            break;
                    }
   
                }
                else //터치한 곳에 건물이 있을 때
                {

                    switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                    {
                        case WorldMgr.BtnState.BTN_NONE: //건물을 짓는 버튼이 눌려 있지 않음
                            // With no button selected, tapping an existing building removes it.
                            CubeInform.RemoveBuilding();             

                            break;

                        case WorldMgr.BtnState.BTN_BUILD: //건설 버튼이 눌려져 있을 때
                            // No gold or cash is taken in this branch, unlike the
                            // building-collider branch.
                            Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode()
                                                                     , CubeInform.Onlyindex, 1, 0, -1); //(건설할 건물, Lv 1, 유지기간)
                            break;

                        case WorldMgr.BtnState.BTN_REMOVE: //철거 버튼이 눌러져 있을 때 -> 다른 부분을 참조함
                            break;
                    }
                }
            }
            else //터치 정보가 Null일 때 
            {
                BuildingCtrl BuildInform = hit.collider.gameObject.GetComponent<BuildingCtrl>(); //빌딩 정보


                if (BuildInform == null && HitBoxInform == null)
                {
                    return;
                } //큐브 정보도 빌딩정보도 없으면 - 즉 건물위나 타일 위를 터치하지 않았으면 이벤트를 실행하지 않고 끝냄 불필요한 로직이 들어가지 않게함

                switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                {
                    case WorldMgr.BtnState.BTN_NONE: //건물을 짓는 버튼이 눌려 있지 않음 -> Info정보를 전달

                        // The first tap only arms the flag, and the next tap opens the info. No
                        // time window is checked here.
                        if (alreadyClick == false)
                        {
                            alreadyClick = true;
                        }
                        else
                        {
                            Manager<MenuInfo>.GetInstance().SetMenuInfo(hitParent.gameObject.GetComponent<CubeCtrl>().index, hitParent.gameObject.GetComponent<CubeCtrl>().Level, hitParent.gameObject.GetComponent<CubeCtrl>().OnlyIndex, false);
                            alreadyClick = false;
                        }
                        break;

                        
                    case WorldMgr.BtnState.BTN_CONST: //건설대 버튼이 눌려져 있을 때
                        // A hitbox alone carries no outline to build on.
                        if (BuildInform == null)
                            break;

                        Manager<CubeManager>.GetInstance().CreateBuilding(3, BuildInform.GetOnlyindex(), 1, 0, -1);
                        Manager<CubeManager>.GetInstance().CheckBuilding(BuildInform.GetOnlyindex());
                        break;

                    case WorldMgr.BtnState.BTN_BUILD: //건설 버튼이 눌려져 있을 때
                        // Checked before any payment, so nothing is charged when there is no outline.
                        if (BuildInform == null)
                            break;
                        FacilityData facility = Manager<CubeManager>.GetInstance().GetBuildingTypeData(Manager<WorldMgr>.GetInstance().GetSelectCode());

                        // An unknown selection code cancels the selection instead of building.
                        if (facility == null)
                        {
                            Manager<WorldMgr>.GetInstance().ClickCancelBtn();
                            break;
                        }

                        //골드결제
                        if (facility.buildType == 0)
                        {
                            // On failure an alarm is shown and the selection is cleared. The break
                            // skips CreateBuilding, so nothing is built.
                            if(!Manager<UserInfo>.GetInstance().UseGold(facility.buildgold))
                            {
                                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2
                                                                           , Manager<StringMgr>.GetInstance().GetString(125)
                                                                           , 2
                                                                           , Manager<StringMgr>.GetInstance().GetString(127),
                                                                            ""
                                                                           , Manager<StringMgr>.GetInstance().GetString(92));
                                Manager<WorldMgr>.GetInstance().ClearSelectLine();
                                break; //금액부족 취소
                            }
                        }
                        else //캐시 결제
                        {
                            if(!Manager<UserInfo>.GetInstance().UseCash(facility.buildgold))
                            {
                                Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2
                                                                           , Manager<StringMgr>.GetInstance().GetString(126)
                                                                           , 2
                                                                           , Manager<StringMgr>.GetInstance().GetString(127),
                                                                            ""
                                                                           , Manager<StringMgr>.GetInstance().GetString(92));
                                Manager<WorldMgr>.GetInstance().ClearSelectLine();
                                break; //금액부족 취소
                            }
                        }

                        // Building happens only after the payment above succeeded.
                        Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode()
                                                                      , BuildInform.GetOnlyindex(), 1, 0, -1);

                        Manager<WorldMgr>.GetInstance().ClearSelectLine();

                        break;

                    

                    case WorldMgr.BtnState.BTN_REMOVE: //철거 버튼이 눌러져 있을 때 -> 다른 부분을 참조함
                        break;
                }
            }
        }
    }
}
