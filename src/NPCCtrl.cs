/*
 * Runs one building visitor through a visit. StartNPC or ReStartNPC reactivates it, has NPCMgr
 * fill its numbered route and sets bStart, after which Update calls NPCCoroutine once per unpaused
 * frame. NPCCoroutine first advances the current walk (npcMOVState) through Move and, when a walk
 * ends, writes a completion state; a switch on npcState then picks the next destination, queues
 * the visitor at a shop through ShopCtrl, waits out the cube's cost time, pays gold and
 * experience, shows coin icons and walks back out. DestCount walks the route in key order, and
 * FloorObj gives each step's floor. When the route runs out on floor 1, the visitor walks left to
 * x = -10 and deactivates itself; on another floor it calls NPCMgr.GotoTheEnd with that floor's
 * elevator and restarts from step 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCCtrl : MonoBehaviour {

    public bool useSlerp;

    /// <summary>
    /// Current step of the visit; NPCCoroutine reads it after the movement pass and usually
    /// rewrites it once per frame.
    /// </summary>
    public NPCState npcState = NPCState.NPC_PATHFINDING;
    /// <summary>
    /// Walk applied at the top of NPCCoroutine: MOV_STOP makes no move, and every other value moves
    /// until its end test fails and then sets a completion state.
    /// </summary>
    public NPCMoving_State npcMOVState = NPCMoving_State.MOV_RIGHT;

    /// <summary>
    /// Several states come in pairs: the movement pass sets the *_COMPLETE member when a walk ends,
    /// and the switch turns it into the next action.
    /// </summary>
    public enum NPCState
    {
        NPC_WAITING,
        NPC_PATHFINDING,
        NPC_PATHFINDING_COMPLETE,
        NPC_MOVING,
        NPC_MOVING_COMPLETE,
        NPC_ENTERING,
        NPC_ENTERING_COMPLETE,
        NPC_OUTING,
        NPC_OUTING_COMPLETE,
        NPC_CHARGING,
        NPC_CHARGING_COMPLETE,
        NPC_FAILING,

        NPC_ENTERING_ELEVATOR_UP,
        NPC_ENTERING_ELEVATOR_DOWN,
        NPC_ENTERING_ELEVATOR_COMPLETE,
        NPC_EXIT_START,
        NPC_EXIT_MOVING,
        NPC_EXIT,

    };

    /// <summary>
    /// Pattern numbers passed to Move: RIGHT 0, IN 1, OUT 2, UP 3, DOWN 4, LEFT 5.
    /// </summary>
    public enum NPCMoving_State
    {
        MOV_STOP,
        MOV_RIGHT,
        MOV_LEFT,
        MOV_IN,
        MOV_OUT,
        MOV_UP,
        MOV_DOWN
    };

    public float maxSpeed = 2.5f; // 최대 속도
    public float accelerationTime = 0.3f; // 가속 시간
    public float decelerationTime = 0.1f; // 감속 시간
    /// <summary>
    /// World units per scaled second; StartNPC and ReStartNPC draw it from 1.7 to 2.5, so each
    /// visitor walks at its own pace.
    /// </summary>
    public float moveSpeed;
    private float curVelocity = 0.0F;
    private Vector3 curRotVelocity = Vector3.zero;

    /// <summary>
    /// Multiplied by moveSpeed into movementMultiplier, the per-second Slerp factor in Move.
    /// </summary>
    public float movementSmooth = 0.54f;
    private float movementMultiplier = 1f;
    /// <summary>
    /// Look-ahead length in Move: the current and the new movement points are both placed this far
    /// from the visitor.
    /// </summary>
    public float movementSmoothDistance = 5f;
    private Vector3 curMovementPoint = Vector3.zero;
    private Vector3 newTargetPoint = Vector3.zero;

    public bool bArrive = false;

    public int nSex;
    public int nAge;
    public int nHair;
    public int nFace;
    public int nBody;
    public int nPelvis;
    /// <summary>
    /// Key of this visitor in NPCMgr.NPCList and in the shops' AddNPC, RemoveNPC and GetBehav
    /// calls.
    /// </summary>
    public int nNpcIndex;
    /// <summary>
    /// Drawn from 1 to 3 by StartNPC; at 0 the third coin icon after a payment is skipped.
    /// </summary>
    public int CleanDownPoint;

    public GameObject NPCMan;
    public GameObject NPCWoman;
    public GameObject Cloud;

    /// <summary>
    /// Cube of the current route step, set in NPC_PATHFINDING_COMPLETE; several states deactivate
    /// the visitor when it is null.
    /// </summary>
    public GameObject NowDest;
    public Vector3 targetPoint = Vector3.zero;
    /// <summary>
    /// Spot returned by ShopCtrl.AddNPC; Vector3.zero means the shop gave no spot and the visitor
    /// leaves.
    /// </summary>
    public Vector3 EnteringPos;
    /// <summary>
    /// Unit direction of the last Move step; pattern 1 rebuilds it from the target, the other
    /// patterns set a fixed axis.
    /// </summary>
    public Vector3 moveDir = Vector3.zero;

    /// <summary>
    /// Set only by NPC_EXIT_MOVING; it makes the end of a MOV_LEFT walk mean NPC_EXIT instead of
    /// NPC_MOVING_COMPLETE.
    /// </summary>
    public bool bLeave;
    public bool bStart;
    /// <summary>
    /// Recomputed from height in every Update; Move uses it to choose the walking height.
    /// </summary>
    public int nowFloor;
    /// <summary>
    /// Floor of NowDest, taken from its CubeCtrl; vertical walks in Move aim at this floor's
    /// height.
    /// </summary>
    public int destFloor;
    public float noww;

    public int floorcount_before;

    /// <summary>
    /// Route of the current visit keyed by step number; a missing key reads as null in GetDest.
    /// </summary>
    public Dictionary<int, GameObject> NPCDesire = new Dictionary<int, GameObject>();
    /// <summary>
    /// Floor for each step; a missing key reads as floor 1 in GetDestFloor.
    /// </summary>
    public Dictionary<int, int> FloorObj = new Dictionary<int, int>();
    /// <summary>
    /// Step being worked on; it advances in NPC_OUTING_COMPLETE and on skipped plain cubes, and
    /// resets to 0 when GotoTheEnd is called.
    /// </summary>
    public int DestCount ;

    /// <summary>
    /// Elevator used to leave a queue spot; while set, NPC_OUTING walks toward it instead of
    /// NowDest, and NPC_OUTING_COMPLETE clears it.
    /// </summary>
    public GameObject exitElvObj;
    public bool bExit;
    /// <summary>
    /// Step of the coin-icon sequence in NPC_CHARGING_COMPLETE, from 0 to 3; reset when the
    /// sequence ends and on each start.
    /// </summary>
    int coinCount = 0;

    public GameObject GetIcon;
    /// <summary>
    /// Where coin icons appear: the paying cube's position moved 0.2 to the left.
    /// </summary>
    Vector3 iconPos;
    /// <summary>
    /// Scaled seconds spent in a shop, then the time between coin icons; reset on entering and
    /// after each icon.
    /// </summary>
    private float DeltaTime;
    /// <summary>
    /// Time.deltaTime scaled by GameSpeed, set each Update before NPCCoroutine runs; Move steps by
    /// it.
    /// </summary>
    private float frameTime;


    public virtual void Init(NPCData type)
    {
        npcMOVState = NPCMoving_State.MOV_STOP; 
    }
          

    /// <summary>
    /// Adds one route step to both dictionaries; Dictionary.Add throws on a step number already
    /// present, so a route has to be cleared with ClearNPCDesire before being rebuilt.
    /// </summary>
    public virtual void PushDest(int count, GameObject DestObj, int floor)
    {
        NPCDesire.Add(count, DestObj);
        FloorObj.Add(count, floor);
    }

    /// <summary>
    /// Records only a floor for a step and leaves NPCDesire untouched; a repeated step number also
    /// throws here.
    /// </summary>
    public virtual void PushDestCount(int count, int index)
    {
        FloorObj.Add(count, index);
    }

    /// <summary>
    /// A null result for a missing step leads NPC_PATHFINDING_COMPLETE to NPC_FAILING, which ends
    /// in the step being skipped.
    /// </summary>
    public virtual GameObject GetDest(int count)
    {
        if (NPCDesire.ContainsKey(count))
        {
            return NPCDesire[count];
        }
        return null;
    }

    /// <summary>
    /// Removing a step shrinks NPCDesire.Count, which NPC_PATHFINDING compares with DestCount to
    /// decide whether the route is done.
    /// </summary>
    public virtual void RemoveDest(int count)
    {
        NPCDesire.Remove(count);
    }

    /// <summary>
    /// Missing steps read as floor 1, so a queue spot with no next step sends the visitor toward
    /// the floor 1 elevator.
    /// </summary>
    public virtual int GetDestFloor(int count)
    {
        if (FloorObj.ContainsKey(count))
        {
            return FloorObj[count];
        }
        return 1;
    }

    public virtual void ClearNPCDesire()
    {
        NPCDesire.Clear();
        FloorObj.Clear();
    }

    private float SpriteDelta;
    int spritecount;
    public Sprite[] npcSprite;
    public GameObject Appear;
    GameObject thoughtCloud;
    /// <summary>
    /// Waits 0.1 real seconds, then adds one scaled frame time; only if that total reaches 0.05
    /// does it show npcSprite[spritecount] and advance the index. The index wraps from 16 back to
    /// 0, so npcSprite needs at least 16 entries, and with no loop one run shows at most one frame.
    /// </summary>
    IEnumerator NPCAppear()
    {
        yield return new WaitForSeconds(0.1f);
        SpriteDelta += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
        if (SpriteDelta >= 0.05f)
        {
            if (spritecount > 15)
            { spritecount = 0; }
            NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[spritecount];
            spritecount++;
            SpriteDelta = 0;
        }
    }

    /// <summary>
    /// Visibility and frameTime are set before NPCCoroutine runs and nowFloor after it, so the
    /// state machine sees the floor from the previous frame.
    /// </summary>
    void Update()
    {
        if (Manager<TimeMgr>.GetInstance().GetPause())
        {
            return;
        }

        // x = -9 lies just inside the exit point at x = -10, so a leaving visitor is made fully
        // transparent; the checks on an alpha of exactly 1 or 0 keep the color from being
        // rewritten every frame.
        if (transform.position.x <= -9f)
        {
            if (transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color.a == 1)
            {
                Color color = transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color;
                color.a = 0;
                transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color = color;
            }
        }
        else if (transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color.a == 0)
        {
            Color color = transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color;
            color.a = 1f;
            transform.GetComponent<NPCAnim>().NPCMan.gameObject.GetComponent<SpriteRenderer>().color = color;
        }

        frameTime = Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;

        // bStart is cleared whenever the visitor deactivates, which stops the state machine until
        // the next start.
        if (bStart)
        {
            NPCCoroutine();
        }
        // Floor from height: y = -0.8 gives (2.75 - 0.8) / 2 = 0.975, rounded to 1; y = 1.2 gives
        // 1.975, rounded to 2.
        nowFloor = (int)Mathf.Round((2.75f + transform.position.y) / 2);

        if (exitElvObj != null)
            Debug.DrawLine(transform.position,exitElvObj.transform.position,Color.red);
    }

    public virtual void SetNPCState(NPCState state)
    {
        npcState = state;
    }

    public virtual bool GetArrived()
    {
        return bArrive;
    }

    /// <summary>
    /// Reactivates the visitor for a new visit. SetNPCDest runs while bStart is still false, and
    /// bStart is set last, so the first NPCCoroutine pass starts at NPC_WAITING with DestCount 0
    /// and floor 1.
    /// </summary>
    public virtual void StartNPC(int index)
    {
        bLeave = false;
        gameObject.SetActive(true);
        // The float overload of Random.Range includes both ends, so speeds run from 1.7 to 2.5.
        moveSpeed = Random.Range(1.7f, 2.5f);

        int nAgeIndex = Random.Range(0, 10);
        int nHairIndex = Random.Range(0, 10);
        int nFaceIndex = Random.Range(0, 10);
        int nBodyIndex = Random.Range(0, 10);
        int nPelvisIndex = Random.Range(0, 10);

        nNpcIndex = index;
        ResetNPCAppear();
        // Only the pelvis index and a random 0 or 1 reach NPCAnim here.
        gameObject.GetComponent<NPCAnim>().SetAppear(nPelvisIndex, Random.Range(0, 2));
        Manager<NPCMgr>.GetInstance().SetNPCDest(index);
        nowFloor = 1;
        npcState = NPCState.NPC_WAITING;
        DestCount = 0;
        bExit = false;
        bStart = true;
        gameObject.GetComponent<NPCAnim>().bStart = true;
        // The int overload excludes its upper bound, so this yields 1, 2 or 3.
        CleanDownPoint = Random.Range(1, 4);
        coinCount = 0;
    }

    /// <summary>
    /// Same reset as StartNPC, but the look goes through SetNPCAppear with sex and body fixed at 1,
    /// and nowFloor and NPCAnim.bStart keep their values.
    /// </summary>
    public virtual void ReStartNPC(int index)
    {
        bLeave = false;
        gameObject.SetActive(true);
        moveSpeed = Random.Range(1.7f, 2.5f);

        int nAgeIndex = Random.Range(0, 10);
        int nHairIndex = Random.Range(0, 10);
        int nFaceIndex = Random.Range(0, 10);
        int nPelvisIndex = Random.Range(0, 10);

        nNpcIndex = index;
        SetNPCAppear(nNpcIndex, 1, nAgeIndex, nHairIndex, nFaceIndex, 1, nPelvisIndex);
        // A restarted visitor begins a fresh visit, as StartNPC does: its route is set before it
        // counts as started, since SetNPCDest leaves a started visitor's route alone.
        npcState = NPCState.NPC_WAITING;
        DestCount = 0;
        bExit = false;
        coinCount = 0;
        Manager<NPCMgr>.GetInstance().SetNPCDest(index);
        bStart = true;
    }

    IEnumerator NPCExitCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Any trigger contact forces the leaving branch, whatever the current state; NPC_OUTING then
    /// heads for exitElvObj or NowDest, or completes at once if both are null.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        npcState = NPCState.NPC_OUTING;
    }

    /// <summary>
    /// Runs one frame of the visit in two passes: the movement pass advances the current walk and,
    /// when its end test fails, writes a completion state; the switch then handles npcState,
    /// possibly the state just written. A walk chosen in the switch starts moving on the next
    /// frame.
    /// </summary>
    public void NPCCoroutine()
    {
        if (npcMOVState == NPCMoving_State.MOV_RIGHT)
        {
            if (targetPoint.x > transform.position.x)
            {
                Move(0);
            }
            else
            {
                npcState = NPCState.NPC_MOVING_COMPLETE;
            }
        }
        else if (npcMOVState == NPCMoving_State.MOV_LEFT)
        {
            if (targetPoint.x < transform.position.x)
            {
                Move(5);
            }
            else if (bLeave == false )
            {
                npcState = NPCState.NPC_MOVING_COMPLETE;
            }
            else
            {
                npcState = NPCState.NPC_EXIT;
            }

        }
        else if (npcMOVState == NPCMoving_State.MOV_IN)
        {
            // MOV_IN walks toward +z into the shop until it passes EnteringPos.z.
            if (targetPoint.z >= transform.position.z)
            {
                Move(1);
            }
            else
            {
                npcState = NPCState.NPC_ENTERING_COMPLETE;
            }
        }
        else if (npcMOVState == NPCMoving_State.MOV_OUT)
        {
            // MOV_OUT ignores targetPoint and walks toward -z until it is behind z = -2, the depth
            // of the exit point.
            if ((-2f) <= transform.position.z)
            {
                Move(2);
            }
            else
            {
                npcState = NPCState.NPC_OUTING_COMPLETE;
            }
        }
        else if (npcMOVState == NPCMoving_State.MOV_UP)
        {
            // Vertical walks stop 0.8 below the target height, the same offset Move uses for floor
            // heights.
            if (targetPoint.y - 0.8f > transform.position.y)
            {
                Move(3);
            }
            else
            {
                npcState = NPCState.NPC_ENTERING_ELEVATOR_COMPLETE;
            }
        }
        else if (npcMOVState == NPCMoving_State.MOV_DOWN)
        {
            if (targetPoint.y - 0.8f < transform.position.y)
            {
                Move(4);
            }
            else
            {
                npcState = NPCState.NPC_ENTERING_ELEVATOR_COMPLETE;
            }
        }

        switch (npcState)
        {
            // A one-frame pause that stops any walk before route planning.
            case NPCState.NPC_WAITING: // 대기 중
                npcMOVState = NPCCtrl.NPCMoving_State.MOV_STOP;
                npcState = NPCState.NPC_PATHFINDING;
                break;
            case NPCState.NPC_PATHFINDING: // 목적지 찾는 중
                npcMOVState = NPCCtrl.NPCMoving_State.MOV_STOP;

                // With steps 0, 1 and 2 listed, DestCount 3 means the route is done.
                if (NPCDesire.Count <= DestCount)
                {
                    if (nowFloor != 1)
                    {
                        // Off floor 1 the route ends at that floor's elevator; DestCount restarts
                        // at 0 so the next pass reads the route from its first step.
                        Manager<NPCMgr>.GetInstance().GotoTheEnd(nNpcIndex, nowFloor, Manager<NPCMgr>.GetInstance().GetElevator(nowFloor));
                        npcState = NPCState.NPC_PATHFINDING;
                        DestCount = 0;
                    }
                    else
                    {
                        bExit = true;
                        npcState = NPCState.NPC_EXIT_START;
                    }
                }
                else
                {
                    npcState = NPCState.NPC_PATHFINDING_COMPLETE;
                }
                break;
            case NPCState.NPC_PATHFINDING_COMPLETE: // 목적지 검출 완료
                npcMOVState = NPCCtrl.NPCMoving_State.MOV_STOP;
                
                // NPC_MOVING is the default outcome; the branches below can replace it.
                npcState = NPCState.NPC_MOVING;

                if (NPCDesire.Count <= DestCount)
                {
                    npcState = NPCState.NPC_FAILING;
                }

                else 
                {
                    NowDest = GetDest(DestCount);
                    if (NowDest != null)
                    {
                        // Plain cubes are not destinations, so the visitor skips to the next one.
                        if (NowDest.name == "Cube(Clone)")
                        {
                            DestCount++;
                            npcState = NPCState.NPC_PATHFINDING;
                            break;
                        }

                        destFloor = NowDest.transform.gameObject.GetComponent<CubeCtrl>().floor;

                        SetDestPoint(NowDest.transform.position);

                        // Only the sign of x decides: a target to the left walks left, anything
                        // else, including a target straight above or below, walks right.
                        Vector3 tmpdir = targetPoint - transform.position;
                        tmpdir.Normalize();
                        if (tmpdir.x < 0)
                        {
                            npcMOVState = NPCMoving_State.MOV_LEFT;
                        }
                        else
                        {
                            npcMOVState = NPCMoving_State.MOV_RIGHT;
                        }


                        // Set if any cube between the nearest cube and the destination on this
                        // floor is empty; the walk is then dropped and GotoTheEnd gets the nearest
                        // cube.
                        bool bEmpty = false;
                        
                        if (npcMOVState == NPCMoving_State.MOV_LEFT)
                        {
                            GameObject Entrance = Manager<CubeManager>.GetInstance().GetNearCubeData(transform.position, nowFloor);

                            // With no nearest cube, or a plain one, the check is skipped and the
                            // MOV_LEFT walk set above goes ahead.
                            if (Entrance == null)
                                break;
                            if (Entrance.name == "Cube(Clone)")
                                break;

                            // Neighbouring cubes differ by 22 in OnlyIndex here. Entrance 110 and
                            // destination 44 give 66 / 22 = 3, and the loop checks 66, 88 and 110;
                            // a negative count runs no check.
                            int cubesBetween = (Entrance.GetComponent<CubeCtrl>().OnlyIndex - NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex) / 22;

                            for (int i = 0; i < cubesBetween; i++)
                            {
                                if (Manager<CubeManager>.GetInstance().CubeList[NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex + (i + 1) * 22].GetComponent<CubeData>().bEmpty)
                                {
                                    bEmpty = true;
                                }
                            }

                            if (bEmpty)
                            {
                                Manager<NPCMgr>.GetInstance().GotoTheEnd(nNpcIndex, nowFloor, Entrance);
                                npcState = NPCCtrl.NPCState.NPC_PATHFINDING;
                                DestCount = 0;
                            }
                        }
                        else if (npcMOVState == NPCMoving_State.MOV_RIGHT)
                        {
                            GameObject Entrance = Manager<CubeManager>.GetInstance().GetNearCubeData(transform.position, nowFloor);

                            if (Entrance == null)
                                break;
                            // Unlike the left walk, a plain nearest cube only logs a message and
                            // the check still runs.
                            if (Entrance.name == "Cube(Clone)")
                            {
                                Debug.Log("CubeInput3");
                            }

                            // Mirror of the left case: destination 110 and entrance 44 give 3,
                            // checking 88, 66 and 44.
                            int cubesBetween = (NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex - Entrance.GetComponent<CubeCtrl>().OnlyIndex) / 22;

                            for (int i = 0; i < cubesBetween; i++)
                            {
                                if (Manager<CubeManager>.GetInstance().CubeList[NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex - (i + 1) * 22].GetComponent<CubeData>().bEmpty)
                                {
                                    bEmpty = true;
                                }
                            }
                            if (bEmpty)
                            {
                                Manager<NPCMgr>.GetInstance().GotoTheEnd(nNpcIndex, nowFloor, Entrance);
                                npcState = NPCCtrl.NPCState.NPC_PATHFINDING;
                                DestCount = 0;
                            }
                        }


                    }
                    else
                    {
                        // A missing step goes NPC_FAILING, NPC_OUTING, NPC_OUTING_COMPLETE, which
                        // advances DestCount past it.
                        npcState = NPCState.NPC_FAILING;
                    }
                }
                break;
            case NPCState.NPC_MOVING: // 건물 이동중
                 // If NowDest becomes null during the walk, the visitor deactivates at once
                 // without finishing the route.
                 if (NowDest == null)
                 {
                     npcMOVState = NPCMoving_State.MOV_STOP;
                     gameObject.SetActive(false);
                     bStart = false;
                     gameObject.GetComponent<NPCAnim>().bStart = false;
                 }
                break;
            case NPCState.NPC_MOVING_COMPLETE:
                npcMOVState = NPCMoving_State.MOV_STOP;

                // With no destination, or one without ShopCtrl, the state stays
                // NPC_MOVING_COMPLETE; with no walk set, it is handled again next frame.
                if (NowDest == null)
                    break;

                if (NowDest.transform.gameObject.GetComponent<ShopCtrl>() != null)
                {
                    if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().index == 2) // 줄서는 곳
                    {
                        // If NPCMgr no longer lists this visitor, no state is set and the same
                        // check repeats next frame.
                        if (Manager<NPCMgr>.GetInstance().NPCList.ContainsKey(nNpcIndex))
                        {
                            EnteringPos = NowDest.transform.gameObject.GetComponent<ShopCtrl>().AddNPC(nNpcIndex, Manager<NPCMgr>.GetInstance().NPCList[nNpcIndex]);
                            if (EnteringPos == Vector3.zero)
                            {
                                npcState = NPCState.NPC_OUTING;
                                break;
                            }

                            npcState = NPCState.NPC_ENTERING;
                        }
                    }
                    else
                    {
                        if (Manager<NPCMgr>.GetInstance().NPCList.ContainsKey(nNpcIndex))
                        {
                            // For other shops the visitor is added first and only then turned away
                            // if bStop or bOut is set or no spot came back; NPC_OUTING then
                            // removes it again through RemoveNPC.
                            EnteringPos = NowDest.transform.gameObject.GetComponent<ShopCtrl>().AddNPC(nNpcIndex, Manager<NPCMgr>.GetInstance().NPCList[nNpcIndex]);
                            if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bStop)
                            {
                                npcState = NPCState.NPC_OUTING;
                                break;
                            }
                            if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bOut)
                            {
                                npcState = NPCState.NPC_OUTING;
                                break;
                            }
                            if (EnteringPos == Vector3.zero)
                            {
                                npcState = NPCState.NPC_OUTING;
                                break;
                            }
                            npcState = NPCState.NPC_ENTERING;
                        }
                            
                    }
                }
                break;
            case NPCState.NPC_ENTERING:
                // A thought cloud from the previous stop is closed before entering.
                if (thoughtCloud != null)
                {
                    thoughtCloud.GetComponent<CloudMsgBig>().SetClose();
                }

                SetDestPoint(EnteringPos);
                SetNPCSortZ(true, nNpcIndex);
                npcMOVState = NPCMoving_State.MOV_IN;
                break;
            case NPCState.NPC_ENTERING_COMPLETE:

                // Starts the charging clock from 0.
                DeltaTime = 0;

                npcMOVState = NPCMoving_State.MOV_STOP;
                if (NowDest == null)
                {
                    npcMOVState = NPCMoving_State.MOV_STOP;
                    gameObject.SetActive(false);
                    bStart = false;
                    gameObject.GetComponent<NPCAnim>().bStart = false;
                    break;
                }

                // The shop picks the animation NPCAnim plays while the visitor is inside.
                int nAnimType = NowDest.transform.gameObject.GetComponent<ShopCtrl>().GetBehav(nNpcIndex);
                gameObject.GetComponent<NPCAnim>().nAniType = nAnimType;

                if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().index == 2) // 줄서는 곳
                {
                    

                    // A queue spot does not pay: the visitor takes the elevator on the next step's
                    // floor, or the one on floor 1 if that floor has none.
                    exitElvObj = Manager<WorldMgr>.GetInstance().GetElv_Floor(GetDestFloor(DestCount + 1));
                    if (exitElvObj != null)
                    {
                        SetDestPoint(exitElvObj.transform.position);
                        npcState = NPCState.NPC_ENTERING_ELEVATOR_UP;
                    }
                    else
                    {
                        exitElvObj = Manager<WorldMgr>.GetInstance().GetElv_Floor(1);
                        SetDestPoint(exitElvObj.transform.position);
                        npcState = NPCState.NPC_ENTERING_ELEVATOR_UP;
                    }
                }
                else
                {
                    npcState = NPCState.NPC_CHARGING;
                }
                break;
            case NPCState.NPC_ENTERING_ELEVATOR_UP:
                // The visitor is placed at once 0.8 below and 3 further in z than the elevator's
                // position instead of walking vertically, then leaves toward that elevator after
                // its doors are opened.
                Vector3 tmptarget1 = targetPoint;
                tmptarget1.y = tmptarget1.y - 0.8f;
                tmptarget1.z = tmptarget1.z + 3f;
                transform.position = tmptarget1;

                npcState = NPCState.NPC_OUTING;
                exitElvObj.gameObject.transform.GetComponent<ElevatorCtrl>().SetElvState(ElevatorCtrl.ElvState.ELEV_OPEN);
                break;

            case NPCState.NPC_ENTERING_ELEVATOR_DOWN:
                // Same as the up case; the position is set directly.
                Vector3 tmptarget2 = targetPoint;
                tmptarget2.y = tmptarget2.y - 0.8f;
                tmptarget2.z = tmptarget2.z + 3f;
                transform.position = tmptarget2;

                npcState = NPCState.NPC_OUTING;
                exitElvObj.gameObject.transform.GetComponent<ElevatorCtrl>().SetElvState(ElevatorCtrl.ElvState.ELEV_OPEN);
                break;

            case NPCState.NPC_ENTERING_ELEVATOR_COMPLETE:
                // Reached when a MOV_UP or MOV_DOWN walk ends; the visitor returns to normal
                // sorting and plans its next step.
                npcMOVState = NPCMoving_State.MOV_STOP;
                SetNPCSortZ(false, nNpcIndex);
                npcState = NPCState.NPC_PATHFINDING;
                break;

            case NPCState.NPC_OUTING: // 나가는 중
                // While an elevator is set, both the elevator's and the destination's queues drop
                // this visitor; the elevator has to carry a ShopCtrl for this.
                if (exitElvObj != null)
                {
                    // -1 clears the shop animation chosen by GetBehav.
                    gameObject.GetComponent<NPCAnim>().nAniType = -1;

                    SetDestPoint(exitElvObj.transform.position);
                    npcMOVState = NPCMoving_State.MOV_OUT;

                    exitElvObj.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
                    
                    if (NowDest != null)
                    {
                        NowDest.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
                    }
                    
                }
                else if (NowDest != null)
                {
                    gameObject.GetComponent<NPCAnim>().nAniType = -1;
                    SetDestPoint(NowDest.transform.position);
                    npcMOVState = NPCMoving_State.MOV_OUT;

                    NowDest.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
                }
                else
                {
                    gameObject.GetComponent<NPCAnim>().nAniType = -1;
                    npcState = NPCState.NPC_OUTING_COMPLETE;
                }
                break;
            case NPCState.NPC_OUTING_COMPLETE:
                // Every way out of a stop advances the route by one step, whether the stop paid,
                // was full or was missing.
                DestCount++;
                exitElvObj = null;
                npcMOVState = NPCMoving_State.MOV_STOP;
                SetNPCSortZ(false, nNpcIndex);

                if (NowDest != null)
                {
                    if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().index != 2)
                    {
                        // Range(1, 100) on ints yields 1 to 99, so 20 of 99 values, about 20
                        // percent, spawn a cloud after a non-queue stop; parenting it makes it
                        // follow the visitor.
                        if (UnityEngine.Random.Range(1, 100) <= 20)
                        {
                            thoughtCloud = GameObject.Instantiate(Cloud, Cloud.transform.position, Quaternion.identity);
                            thoughtCloud.GetComponent<CloudMsgBig>().SetIcon(UnityEngine.Random.Range(0, 3));
                            thoughtCloud.transform.SetParent(transform);
                        }
                    }
                }

                npcState = NPCState.NPC_PATHFINDING;
                break;
            case NPCState.NPC_CHARGING:
                // Accumulated in scaled seconds; the visitor pays once it reaches the cube's
                // CostTime.
                DeltaTime+= Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
                if (NowDest == null)
                {
                    npcMOVState = NPCMoving_State.MOV_STOP;
                    gameObject.SetActive(false);
                    bStart = false;
                    gameObject.GetComponent<NPCAnim>().bStart = false;
                    break;
                }
                // bOut ends the stay early with no payment.
                if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bOut)
                {
                    npcState = NPCState.NPC_OUTING;
                    break;
                }
                else if (DeltaTime >= NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostTime)
                {
                    // Reward comes from the facility's upgrade table indexed by the cube's 1-based
                    // Level, so Level 1 reads Level[0]; the same costnum is given as gold, counted
                    // for the GET_CHIP quest and given as experience.
                    FacilityUpgrade data = Manager<WorldMgr>.GetInstance().FatLevel.transform.GetComponent<FacilityLevelData>().GetLevelUpdata(NowDest.transform.gameObject.GetComponent<CubeCtrl>().index);
                    Manager<UserInfo>.GetInstance().GetGold(data.Level[NowDest.transform.gameObject.GetComponent<CubeCtrl>().Level - 1].costnum);
                    Manager<QuestMgr>.GetInstance().QuestGoldGetCheck((int)QUESTTYPE.GET_CHIP, NowDest.transform.gameObject.GetComponent<CubeCtrl>().index, data.Level[NowDest.transform.gameObject.GetComponent<CubeCtrl>().Level - 1].costnum);
                    Manager<UserInfo>.GetInstance().GetExp(data.Level[NowDest.transform.gameObject.GetComponent<CubeCtrl>().Level - 1].costnum);
                    // Cleanliness drops by an amount set by the player's rank and is clamped at 0. Rank 30,
                    // the last, has no row of its own and takes rank 29's, as UserInfo does.
                    NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean -= Manager<RankMgr>.GetInstance().GetRankTypeData(Mathf.Min(Manager<UserInfo>.GetInstance().Rank, 29)).Minusclean;
                    if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean < 0)
                        NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean = 0;

                    // The new cleanliness is saved through ES2 only for cubes still listed in
                    // CubeManager, under a key built from OnlyIndex.
                    if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex))
                    {
                        ES2.Save(NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean, Application.persistentDataPath + "/Save/Texture" + 1 + ".txt?tag=" + NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex + "nowclean");

                    }

                    Manager<UserInfo>.GetInstance().SetTotal();
                    npcState = NPCState.NPC_CHARGING_COMPLETE;
                    DeltaTime = 0f;
                    // Captured here because NPC_CHARGING_COMPLETE places every coin icon at this
                    // point.
                    iconPos = NowDest.transform.position;
                    iconPos.x = iconPos.x - 0.2f;
                }

                npcMOVState = NPCMoving_State.MOV_STOP;
                break;
            case NPCState.NPC_CHARGING_COMPLETE:
                DeltaTime+= Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;


                // Up to three icons, one per coinCount step: step 0 at once, steps 1 and 2 each
                // once DeltaTime passes 0.2, and step 3 leaves; at 0.05 scaled seconds per frame
                // each wait takes about five frames.
                if (coinCount == 0)
                {
                    // A cube with CostNum 0 shows no icon in steps 0 and 1, but each step still
                    // uses a frame.
                    if(NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum == 0)
                    { DeltaTime = 0;
                        coinCount++;
                        break;
                    }
                    GameObject icon = GameObject.Instantiate(GetIcon, iconPos, Quaternion.identity);
                    // The step number is passed on to the icon's animation.
                    icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
                    DeltaTime = 0;
                    coinCount++;
                    // Each icon removes itself 1.5 seconds after it appears.
                    Destroy(icon, 1.5f);
                }
                else if (coinCount == 1)
                {
                    if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum == 0)
                    {
                        DeltaTime = 0;
                        coinCount++;
                        break;
                    }
                    if (DeltaTime > 0.2f)
                    {
                        GameObject icon = GameObject.Instantiate(GetIcon, iconPos, Quaternion.identity);
                        icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
                        DeltaTime = 0;
                        coinCount++;
                        Destroy(icon, 1.5f);
                    }
                }
                else if (coinCount == 2)
                {
                    // CleanDownPoint 0 skips only the third icon.
                    if (CleanDownPoint==0)
                    {
                        DeltaTime = 0;
                        coinCount++;
                        break;
                    }
                    if (DeltaTime > 0.2f)
                    {
                        GameObject icon = GameObject.Instantiate(GetIcon, iconPos, Quaternion.identity);
                        icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
                        DeltaTime = 0;
                        coinCount++;
                        Destroy(icon, 1.5f);
                    }
                }
                else if (coinCount == 3)
                {
                    // coinCount returns to 0 so the next paying stop starts its sequence from the
                    // first icon.
                    npcState = NPCState.NPC_OUTING;
                    coinCount = 0;
                }

                break;
            case NPCState.NPC_FAILING:
                // The leaving branch runs next frame and advances DestCount past the failed step.
                npcState = NPCState.NPC_OUTING;
                break;
            case NPCState.NPC_EXIT_START:

                Vector3 tmpExit = Vector3.zero;
                // Exit point left of the building, at floor 1 walking height -0.8 and depth -2.
                tmpExit.Set(-10, -0.8f, -2);
                SetDestPoint(tmpExit);
                npcState = NPCState.NPC_EXIT_MOVING;

                break;

            case NPCState.NPC_EXIT_MOVING:
                Vector3 exitDir = targetPoint - transform.position;
                exitDir.Normalize();
                // bLeave makes this MOV_LEFT walk end in NPC_EXIT; the state stays here,
                // reasserting MOV_LEFT, until the movement pass changes it.
                bLeave = true;
                npcMOVState = NPCMoving_State.MOV_LEFT;
                break;

            case NPCState.NPC_EXIT:
                // The visitor stays inactive until StartNPC or ReStartNPC reactivates it.
                npcMOVState = NPCMoving_State.MOV_STOP;
                gameObject.SetActive(false);
                bStart = false;
                gameObject.GetComponent<NPCAnim>().bStart = false;
                break;

        }
    }

    /// <summary>
    /// Empty here; StartNPC calls it before NPCAnim.SetAppear, so a derived class can clear the
    /// previous look first.
    /// </summary>
    public virtual void ResetNPCAppear()
    {
        
    }

    public virtual void SetNPCAppear(int index, int sex, int age, int hair, int face, int body, int pelvis)
    {
        nSex = sex;
        nAge = age;
        nHair = hair;
        nFace = face;
        nBody = body;
        nPelvis = pelvis;
    }

    /// <summary>
    /// The base version only picks -1000 when entering and 1000 otherwise into a local, changing no
    /// field; as a virtual method a derived class can apply sorting.
    /// </summary>
    public virtual void SetNPCSortZ(bool bIn, int index)
    {
        int tmp = 0;

        if (bIn)
        {
            tmp = -1000;
        }
        else
        {
            tmp = 1000;
        }
    }

    public virtual void SetDestPoint(Vector3 DestPoint)
    {
        targetPoint = DestPoint;
    }

    /// <summary>
    /// Moves the visitor by moveSpeed * frameTime along moveDir; moveSpeed 2 and frameTime 0.02
    /// move 0.04 units. The translation uses moveDir only: pattern 1 derives it from the look-ahead
    /// point, the others set a fixed axis.
    /// </summary>
    void Move(int pattern)
    {
        // Repeats Update's pause check, so a paused game moves no visitor.
        if (Manager<TimeMgr>.GetInstance().GetPause())
        {
            return;
        }

        newTargetPoint = targetPoint;
        newTargetPoint -= transform.position;
        // A target 3 right and 4 ahead gives the unit direction (0.6, 0, 0.8) and, at distance 5,
        // a look-ahead offset of (3, 0, 4).
        newTargetPoint = transform.position + newTargetPoint.normalized * movementSmoothDistance;

        movementMultiplier = moveSpeed * movementSmooth;

        // 타겟 지점과 현재 위치의 거리 차에 관계없이 일정한 시간으로 타겟에 자연스럽게 다가간다. 
        // 거리가 가까울수록 천천히 갈 거 같지만 가까우면 가까울수록 더 빠른 속도로 다가간다.
        curMovementPoint = transform.position + moveDir * movementSmoothDistance;
        curMovementPoint = Vector3.Slerp(curMovementPoint, newTargetPoint, frameTime * movementMultiplier);
        // Walking height per floor: floor 1 is y = -0.8, floor 2 is 0.2.
        curMovementPoint.y = -0.8f + (nowFloor - 1);

        if (pattern == 0)
        {
            curMovementPoint.z = -2;
            moveDir.Set(1, 0, 0);
            // Rotation 0 faces right; pattern 5 turns 180 degrees to face left.
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (pattern == 1)
        {
            curMovementPoint = newTargetPoint;
            moveDir = curMovementPoint - transform.position;
            // With the offset (3, 0, 4), moveDir becomes (3, 0, 1) before normalizing: the
            // sideways part follows the target while forward z stays 1.
            moveDir.Set(moveDir.x, 0, 1);
        }
        else if (pattern == 2)
        {
            curMovementPoint = newTargetPoint;
            moveDir.Set(0, 0, -1);
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (pattern == 3)
        {
            curMovementPoint.y = -0.8f + destFloor;
            moveDir.Set(0, 1, 0);
        }
        else if (pattern == 4)
        {
            curMovementPoint.y = -0.8f + destFloor;
            moveDir.Set(0, -1, 0);
        }
        else if (pattern == 5)
        {
            curMovementPoint.z = -2;
            moveDir.Set(-1, 0, 0);
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        // Normalizing keeps the step length at moveSpeed * frameTime whatever the pattern.
        moveDir.Normalize();
        transform.Translate(moveDir * moveSpeed * frameTime, Space.World);
    }
}
