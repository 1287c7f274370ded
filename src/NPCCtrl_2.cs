/*
 * Runs one visitor through a building, one frame at a time. Update scales the frame time by game
 * speed, runs NPCCoroutine once bStart is set, and then works out nowFloor from the height.
 * NPCCoroutine first moves the visitor along the axis that npcMOVState picks. When targetPoint is
 * passed, it changes npcState. Then a switch on npcState picks the next destination from
 * NPCDesire, enters a shop or an elevator, pays gold and experience, and spawns coin icons. At the
 * end the visitor walks off to the left and deactivates. DestCount is the cursor into the
 * destinations, which are keyed by visit order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCCtrl_2 : MonoBehaviour
{
	/// <summary>
	/// Phase of the visit. NPCCoroutine reads it and rewrites it each frame, and Move and
	/// OnTriggerEnter can overwrite it.
	/// </summary>
	public NPCState npcState = NPCState.NPC_PATHFINDING;
	/// <summary>
	/// Axis and direction of the walk. The movement section of NPCCoroutine keeps moving this way
	/// until the target is passed.
	/// </summary>
	public NPCMoving_State npcMOVState = NPCMoving_State.MOV_RIGHT;
    public bool useSlerp;
	public float moveSpeed;
	public float maxSpeed = 2.5f;
	public float accelerationTime = 0.3f;
	public float decelerationTime = 0.1f;
	private float curVelocity;
	private Vector3 curRotVelocity;
	/// <summary>
	/// Used only inside Move. They scale the smoothing step and set how far ahead the smoothing
	/// points are placed.
	/// </summary>
	public float movementSmooth = 0.54f;
	public float movementSmoothDistance = 5.0f;
	public bool bArrive;
	public int nSex;
	public int nAge;
	public int nHair;
	public int nFace;
	public int nBody;
	public int nPelvis;
	public int nNpcIndex;
	private float movementMultiplier = 1.0f;
	private Vector3 curMovementPoint = Vector3.zero;
	private Vector3 newTargetPoint = Vector3.zero;
	public Vector3 targetPoint = Vector3.zero;
	public Vector3 moveDir = Vector3.zero;
	/// <summary>
	/// Set to 1 to 3 by StartNPC. When it is 0, the third coin icon in NPC_CHARGING_COMPLETE is
	/// skipped.
	/// </summary>
	public int CleanDownPoint = 0;
	/// <summary>
	/// Destination objects keyed by visit order, so key 0 is visited first. DestCount indexes into
	/// this.
	/// </summary>
	public Dictionary<int, GameObject> NPCDesire = new Dictionary<int, GameObject>();
	/// <summary>
	/// Floor number for each visit-order key. Read through GetDestFloor to choose an elevator's
	/// direction.
	/// </summary>
	public Dictionary<int, int> FloorObj = new Dictionary<int, int>();            
    public GameObject NPCMan;
    public GameObject NPCWoman;
	public GameObject Cloud;

	public GameObject NowDest;
	
	/// <summary>
	/// Spot inside the shop returned by ShopCtrl.AddNPC. A value of Vector3.zero is treated as no
	/// room and sends the visitor out.
	/// </summary>
	public Vector3 EnteringPos;
    

	/// <summary>
	/// When true, reaching the left target ends in NPC_EXIT instead of NPC_MOVING_COMPLETE.
	/// </summary>
	public bool bLeave = false;

	public bool bStart = false;

    /// <summary>
    /// Recomputed from the height every Update, after NPCCoroutine has run, so the state machine
    /// always sees last frame's floor.
    /// </summary>
    public int nowFloor;
    public int destFloor;

	public float noww;

	public int floorcount_before;

	public int DestCount = 0;

	/// <summary>
	/// Elevator on the floor the visitor is riding to. While it is set, NPC_OUTING walks out toward
	/// it instead of toward NowDest.
	/// </summary>
	public GameObject exitElvObj;

	public bool bExit = false;


	/// <summary>
	/// Counts coin icons from 0 to 3 in NPC_CHARGING_COMPLETE. At 3 the visitor leaves.
	/// </summary>
	private int coinCount = 0;

	public GameObject GetIcon;
	private Vector3 iconPos;

    /// <summary>
    /// Game-time timer shared by charging (time spent in the shop) and by the 0.2 s gaps between
    /// coin icons.
    /// </summary>
    private float DeltaTime;
	/// <summary>
	/// The frame's Time.deltaTime scaled by GameSpeed. Move uses it as its time step.
	/// </summary>
	private float frameTime;

	private int spritecount=0;
	private float SpriteDelta=0.0f;

	public Sprite[] npcSprite;

	public GameObject Appear;

	GameObject thoughtCloud;

    public enum NPCMoving_State
    {
        MOV_STOP,
        MOV_RIGHT,
        MOV_LEFT,
        MOV_IN,
        MOV_OUT,
        MOV_UP,
        MOV_DOWN,
    }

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
    }

	/// <summary>
	/// Only stops movement. The NPCData argument is not read here.
	/// </summary>
	public virtual void Init(NPCData type)
	{
		npcMOVState = NPCMoving_State.MOV_STOP;
	}

	/// <summary>
	/// Both dictionaries use Add, so pushing a count that is already present throws
	/// ArgumentException.
	/// </summary>
	public virtual void PushDest(int count,GameObject DestObj,int floor)
	{
		NPCDesire.Add (count, DestObj);
		FloorObj.Add (count, floor);
	}

	/// <summary>
	/// Records a floor without a destination object. It throws if PushDest already added the same
	/// count.
	/// </summary>
	public virtual void PushDestCount(int count,int index)
	{
		FloorObj.Add (count, index);
	}

	/// <summary>
	/// Returns null for a count with no entry. NPC_PATHFINDING_COMPLETE turns that into
	/// NPC_FAILING.
	/// </summary>
	public virtual GameObject GetDest(int count)
	{
		if(NPCDesire.ContainsKey(count))
		{
			return NPCDesire[count];
		}

		return null;
	}

	public virtual void RemoveDest(int count)
	{
		NPCDesire.Remove (count);
	}

	/// <summary>
	/// A missing key yields 0. So when there is no next visit, NPC_ENTERING_COMPLETE compares
	/// against floor 0 and takes the downward branch whenever nowFloor is above 0.
	/// </summary>
	public virtual int GetDestFloor(int count)
	{
		if(FloorObj.ContainsKey(count))
		{
			return FloorObj[count];
		}
		
		return 0;
	}

	
	public virtual void ClearNPCDesire()
	{
		NPCDesire.Clear ();
		FloorObj.Clear ();
	}

	/// <summary>
	/// After a 0.1 s wait, adds one frame of scaled time. Once at least 0.05 has built up, it shows
	/// the next of 16 sprites, and the index wraps to 0 after 15.
	/// </summary>
	IEnumerator NPCAppear()
	{
		yield return new  WaitForSeconds(0.1f);
		SpriteDelta+=Time.deltaTime*Manager<TimeMgr>.GetInstance().GameSpeed;
		if(SpriteDelta>=0.05f)
		{
			if(spritecount>15)
			{
				spritecount = 0;
			}
			NPCMan.GetComponent<SpriteRenderer>().sprite = npcSprite[spritecount];
			spritecount++;
			SpriteDelta = 0.0f;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Returning before frameTime is updated freezes both movement and state changes while the
		// game is paused.
		if(Manager<TimeMgr>.GetInstance().GetPause() == true)
		{
			return;
		}

		// For example, a deltaTime of 0.02 at GameSpeed 2 gives 0.04.
		frameTime = Time.deltaTime*Manager<TimeMgr>.GetInstance().GameSpeed;
		if (bStart)
		{
			NPCCoroutine ();
		}

		// Floors are 2 units apart. For example, y = -0.8 gives (2.75 - 0.8) / 2 = 0.975, which
		// rounds to 1, and y = 1.25 gives 2.
		nowFloor = (int)Mathf.Round((2.75f + transform.position.y)/2.0f);

        if (NowDest != null)
        {
            Debug.DrawLine(gameObject.transform.position, NowDest.transform.position, Color.red);
        }

        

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
	/// Float Random.Range includes both ends, so moveSpeed falls in 1.0–2.5. The integer calls
	/// return 0–9, and the second SetAppear argument is 0 or 1.
	/// </summary>
	public virtual void StartNPC(int index)
	{
		bLeave = false;
		gameObject.SetActive (true);
		moveSpeed = Random.Range (1.0f, 2.5f);
		
		int nSexIndex = Random.Range(0,10);
		int nAgeIndex = Random.Range(0,10);
		int nHairIndex = Random.Range(0,10);
		int nFaceIndex = Random.Range(0,10);
		int nBodyIndex = Random.Range(0,10);

		nNpcIndex = index;
		ResetNPCAppear ();
		gameObject.GetComponent<NPCAnim> ().SetAppear (nBodyIndex, Random.Range (0, 2));


		// The route is requested before bStart is set, so the first NPCCoroutine run already finds
		// the destinations. nowFloor = 1 holds only until the next Update recomputes it.
		Manager<NPCMgr>.GetInstance ().SetNPCDest (index);
		nowFloor = 1;

		npcState = NPCState.NPC_WAITING;

		DestCount = 0;
		bExit = false;

		bStart = true;
		gameObject.GetComponent<NPCAnim> ().bStart = true;
		// The integer Random.Range excludes its upper bound, so this gives 1, 2 or 3 and never 0.
		CleanDownPoint = Random.Range (1, 4);

		coinCount = 0;
	}

	public virtual void ReStartNPC(int index)
	{
		bLeave = false;
		gameObject.SetActive (true);
		moveSpeed = Random.Range (1.0f, 2.5f);

		int nSexIndex = Random.Range(0,10);
		int nAgeIndex = Random.Range(0,10);
		int nHairIndex = Random.Range(0,10);
		int nFaceIndex = Random.Range(0,10);


		nNpcIndex = index;
		// Sex, age, hair and face are each 0–9, while body and pelvis are fixed at 1.
		SetNPCAppear (nNpcIndex, nSexIndex, nAgeIndex, nHairIndex, nFaceIndex, 1, 1);
		// A restarted visitor begins a fresh visit, as StartNPC does: its route is set before it
		// counts as started.
		npcState = NPCState.NPC_WAITING;
		DestCount = 0;
		bExit = false;
		coinCount = 0;
		Manager<NPCMgr>.GetInstance ().SetNPCDest (index);
		bStart = true;
	}

	IEnumerator NPCExitCoroutine()
	{
		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Any collider entering the trigger forces NPC_OUTING, whatever phase the visitor is in.
	/// </summary>
	void OnTriggerEnter(Collider coll)
	{
		npcState = NPCState.NPC_OUTING;
	}

	/// <summary>
	/// Called every frame from Update rather than started as a coroutine. The movement section runs
	/// first, so a completion state it sets is handled by the switch in the same call.
	/// </summary>
	public void NPCCoroutine()
	{
        // Walks right until the visitor's x reaches the target x. It then reports
        // NPC_MOVING_COMPLETE and stops calling Move.
        if (npcMOVState == NPCMoving_State.MOV_RIGHT)
        {
            if (targetPoint.x > gameObject.transform.position.x)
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
			if (targetPoint.x < gameObject.transform.position.x)
            {
                Move(5);
            }
            else if (bLeave == false)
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
            // Uses >=, so a visitor exactly at the target depth still takes one more step inward.
            if (targetPoint.z >= gameObject.transform.position.z)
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
			// Ignores targetPoint and walks outward until z drops below -2, which is the walkway
			// depth that Move uses for left and right walking.
			if (-2 <= gameObject.transform.position.z)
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
            // The ride stops 0.8 below the target height. For example, an elevator at y = 3.0
            // stops the visitor once y reaches 2.2.
            if (targetPoint.y - 0.8f > gameObject.transform.position.y)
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
            if (targetPoint.y - 0.8f < gameObject.transform.position.y)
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
			// Passes straight to pathfinding on the next call.
			case NPCState.NPC_WAITING:
                npcMOVState = NPCMoving_State.MOV_STOP;
				npcState = NPCState.NPC_PATHFINDING;
				break;
			case NPCState.NPC_PATHFINDING:
                npcMOVState = NPCMoving_State.MOV_STOP;
				// Every queued visit is done. Above floor 1, the visitor asks NPCMgr for a route
				// through this floor's elevator and restarts at key 0. On floor 1 it starts the
				// exit.
				if (NPCDesire.Count <= DestCount) {
					if (nowFloor != 1) {
						Manager<NPCMgr>.GetInstance ().GotoTheEnd (nNpcIndex, nowFloor, Manager<NPCMgr>.GetInstance ().GetElevator (nowFloor));
						npcState = NPCState.NPC_PATHFINDING;
						DestCount = 0;
					} else {
						bExit = true;
                        npcState = NPCState.NPC_EXIT_START;
					}
					
				} else {
					npcState = NPCState.NPC_PATHFINDING_COMPLETE;
				}
				break;
			case NPCState.NPC_PATHFINDING_COMPLETE:
                npcMOVState = NPCMoving_State.MOV_STOP;
				npcState = NPCState.NPC_MOVING;
                
                // Guards GetDest against a cursor that ran past the route after NPCMgr replaced
                // it.
                if (NPCDesire.Count <= DestCount)
                {
                    npcState = NPCState.NPC_FAILING;
                    break;
                }

                NowDest = GetDest(DestCount);


                if (NowDest != null)
                {

					// Plain cubes are not destinations, so the visitor skips to the next one.
					if(NowDest.name == "Cube(Clone)")
					{
						DestCount++;
						npcState = NPCState.NPC_PATHFINDING;
						break;
					}
                    // destFloor sets the height that Move targets during an elevator ride.
                    destFloor = NowDest.transform.gameObject.GetComponent<CubeCtrl>().floor;
                    SetDestPoint(NowDest.transform.position);

                    Vector3 dir = targetPoint - gameObject.transform.position;
                    dir.Normalize();

                    // Only the sign of x matters here, and a destination straight above or below
                    // counts as right.
                    if (dir.x < 0)
                    {
                        npcMOVState = NPCMoving_State.MOV_LEFT;
                    }
                    else
                    {
                        npcMOVState = NPCMoving_State.MOV_RIGHT;
                    }

					bool bEmpty = false;

					if(npcMOVState == NPCMoving_State.MOV_LEFT)
					{
						

						// Finds the cube nearest the visitor on this floor. The early breaks leave
						// npcState at NPC_MOVING, set above, so the walk goes ahead without the
						// gap check.
						GameObject exitCube = Manager<CubeManager>.GetInstance().GetNearCubeData(gameObject.transform.position,nowFloor);

						if(exitCube == null)
						{
							break;
						}

						if(exitCube.name == "Cube(Clone)")
						{
							break;
						}

						// Cells on a floor are 22 OnlyIndex apart. For example, an exit cube at
						// 110 and a destination at 66 give 2, so cells 88 and 110 are checked.
						int cubesBetween = (exitCube.GetComponent<CubeCtrl>().OnlyIndex - NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex)/22;

						for(int i=0; i<cubesBetween;i++)
						{
							if(Manager<CubeManager>.GetInstance().CubeList[NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex+(i+1)*22].GetComponent<CubeData>().bEmpty)
							{
								bEmpty = true;
							}
						}

						// An empty cell lies between the visitor and the destination. The visitor
						// is sent to this floor's end instead, and the route restarts at key 0.
						if(bEmpty == true)
						{
							Manager<NPCMgr>.GetInstance().GotoTheEnd(nNpcIndex,nowFloor,exitCube);
							npcState = NPCState.NPC_PATHFINDING;
							
							DestCount = 0;
						}
						
					
					}
					else if(npcMOVState == NPCMoving_State.MOV_RIGHT)
					{


						GameObject exitCube = Manager<CubeManager>.GetInstance().GetNearCubeData(gameObject.transform.position,nowFloor);
						
						if(exitCube == null)
						{
							break;
						}

						// Unlike the left branch, a plain cube here only logs and the gap check
						// still runs.
						if(exitCube.name == "Cube(Clone)")
						{
							Debug.Log("CubeInput3");
						}

						// The mirror case: a destination at 110 and an exit cube at 66 give 2, so
						// cells 88 and 66 are checked.
						int cubesBetween = (NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex - exitCube.GetComponent<CubeCtrl>().OnlyIndex)/22;

						for(int i=0; i<cubesBetween;i++)
						{
							if(Manager<CubeManager>.GetInstance().CubeList[NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex-(i+1)*22].GetComponent<CubeData>().bEmpty)
							{
								bEmpty = true;
							}
						}
						
						if(bEmpty == true)
						{
							Manager<NPCMgr>.GetInstance().GotoTheEnd(nNpcIndex,nowFloor,exitCube);
							npcState = NPCState.NPC_PATHFINDING;
							DestCount = 0;
						}

					}
					
                }
                else
                {
                    npcState = NPCState.NPC_FAILING;
                }
                
                break;
			// Waits for the movement section to report arrival. If the destination object is gone,
			// the visitor is hidden and stopped instead.
			case NPCState.NPC_MOVING:
                if (NowDest == null)
                {
                    npcMOVState = NPCMoving_State.MOV_STOP;
					gameObject.SetActive (false);
					bStart = false;
					gameObject.GetComponent<NPCAnim> ().bStart = false;
                }
                break;
			case NPCState.NPC_MOVING_COMPLETE:
                npcMOVState = NPCMoving_State.MOV_STOP;
                if (NowDest != null)
                {
                    if(NowDest.transform.gameObject.GetComponent<ShopCtrl>() != null)
                    {
                        // A CubeCtrl index of 2 marks a cube that also carries ElevatorCtrl. That
                        // cube gets the full-car check before it is entered.
                        if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().index == 2)
                        {
                           
                             // The return skips the rest of the switch and keeps
                             // NPC_MOVING_COMPLETE, so the full check repeats every frame until
                             // space frees up.
                             if (NowDest.transform.gameObject.GetComponent<ElevatorCtrl>().bFull == true)
                             {
							//엘레베이터가 꽉 찾으면 기다림
                                 return;
                             }


                             // If the visitor is not in NPCList, the state is unchanged and the
                             // attempt repeats next frame.
                             if (Manager<NPCMgr>.GetInstance().NPCList.ContainsKey(nNpcIndex) == true)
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
						//NPC를 추가하고 목적지를 리턴받음
						if (Manager<NPCMgr>.GetInstance().NPCList.ContainsKey(nNpcIndex) == true)
						{
							EnteringPos = NowDest.transform.gameObject.GetComponent<ShopCtrl>().AddNPC(nNpcIndex, Manager<NPCMgr>.GetInstance().NPCList[nNpcIndex]);
							// AddNPC has already registered the visitor before bStop and bOut are
							// checked. NPC_OUTING then calls RemoveNPC to take it back out.
							if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bStop == true)
								{
									npcState = NPCState.NPC_OUTING;
									break;
								}

							if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bOut == true)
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
                }


                break;
			// Only sets up the inward walk. The movement section at the top of the next
			// NPCCoroutine call applies MOV_IN.
			case NPCState.NPC_ENTERING:
                SetDestPoint(EnteringPos);
                SetNPCSortZ(true, nNpcIndex);
                npcMOVState = NPCMoving_State.MOV_IN;
                break;
			case NPCState.NPC_ENTERING_COMPLETE:
                DeltaTime = 0.0f;
                npcMOVState = NPCMoving_State.MOV_STOP;
			
				// The shop chooses the animation played while the visitor is inside.
				int nAnimType =	NowDest.transform.gameObject.GetComponent<ShopCtrl>().GetBehav(nNpcIndex);
				gameObject.GetComponent<NPCAnim> ().nAniType = nAnimType;
                if (NowDest.transform.gameObject.GetComponent<CubeCtrl>().index == 2)
				{
					
					
					// Compares the next visit's floor with the current one. For example, next
					// floor 3 from floor 1 targets floor 3's elevator and rides up. The same floor
					// means the visitor simply walks out.
					if (GetDestFloor (DestCount + 1) - nowFloor > 0) {
						exitElvObj = Manager<WorldMgr>.GetInstance ().GetElv_Floor (GetDestFloor (DestCount + 1));
						if(exitElvObj != null)
						{
						SetDestPoint (exitElvObj.transform.position);
						npcState = NPCState.NPC_ENTERING_ELEVATOR_UP;
						}
						else
						{
							// No elevator on the target floor, so the ride is abandoned and the
							// visitor leaves the car.
							npcState = NPCState.NPC_OUTING;
						}
					} else if (GetDestFloor (DestCount + 1) - nowFloor < 0) {
						exitElvObj = Manager<WorldMgr>.GetInstance ().GetElv_Floor (GetDestFloor (DestCount + 1));
						if(exitElvObj != null)
						{
						SetDestPoint (exitElvObj.transform.position);
						npcState = NPCState.NPC_ENTERING_ELEVATOR_DOWN;
						}
						else
						{
							npcState = NPCState.NPC_OUTING;
						}
					} else {
						npcState = NPCState.NPC_OUTING;
						
					}
					
				}
				else
				{
					// Any other shop starts the paid stay. DeltaTime was reset above, so the stay
					// is timed from entry.
					npcState = NPCState.NPC_CHARGING;
				}

                break;
            case NPCState.NPC_ENTERING_ELEVATOR_UP:
                npcMOVState = NPCMoving_State.MOV_UP;
                break;
            case NPCState.NPC_ENTERING_ELEVATOR_DOWN:
                npcMOVState = NPCMoving_State.MOV_DOWN;
                break;
            // After the ride, the visitor plans again from the new floor without advancing
            // DestCount.
            case NPCState.NPC_ENTERING_ELEVATOR_COMPLETE:
                npcMOVState = NPCMoving_State.MOV_STOP;
                SetNPCSortZ(false, nNpcIndex);
                npcState = NPCState.NPC_PATHFINDING;
                break;
			case NPCState.NPC_OUTING:
				
				// After a ride, the visitor steps out at the destination floor's elevator, and
				// both that elevator and the boarded one drop it.
				if(exitElvObj != null)
				{
					gameObject.GetComponent<NPCAnim> ().nAniType = -1;
					SetDestPoint(exitElvObj.transform.position);

					this.npcMOVState = NPCMoving_State.MOV_OUT;

                    exitElvObj.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
					NowDest.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
				}
				else if(NowDest != null)
				{
					gameObject.GetComponent<NPCAnim> ().nAniType = -1;
					SetDestPoint(NowDest.transform.position);
					
					this.npcMOVState = NPCMoving_State.MOV_OUT;

                    NowDest.transform.gameObject.GetComponent<ShopCtrl>().RemoveNPC(nNpcIndex);
				}
				else
				{
					gameObject.GetComponent<NPCAnim> ().nAniType = -1;
					npcState = NPCState.NPC_OUTING_COMPLETE;
					break;
				}
			break;
		    case NPCState.NPC_OUTING_COMPLETE:
				// Advances to the next visit. It also clears exitElvObj so that later exits target
				// NowDest.
				DestCount ++;
				exitElvObj = null;
                npcMOVState = NPCMoving_State.MOV_STOP;
                SetNPCSortZ(false, nNpcIndex);

			// The integer range gives 1–99, so 20 of the 99 values, about 20%, spawn a thought
			// cloud.
			if(Random.Range(1,100)<=20)
			{
				// Parenting makes the cloud follow the visitor.
				thoughtCloud = Instantiate (Cloud, Cloud.transform.position, Quaternion.identity);
				thoughtCloud.transform.SetParent (gameObject.transform);
			}

                npcState = NPCState.NPC_PATHFINDING;
				break;
			// Stays until DeltaTime reaches the shop's CostTime. For example, a CostTime of 3 at
			// GameSpeed 2 takes 1.5 real seconds.
			case NPCState.NPC_CHARGING:
				DeltaTime+= Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
                if (NowDest == null)
                {
                    npcMOVState = NPCMoving_State.MOV_STOP;
					gameObject.SetActive (false);
					bStart = false;
					gameObject.GetComponent<NPCAnim> ().bStart = false;
                }
                else if (NowDest.transform.gameObject.GetComponent<ShopCtrl>().bOut == true)
                {
                    npcState = NPCState.NPC_OUTING;
                }
				else
				{
					
					if(DeltaTime >= NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostTime)
					{
						// Gold and experience both use the same CostNum.
						Manager<UserInfo>.GetInstance ().GetGold (NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum);
						Manager<UserInfo>.GetInstance().GetExp(NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum);
						// The rank used for the lookup is capped at 29. Each paid visit lowers the
						// cube's cleanliness by that rank's Minusclean.
						NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean -= Manager<RankMgr>.GetInstance().GetRankTypeData(Mathf.Min(Manager<UserInfo>.GetInstance().Rank, 29)).Minusclean;
						// Saved only for cubes still in CubeList. The tag is built from the cube's
						// OnlyIndex, so each cube keeps its own value.
						if(Manager<CubeManager>.GetInstance().CubeList.ContainsKey(NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex))
						{
								ES2.Save(NowDest.transform.gameObject.GetComponent<CubeCtrl>().NowClean,Application.persistentDataPath+ "/Save/Texture"+ 1 +".txt?tag="+NowDest.transform.gameObject.GetComponent<CubeCtrl>().OnlyIndex+"nowclean");
						}
						Manager<UserInfo>.GetInstance().SetTotal();
                        npcState = NPCState.NPC_CHARGING_COMPLETE;
                        DeltaTime = 0.0f;
						//공중 코인 효과 나옴
						iconPos = NowDest.transform.position;
						iconPos.x = iconPos.x - 0.2f;

					}
					npcMOVState = NPCMoving_State.MOV_STOP;
				}
				break;
			// The first icon appears at once, and the next two each follow a gap of more than 0.2
			// game seconds. A CostNum of 0 skips the first two icons and a CleanDownPoint of 0
			// skips the third. After three steps the visitor leaves.
			case NPCState.NPC_CHARGING_COMPLETE:
				DeltaTime+= Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;
				if(coinCount == 0)
				{
					if(NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum == 0)
					{
						DeltaTime = 0.0f;
						coinCount++;
						break;
					}

					GameObject icon = Instantiate (GetIcon, iconPos, Quaternion.identity);
					icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
					DeltaTime = 0.0f;
					coinCount++;
					// Each icon removes itself after 1.5 s.
					Destroy(icon, 1.5f);
				}
				else if(coinCount == 1)
				{
					if(NowDest.transform.gameObject.GetComponent<CubeCtrl>().CostNum == 0)
					{
						DeltaTime = 0.0f;
						coinCount++;
						break;
					}
					if(DeltaTime > 0.2f)
					{
						GameObject icon = Instantiate (GetIcon, iconPos, Quaternion.identity);
						icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
						DeltaTime = 0.0f;
						coinCount++;
						Destroy(icon, 1.5f);
					}
				}
				else if(coinCount == 2)
				{
					if(CleanDownPoint == 0)
					{
						DeltaTime = 0.0f;
						coinCount++;
						break;
					}
					if(DeltaTime > 0.2f)
					{
						GameObject icon = Instantiate (GetIcon, iconPos, Quaternion.identity);
						icon.GetComponent<GetGoldAnim>().SetIconPlay(coinCount);
						DeltaTime = 0.0f;
						coinCount++;
						Destroy(icon, 1.5f);
					}
				}
				else if(coinCount == 3)
				{
					npcState = NPCState.NPC_OUTING;
					coinCount = 0;
				}
				break;
			// No usable destination was found, so the visitor leaves the current spot and the
			// route moves on.
			case NPCState.NPC_FAILING:
            //다음 행동을 찾지 못함.
			    npcState = NPCState.NPC_OUTING;
				break;
            case NPCState.NPC_EXIT_START:
                Vector3 posleave = Vector3.zero;
				// Fixed point off the left side: x = -10 on the walkway depth -2 at floor-1
				// height.
				posleave.Set(-10, -0.8f + (0),-2);
                SetDestPoint(posleave);
                npcState = NPCState.NPC_EXIT_MOVING;
                break;
            case NPCState.NPC_EXIT_MOVING:
                Vector3 exitDir = targetPoint - gameObject.transform.position;
                exitDir.Normalize();

				// Setting bLeave makes the left walk end in NPC_EXIT instead of a shop arrival.
				bLeave = true;
				npcMOVState = NPCMoving_State.MOV_LEFT;
                break;
            // Hides the visitor and stops its updates. StartNPC or ReStartNPC reactivates it.
            case NPCState.NPC_EXIT:
                npcMOVState = NPCMoving_State.MOV_STOP;
				gameObject.SetActive (false);
				bStart = false;
				gameObject.GetComponent<NPCAnim> ().bStart = false;
                break;
            
		}
	}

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
	/// The sign picks -1000 for inside a shop and +1000 for outside.
	/// </summary>
	public virtual void SetNPCSortZ(bool bIn, int index)
	{
		int z = 0;
		if (bIn)
		{
			z = -1000;
		}
		else
            z = 1000;
        
	}

	/// <summary>
	/// Only stores the target. The movement section and Move read targetPoint on later frames.
	/// </summary>
	public virtual void SetDestPoint(Vector3 DestPoint)
	{
		    targetPoint = DestPoint;
	}

	/// <summary>
	/// Pattern codes: 0 right, 1 in, 2 out, 3 up, 4 down, 5 left. Each call moves moveSpeed ×
	/// frameTime units. For example, 2 × 0.04 gives 0.08.
	/// </summary>
	void Move(int pattern)
	{
		if(Manager<TimeMgr>.GetInstance().GetPause() == true)
		{
			return;
		}

        newTargetPoint = targetPoint;
		newTargetPoint -= gameObject.transform.position;
		// A point movementSmoothDistance units from the visitor toward the target, whatever the
		// real distance.
		newTargetPoint = gameObject.transform.position + newTargetPoint.normalized * movementSmoothDistance;
		movementMultiplier = moveSpeed * movementSmooth;

        curMovementPoint = gameObject.transform.position + moveDir * movementSmoothDistance;
        curMovementPoint = Vector3.Slerp(curMovementPoint, newTargetPoint, frameTime  * movementMultiplier);
		curMovementPoint.y = -0.8f + ((nowFloor -1));
        if(pattern == 0)
        {
		    curMovementPoint.z = -2;
            moveDir.Set(1.0f, 0.0f, 0.0f);
            // Facing right uses yaw 0 and facing left (pattern 5) uses yaw 180.
            gameObject.transform.rotation = Quaternion.Euler (0, 0, 0);
        }
        else if(pattern == 1)
        {
            curMovementPoint = newTargetPoint;
            moveDir = (curMovementPoint - gameObject.transform.position);
            // Keeps the sideways offset toward the target with a forward z of 1. After
            // normalising, the visitor walks diagonally inward. For example, an x offset of 3
            // gives about (0.95, 0, 0.32).
            moveDir.Set(moveDir.x, 0.0f, 1.0f);
        }
        else if (pattern == 2)
        {
            curMovementPoint = newTargetPoint;
            moveDir.Set(0.0f, 0.0f, -1.0f);
            gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
		else if(pattern == 3)
		{
            curMovementPoint.y = -0.8f + (destFloor);
			
			moveDir.Set(0.0f,1.0f,0.0f);
		}
		else if(pattern == 4)
		{
            curMovementPoint.y = -0.8f + (destFloor);
			moveDir.Set(0.0f,-1.0f,0.0f);
		}
        else if (pattern == 5)
        {
            curMovementPoint.z = -2;
            moveDir.Set(-1.0f, 0.0f, 0.0f);
            gameObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        }

        // Needed for pattern 1, whose vector is not unit length. The other patterns are already
        // unit length.
        moveDir.Normalize();
        
        // Only moveDir, speed and the time step move the visitor, in world space whatever its
        // rotation. The curMovementPoint computed above never reaches the transform.
        transform.Translate(moveDir * moveSpeed * frameTime, Space.World);
    }
}
