/*
 * Handles pointer input on the camera, using a raycast from the pointer to decide what was
 * touched. TouchUp calls SetSelect, which opens the SelectAlarm popup and blinks the touched
 * Hitbox, while OnTouchDown calls SetSelectBuilding, which clicks clouds or places, removes and
 * buys buildings according to WorldMgr's button mode. Dragging or open UI (MenuInfo.UICount above
 * zero) clears TouchPossible and fades the selection, and Update restores taps 0.2 s after the
 * last drag event. While the tutorial runs (step at or below the tutorial data count), the drag
 * handlers and Update return at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchLast : MonoBehaviour
{
    public float dragSpeed = 2f;

    Vector3 ResetCamera;
    Vector3 Origin;
    Vector3 Diference;
    bool Drag = false;

    public float minZoom = .5f;
    public float maxZoom = 5;
    public Vector3 scale = Vector3.one;

    Vector3 dragOrigin;
    Vector3 mMomentum = Vector3.zero;
    public float momentumAmount = 35f;
    Vector3 delta;
    Vector3 dragorigin;

    private Transform mTrans;
    private Camera mCam;
    private Bounds mBounds;
    /// <summary>
    /// Set by SetSpring when any edge is reached and cleared again within the same call.
    /// </summary>
    private bool bTriggerCheck = false;
    Vector3 LastmousePosition;
    Vector3 tmpppp;

    public GameObject Spring;
    float selectcooltime = 0;

    public GameObject Selinfo;
    public GameObject Infobtn;
    public GameObject Quickbtn;
    public Text BuildingName;

    /// <summary>
    /// Needs a Camera on the same object, because SetSelect and SetSelectBuilding build their rays
    /// from mCam.
    /// </summary>
    void Start()
    {
        mCam = GetComponent<Camera>();
        mTrans = transform;
        SelectObj = null;
        dragterm = 0.0f;
        TouchPossible = true;
        bDragging = false;
        selectcool = 0.0f;
    }

    float dragspeed = 1;
    public GameObject SelectObj;
    /// <summary>
    /// HitObj is the Hitbox under the latest SetSelect ray; HitObj2 keeps the one last given a
    /// blink, so the next selection or OffHitbox can turn it off.
    /// </summary>
    public Hitbox HitObj;
    public Hitbox HitObj2;

    /// <summary>
    /// Seconds since the last drag event while TouchPossible is false; Update re-enables taps once
    /// it reaches 0.2.
    /// </summary>
    float dragterm = 0.0f;
    /// <summary>
    /// True when a release may count as a tap; drags and open UI clear it, so TouchUp then does
    /// nothing.
    /// </summary>
    bool TouchPossible = true;
    Vector3 destpos;
    float dragtem = 0.0f;
    bool bDragging = false;
    float selectcool = 0.0f;

    /// <summary>
    /// Runs SetSelectBuilding straight away, with none of the tutorial, UICount or drag checks that
    /// SetSelect and the drag handlers apply.
    /// </summary>
    public void OnTouchDown()
    {
        SetSelectBuilding();
    }

    public void OnDragStart()
    {
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            return;

        // TouchPossible is reset below so the first OnTouchDrag of this gesture fades the current
        // selection; delta is the pointer move since the previous drag start.
        delta = Input.mousePosition - LastmousePosition;
        LastmousePosition = Input.mousePosition;
        TouchPossible = true;
        dragtem = 0.0f;
    }

    public void OnTouchDrag()
    {
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            return;

        // Only the first drag event of a gesture clears the blink and fades the popup, because the
        // flag is cleared right after.
        if (TouchPossible == true)
        {
            OffHitbox();
            Manager<SelectAlarm>.GetInstance().FadeAlarm();
        }

        bDragging = true;
        // Zeroing dragterm on every drag event makes Update wait a full 0.2 s after the last one
        // before taps are allowed again.
        dragterm = 0.0f;
        TouchPossible = false;
        selectcooltime = Time.deltaTime;

    }

    public void TouchEnd()
    {
        bDragging = false;
        dragterm = 0.0f;
    }

    public void TouchUp()
    {
        // A release selects only if no drag or open UI has cleared TouchPossible, so letting go
        // after a pan does not select what lies under the pointer.
        if (TouchPossible == true)
        {
            SetSelect();
        } 
    }

    void Update()
    {
        if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            return;

        // With any UI open, the selection is faded once (the flag stops repeats) and the tap timer
        // stays frozen until UICount drops back to 0.
        if (Manager<MenuInfo>.GetInstance().UICount != 0)
        {
            if (TouchPossible == true)
            {
                OffHitbox();
                Manager<SelectAlarm>.GetInstance().FadeAlarm();
                TouchPossible = false;
            }
            return;
        }

        // Example: at 60 fps dragterm reaches 0.2 after about 12 frames without drag events, and
        // taps count again.
        if (TouchPossible != true)
        {
            dragterm += Time.deltaTime;
            if (dragterm >= 0.2f)
            {
                TouchPossible = true;
            }
        }
        else
        {
            dragterm = 0.0f;
        }
    }

    /// <summary>
    /// Reports whether the camera lies outside a box whose edges move linearly with its z. At z = 0
    /// the box spans x from -9.4545 to 38.3636 and y from -11.909 to 66.909; at z = -10 it narrows
    /// to x from -2.6365 to 31.5456 and y from -8.273 to 63.273. The tests are strict, so a point
    /// on an edge counts as inside.
    /// </summary>
    bool GetLimit()
    {
        float left = -0.6818f * (mTrans.position.z) - 9.4545f;
        float right = 0.6818f * (mTrans.position.z) + 38.3636f;
        float down = -0.3636f * (mTrans.position.z) - 11.909f;
        float up = 0.3636f * (mTrans.position.z) + 66.909f;

        if (mTrans.position.x < left)
            return true;
        if (mTrans.position.x > right)
            return true;
        if (mTrans.position.y < down)
            return true;
        if (mTrans.position.y > up)
            return true;

        return false;
    }
    /// <summary>
    /// Uses the same bounds as GetLimit but with inclusive tests, clamping a copy of the position
    /// per axis to each edge it reaches. If any edge was reached, the SpringJoint on this object
    /// gets spring 30 and the Spring object moves to the clamped point; otherwise spring is 0 and
    /// the joint exerts no force.
    /// </summary>
    void SetSpring()
    {
        float left = -0.6818f * (mTrans.position.z) - 9.4545f;
        float right = 0.6818f * (mTrans.position.z) + 38.3636f;
        float down = -0.3636f * (mTrans.position.z) - 11.909f;
        float up = 0.3636f * (mTrans.position.z) + 66.909f;

        Vector3 tmp;
        tmp = mTrans.position;
        if (mTrans.position.x <= left)
        {
            tmp.x = left;
            bTriggerCheck = true;
        }
        if (mTrans.position.x >= right)
        {
            tmp.x = right;
            bTriggerCheck = true;
        }
        if (mTrans.position.y <= down)
        {
            tmp.y = down;
            bTriggerCheck = true;
        }
        if (mTrans.position.y >= up)
        {
            tmp.y = up;
            bTriggerCheck = true;
        }

        if (bTriggerCheck == true)
        {
            GetComponent<SpringJoint>().spring = 30f;
            Spring.transform.position = tmp;
            bTriggerCheck = false;
        }
        else
        {
            GetComponent<SpringJoint>().spring = 0f;
        }

    }
    public void SetSelect()
    {
        // Selection is refused while any UI is open.
        if (Manager<MenuInfo>.GetInstance().UICount != 0)
            return;

        RaycastHit hit;
        Ray ray = mCam.ScreenPointToRay(Input.mousePosition);


        // The bool result is not used; a null hit.collider is what marks a miss and sends control
        // to the final else, which clears the selection.
        Physics.Raycast(ray, out hit);

        if (hit.collider != null)
        {
            HitObj = hit.collider.gameObject.GetComponent<Hitbox>();

            // The previous blink is switched off before the new pick, even when the new ray hits
            // something without a Hitbox.
            if (HitObj2 != null)
                HitObj2.SetBlink(false);

            // SelectObj is replaced only when a Hitbox was hit; a hit on a bare building keeps the
            // earlier SelectObj.
            if (HitObj != null)
                SelectObj = HitObj.GetParObj();

            // cube can be null if SelectObj has no CubeCtrl; the lookup below assumes it exists.
            if (SelectObj == null) return;

            CubeCtrl cube = SelectObj.gameObject.GetComponent<CubeCtrl>();
            BuildingCtrl building = hit.collider.gameObject.GetComponent<BuildingCtrl>();

            // A hit on something that is neither a building nor a Hitbox just clears the
            // selection.
            if (building == null && HitObj == null)
            {
                OffHitbox();
                Manager<SelectAlarm>.GetInstance().FadeAlarm();
                return;
            }

            CubeData data = Manager<CubeManager>.GetInstance().CubeList[cube.OnlyIndex].GetComponent<CubeData>();

            // Tutorial path: no blink and no energy check, and the popup always gets false. At
            // step 18 only a cube with index 2 may be picked, and HitObj2 is not updated here.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount())
            {
                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 18 && cube.index != 2)
                    return;

                Manager<SelectAlarm>.GetInstance().PopUpAlarm(false, cube.index, cube.OnlyIndex, cube.bConst, cube.Level, cube.stName, hit.transform.position);
            }
            else
            {
                if (HitObj != null)
                {
                    HitObj.SetBlink(true);

                    bool bIsThereEnergy = false;

                    // Energy check, only for cube index 2: true when both LinkObj slots are
                    // filled. The flag is rewritten on each pass, so it reflects the count after
                    // slot 1; one filled slot gives iCount 1 and false.
                    if (cube.index == 2)
                    {
                        int iCount = 0;

                        for (int i = 0; i < 2; ++i)
                        {
                            if (cube.LinkObj[i] != null)
                                iCount++;
                            if (iCount == 2)
                            {
                                bIsThereEnergy = true;
                            }
                            else
                            {
                                bIsThereEnergy = false;
                            }
                        }

                        // Fallback: a building at OnlyIndex plus or minus 22 counts as energy.
                        // Example: OnlyIndex 50 checks 72 and 28.
                        if (!bIsThereEnergy)
                        {
                            iCount = 0;
                            if (Manager<UserInfo>.GetInstance().GetIsThereBuilding(cube.OnlyIndex + 22))
                                ++iCount;
                            if (Manager<UserInfo>.GetInstance().GetIsThereBuilding(cube.OnlyIndex - 22))
                                ++iCount;
                            if (iCount != 0)
                                bIsThereEnergy = true;
                        }

                        // OnlyIndex 90 always has energy, whatever the checks above found.
                        if (cube.OnlyIndex == 90)
                            bIsThereEnergy = true;
                    }

                    // For cubes of any other index, bIsThereEnergy stays false.
                    Manager<SelectAlarm>.GetInstance().PopUpAlarm(bIsThereEnergy, cube.index, cube.OnlyIndex, cube.bConst, cube.Level, cube.stName, hit.transform.position);

                    HitObj2 = HitObj;
                }
            }
        }
        else
        {
            OffHitbox();
            Manager<SelectAlarm>.GetInstance().FadeAlarm();
        }
    }

    /// <summary>
    /// Stops the blink on both the current and the previous Hitbox. FadeAlarm runs once per
    /// non-null field, so twice when both are set and not at all when both are null.
    /// </summary>
    public void OffHitbox()
    {
        if(HitObj != null)
        {
            Manager<SelectAlarm>.GetInstance().FadeAlarm();
            HitObj.SetBlink(false);
        }

        if (HitObj2 != null)
        {
            Manager<SelectAlarm>.GetInstance().FadeAlarm();
            HitObj2.SetBlink(false);
        }
    }

    public void SetSelectBuilding()
    {
        RaycastHit hit;
        Ray ray = mCam.ScreenPointToRay(Input.mousePosition);


        Physics.Raycast(ray, out hit);

        // Acts on what lies under the pointer with no UICount or tutorial gate of its own.
        if (hit.collider != null)
        {
            CubeData cube = hit.collider.gameObject.GetComponent<CubeData>();
            CloudMsgBig cloud = hit.collider.gameObject.GetComponent<CloudMsgBig>();
            Hitbox hitbox = hit.collider.gameObject.GetComponent<Hitbox>();

            // A cloud wins over anything else on the same collider: it is clicked and nothing
            // further runs.
            if (cloud != null)
            {
                cloud.ClickCloud();
                return;
            }

            GameObject obj = null;
            if (hitbox != null)
                obj = hitbox.GetParObj();

            if (cube != null)
            {
                // Empty cube: the button mode picks the action. BTN_NONE calls SetBuilding(0, 1,
                // 0, -1) on the cube; BTN_CONST creates building code 3 and BTN_BUILD the selected
                // code, both through CubeManager and followed by CheckBuilding on the same index;
                // BTN_REMOVE does nothing.
                if (cube.IsEmpty())
                {

                    switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                    {
                        case WorldMgr.BtnState.BTN_NONE:
                            cube.SetBuilding(0, 1, 0, -1);
                            break;

                        case WorldMgr.BtnState.BTN_CONST:
                            Manager<CubeManager>.GetInstance().CreateBuilding(3, cube.Onlyindex, 1, 0, -1);
                            Manager<CubeManager>.GetInstance().CheckBuilding(cube.Onlyindex);
                            break;

                        case WorldMgr.BtnState.BTN_BUILD:
                            Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode(), cube.Onlyindex, 1, 0, -1);
                            Manager<CubeManager>.GetInstance().CheckBuilding(cube.Onlyindex);
                            break;

                        case WorldMgr.BtnState.BTN_REMOVE:
                            break;
                    }

                }
                else
                {
                    // Occupied cube: BTN_NONE removes the building and BTN_BUILD creates the
                    // selected code without the CheckBuilding call; BTN_CONST has no case here, so
                    // it does nothing.
                    switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                    {
                        case WorldMgr.BtnState.BTN_NONE:
                            cube.RemoveBuilding();
                            break;

                        case WorldMgr.BtnState.BTN_BUILD:
                            Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode(), cube.Onlyindex, 1, 0, -1);
                            break;

                        case WorldMgr.BtnState.BTN_REMOVE:
                            break;
                    }
                }
            }
            else
            {
                // A hit that is neither cloud nor cube must carry a BuildingCtrl, or nothing
                // happens.
                BuildingCtrl building = hit.collider.gameObject.GetComponent<BuildingCtrl>();

                if (building == null)
                    return;

                switch (Manager<WorldMgr>.GetInstance().nSelectBtnType)
                {
                    case WorldMgr.BtnState.BTN_NONE:
                        break;

                    case WorldMgr.BtnState.BTN_CONST:
                        Manager<CubeManager>.GetInstance().CreateBuilding(3, building.GetOnlyindex(), 1, 0, -1);
                        Manager<CubeManager>.GetInstance().CheckBuilding(building.GetOnlyindex());
                        break;

                    case WorldMgr.BtnState.BTN_BUILD:
                        {
                            // Build mode is turned off first, so every exit below, including the
                            // failed-payment ones, leaves the mode at BTN_NONE.
                            Manager<WorldMgr>.GetInstance().nSelectBtnType = WorldMgr.BtnState.BTN_NONE;

                            FacilityData facility = Manager<CubeManager>.GetInstance().GetBuildingTypeData(Manager<WorldMgr>.GetInstance().GetSelectCode());

                            // An unknown selected code cancels the selection line without charging
                            // anything.
                            if(facility == null)
                            {
                                Manager<WorldMgr>.GetInstance().ClearSelectLine();
                                break;
                            }

                            // A buildType of 0 charges buildgold as gold, and any other value
                            // charges the same amount as cash. A failed charge shows an alarm
                            // (string 125 for gold, 126 for cash), clears the selection line and
                            // skips building.
                            if (facility.buildType == 0)
                            {
                                if(!Manager<UserInfo>.GetInstance().UseGold(facility.buildgold))
                                {
                                    Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2, Manager<StringMgr>.GetInstance().GetString(125), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
                                    Manager<WorldMgr>.GetInstance().ClearSelectLine();
                                    break;
                                }
                            }
                            else
                            {
                                if (!Manager<UserInfo>.GetInstance().UseCash(facility.buildgold))
                                {
                                    Manager<MsgBoxAlarm>.GetInstance().PushAlarm(2, Manager<StringMgr>.GetInstance().GetString(126), 2, Manager<StringMgr>.GetInstance().GetString(127), string.Empty, Manager<StringMgr>.GetInstance().GetString(92));
                                    Manager<WorldMgr>.GetInstance().ClearSelectLine();
                                    break;
                                }
                            }

                            // Reached only after payment succeeded.
                            Manager<CubeManager>.GetInstance().CreateBuilding(Manager<WorldMgr>.GetInstance().GetSelectCode(), building.GetOnlyindex(), 1, 0, -1);

                            // Owning at least one building of index 11, 14, 6, 15 or 30 calls
                            // UnlockAchieve with 21 to 25 in that order; these calls repeat on
                            // every placement.
                            if (Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(11) >= 1)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(21);

                            if (Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(14) >= 1)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(22);

                            if (Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(6) >= 1)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(23);

                            if (Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(15) >= 1)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(24);

                            if (Manager<UserInfo>.GetInstance().GetBuildingCountFromIndex(30) >= 1)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(25);

                            // Cube-count bands of ten from 10 to 109 map to achievements 8 to 17.
                            // The bands don't overlap, so one placement unlocks at most one of
                            // them. Example: 35 cubes falls in 30 to 39 and unlocks 10, while
                            // under 10 or from 110 up unlocks none.
                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 10 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 20)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(8);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 20 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 30)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(9);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 30 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 40)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(10);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 40 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 50)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(11);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 50 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 60)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(12);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 60 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 70)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(13);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 70 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 80)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(14);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 80 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 90)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(15);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 90 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 100)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(16);

                            if (Manager<UserInfo>.GetInstance().GetCubeDataCount() >= 100 && Manager<UserInfo>.GetInstance().GetCubeDataCount() < 110)
                                Manager<GPGSMgr>.GetInstance().UnlockAchieve(17);

                            // During the tutorial, a successful build calls SetNext only at steps
                            // 13, 18, 21, 28 and 35; other steps are left as they are.
                            if (Manager<TutorialMgr>.GetInstance().nTutorialStep <= Manager<TutorialMgr>.GetInstance().GetTutorialDataCount()) // 튜토리얼 중일때
                            {
                                if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 13)
                                    Manager<TutorialMgr>.GetInstance().SetNext();
                                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 18)
                                    Manager<TutorialMgr>.GetInstance().SetNext();
                                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 21)
                                    Manager<TutorialMgr>.GetInstance().SetNext();
                                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 28)
                                    Manager<TutorialMgr>.GetInstance().SetNext();
                                else if (Manager<TutorialMgr>.GetInstance().nTutorialStep == 35)
                                    Manager<TutorialMgr>.GetInstance().SetNext();
                            }
                            // Saves the construction at the building's index, then runs WorldMgr's
                            // cancel-button handler.
                            Manager<DataMgr>.GetInstance().SaveConst(building.GetOnlyindex());
                            Manager<WorldMgr>.GetInstance().ClickCancelBtn();
                        }
                            break;

                    case WorldMgr.BtnState.BTN_REMOVE:
                        break;
                }
            }
        }
    }
}
