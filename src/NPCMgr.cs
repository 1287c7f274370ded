/*
 * Spawns visitor NPCs, keeps them in a dictionary under sequential keys, and plans each visitor's
 * route through the buildings placed in the scene. Init loads NPC type data from resource files
 * into types. CreateNPC calls InstantNPC and then SetNPCDest for the same key. SetNPCDest draws
 * random facility codes from the UserInfo cube data, turns each into a scene tag, picks a building
 * with that tag, and queues it on the NPC's NPCCtrl. It inserts elevator stops whenever the floor
 * changes and ends with an elevator stop when the last floor is not 1. NPCGO then starts the
 * visitor at nNowNPCIndex unless it is already moving.
 */
using UnityEngine;
using System;
using System.Linq;

public class NPCMgr : Manager<NPCMgr> {
	/// <summary>
	/// Resource names read by Init. Each file's entries go into types, and a code that repeats
	/// across files makes Init throw.
	/// </summary>
	public System.Collections.Generic.List<String> NPCDataFiles;

	/// <summary>
	/// NPC type data keyed by NPCData.code, filled only by LoadNPCDataFromResource.
	/// </summary>
	protected System.Collections.Generic.Dictionary<int, NPCData> types;
	protected Loader<NPCData> loader;
	protected System.Collections.Generic.Dictionary<int, NPCCtrl> NPCs;
	/// <summary>
	/// NPCs made by CreateAndLoadNPC. They are kept apart from NPCList and get no route here.
	/// </summary>
	protected System.Collections.Generic.List<NPCCtrl> NPCInProgress;

	public GameObject NPCPrefab;
	public GameObject SelectLinePrefab;
	/// <summary>
	/// Spawned visitors keyed 1..NPCCount by InstantNPC. SetNPCDest, NPCGO and GotoTheEnd look NPCs
	/// up here by that key.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, GameObject> NPCList;
	/// <summary>
	/// Key of the visitor that NPCGO tries to start.
	/// </summary>
	public int nNowNPCIndex = 0;
	public int NPCCount=0;
	public GameObject NPCbrain;
	/// <summary>
	/// Spawn point used by InstantNPC. It stays at zero until Init sets it.
	/// </summary>
	private Vector3 m_pos = Vector3.zero;



	// Use this for initialization
	void Start () 
	{
		nNowNPCIndex = 0;	//1	npc 트리거실행용 최종본ㅇ서는 0으로처리
	}

	// Update is called once per frame
	void Update () 
	{
		
		
	}


	/// <summary>
	/// The collections are created before any file loads, because LoadNPCDataFromResource adds into
	/// types. initialised is set only if no file throws on a duplicate code.
	/// </summary>
	protected override void Init(){
		
		types = new System.Collections.Generic.Dictionary<int, NPCData>();
		NPCs = new System.Collections.Generic.Dictionary<int, NPCCtrl>();
		NPCInProgress = new System.Collections.Generic.List<NPCCtrl>();
		NPCList = new System.Collections.Generic.Dictionary<int, GameObject>();
		
		if( NPCDataFiles != null ) {

			foreach(String dataFile in NPCDataFiles) {
				LoadNPCDataFromResource (dataFile, false);
			}
		}

		initialised = true;

		m_pos.Set (-10.0f, -0.8f, -2.0f);
	}
				


	public virtual void AddNPC(int index, GameObject npc){
		// Dictionary.Add throws if index is already a key. InstantNPC keeps keys unique by using
		// the freshly incremented NPCCount.
		NPCList.Add (index, npc);
	}

	public virtual void RemoveALLNPC(){
		// Resetting NPCCount makes the next InstantNPC reuse key 1. The NPC GameObjects are only
		// dropped from the list here; they are not destroyed or deactivated.
		NPCCount = 0;
		NPCList.Clear ();
	}

	public virtual void ShutoffNPC()
	{
		// Deactivates every listed NPC but keeps it in NPCList, so its key stays taken.
		foreach(GameObject npc in NPCList.Values)
		{
			npc.SetActive(false);
		}
	}

	public virtual void CreateNPC()		// NPC 생성하기
	{
		// InstantNPC increments NPCCount before adding, so this reads the new key. With NPCCount
		// at 0, the NPC is stored under 1 and SetNPCDest(1) plans its route.
		InstantNPC (NPCCount);
		SetNPCDest (NPCCount);
	}

	/// <summary>
	/// Starts the visitor at nNowNPCIndex unless it is already moving. Keys run from 1 to the list
	/// size; once the index passes it, it wraps back to 0.
	/// </summary>
	public virtual void NPCGO(){		// NPC 트리거용
		// Index 0, the value after Start or a wrap, is never a key, so a call at 0 does nothing.
		// This method only resets nNowNPCIndex and never advances it.
		if (nNowNPCIndex <= NPCList.Count) {
			if( NPCList.ContainsKey( nNowNPCIndex ) ) {
				if(NPCList[nNowNPCIndex].GetComponent<NPCCtrl>().bStart )		//NPC가 움직이고 있으면 리턴
					return;
				NPCList[nNowNPCIndex].GetComponent<NPCCtrl>().StartNPC( nNowNPCIndex );		//처음생성될때

			}
		}
		else
			nNowNPCIndex = 0;
	}

	public virtual void InstantNPC(int NPCindex){
		// Incremented first so that keys start at 1. The key comes from NPCCount whatever NPCindex
		// is passed.
		NPCCount++;
		GameObject npc = Instantiate ( NPCPrefab, m_pos, Quaternion.identity );
		AddNPC (NPCCount, npc); 
	}

	/// <summary>
	/// Plans a route of building stops for the visitor under NPCindex and queues it with PushDest.
	/// It does nothing if the key is missing or the NPC is already moving.
	/// </summary>
	public virtual void SetNPCDest(int NPCindex){
		int ARRAYSTART = 1;
		int ARRAYMAX = 48;
		if (NPCList.ContainsKey ( NPCindex )) {
			int facilityCode, pick, getcount =0, destarrayindex = 0;
			if (NPCList [NPCindex].GetComponent<NPCCtrl> ().bStart)					//NPC가 움직이고 있으면 리턴
				return;
			// The NPC's earlier destinations are cleared before any PushDest, and destarrayindex
			// starts at slot 0 for the new route.
			NPCList [NPCindex].GetComponent<NPCCtrl> ().ClearNPCDesire ();		//NPC가 갈곳이 정해져 있는지 clear 시킴

			// -2 means no stop yet. The first building found sets it to 1, so the route is planned
			// as starting from floor 1.
			int lastfloor = -2;
			int cubenumber = Manager<UserInfo>.GetInstance ().GetCubeDataCount ();
			// getcount counts attempts that reached ResearchNPCDest. Six such attempts end the
			// loop, and the breaks below can end it sooner.
			while (getcount < 6) 
			{

				// 랜덤으로 숫자를 뽑은다음 코드값을 얻고 거기에 해당하는 건물이 있나 검사하고 있으면 보냄
				pick = UnityEngine.Random.Range(ARRAYSTART, cubenumber + 1);
				// pick runs from 1 to cubenumber inclusive, because the int upper bound of
				// Random.Range is exclusive. UserInfo turns that position into a facility code.
				facilityCode = Manager<UserInfo>.GetInstance().GetCubeDataCodeFromPosition(pick);


				//lobby 엘레베이터 대기실 계단 목욕탕 원형계단 공조실 청소실 유리병 쓰레기장 보안프라이싱관련실 라운지

				if( facilityCode == 1	|| facilityCode == 2	|| facilityCode == 30	|| facilityCode == 35	|| facilityCode == 36	|| facilityCode == 37	
					|| facilityCode == 38	|| facilityCode == 39	|| facilityCode == 40	|| facilityCode == 41	|| facilityCode == 42	|| facilityCode == 47 ){
					// Drawing one of these codes, which ResearchNPCDest maps to the LOBBY, ELEV,
					// SUB4, CLEAN1-4, SECURITY1-4 and BILLBOARD4 tags, ends planning for the whole
					// route and keeps the stops found so far.
					getcount = getcount;
					break;
				}


				// Returns a random building with the tag for facilityCode, or null if none is placed.
				// facilityCode must be 1 to 51 to map to a tag.
				GameObject releasecube= ResearchNPCDest ( facilityCode );		//더이상 건물이 없거나 건물이 없다면 NULL건물이 있다면 그 건물을 가지고 옴

				// A code with no placed building still uses up one of the six attempts.
				if(releasecube == null ){
					// 건물이 없다면.... 그냥 지나감
					getcount++;
					continue;
				} else {
					getcount++;
					// Only the first building found moves lastfloor off -2.
					if( lastfloor == -2 ) {
						lastfloor = 1;
					}
				}

				// A missing CubeCtrl, or a full shop below, also stops the loop with the stops
				// already queued.
				if( releasecube.transform.gameObject.GetComponent<CubeCtrl> () == null ) {
					getcount = getcount;
					break;
				}
					
				if( releasecube.transform.gameObject.GetComponent<ShopCtrl>().bFull == true ) {
					getcount = getcount;
					break;
				}
					
				// 현재 동일층
				if (releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor == lastfloor) {	
					// On the same floor as the last stop, the building is queued directly with no
					// elevator.
					NPCList[NPCindex].GetComponent<NPCCtrl>().PushDest(destarrayindex, releasecube, releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor);
					destarrayindex++;
					lastfloor = releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor;
					continue;
				}
				// 일반층으로 올라감
				if( releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor > lastfloor) {
					// Going up, the boarding elevator is one on lastfloor; from floor 1 it comes
					// from GetElevator instead. For example, with lastfloor 1 and a cube on floor
					// 3, slot 0 gets a floor-1 elevator, slot 1 the cube, destarrayindex becomes 2
					// and lastfloor becomes 3.
					GameObject fromElv = Manager<CubeManager>.GetInstance().GetNearElv(releasecube.transform.position, lastfloor);
					if( lastfloor == 1 ){
						fromElv = GetElevator(lastfloor);
					}

					GameObject toElv = Manager<CubeManager>.GetInstance().GetNearElv(releasecube.transform.position, releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor);

					// With no elevator on lastfloor, nothing is queued and lastfloor stays, so the
					// attempt is spent without a stop.
					if(fromElv != null) {
						NPCList[NPCindex].GetComponent<NPCCtrl>().PushDest(destarrayindex, fromElv, lastfloor);
						NPCList[NPCindex].GetComponent<NPCCtrl>().PushDest(destarrayindex+1, releasecube, releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor);
						destarrayindex += 2;
						// Updating lastfloor here makes the downward check below false for this
						// same building, so one building is never queued twice.
						lastfloor = releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor;
					}
						
						
						
				}
						
				// 지하층으로 내려감
				if( releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor < lastfloor) {
					// Going down mirrors going up, including the choice of elevator when leaving
					// floor 1.
					GameObject fromElv = Manager<CubeManager>.GetInstance().GetNearElv(releasecube.transform.position, lastfloor);
					if( lastfloor == 1 ){
						fromElv = GetElevator(lastfloor);
					}
					GameObject toElv = Manager<CubeManager>.GetInstance().GetNearElv(releasecube.transform.position, releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor);
						
					if(fromElv != null) {
						NPCList[NPCindex].GetComponent<NPCCtrl>().PushDest(destarrayindex, fromElv, lastfloor);
						NPCList[NPCindex].GetComponent<NPCCtrl>().PushDest(destarrayindex+1, releasecube, releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor);
						destarrayindex += 2;
						lastfloor = releasecube.transform.gameObject.GetComponent<CubeCtrl> ().floor;
					}
					
				}
			}


			// 1층이 아닐때....그 층의 엘리베이터에서 1층에 내림...
			if(lastfloor != 1) { 
				// When the route ends off floor 1, an elevator on the last floor is queued, then
				// PushDestCount gets the next free slot and floor 1. If no building was found at
				// all, lastfloor is still -2, so the lookup is for floor -2 and PushDestCount gets
				// slot 0.
				GameObject fromElv = Manager<NPCMgr>.GetInstance ().GetElevator (lastfloor);
				GameObject groundElv = Manager<NPCMgr>.GetInstance ().GetElevator (1);

				if (fromElv != null) {
					NPCList [NPCindex].GetComponent<NPCCtrl> ().PushDest (destarrayindex, fromElv, lastfloor); 
					destarrayindex++;
				}
				NPCList[NPCindex].GetComponent<NPCCtrl>().PushDestCount(destarrayindex, 1);		//목적지 건물층 숫자를 올림
			}


			
		} // NPC 코드 list 조사 if
	}//함수 끝

	/// <summary>
	/// Rebuilds the NPC's route from floorcount: an elevator on that floor in slot 0 and a floor-1
	/// elevator in slot 1. On floor 1, or when that floor has no elevator, the route is left empty
	/// after clearing.
	/// </summary>
	public virtual void GotoTheEnd(int npcindex, int floorcount, GameObject elv){	//1층 스스로 이동 DestCount를 1 증가시키는 함수
		int destarrayindex = 0;

		NPCList[npcindex].GetComponent<NPCCtrl>().ClearNPCDesire ();
		GameObject[] elevators = GameObject.FindGameObjectsWithTag ("ELEV_TAG");	
		// The elevator is picked at random among those whose floor equals floorcount, the same way
		// GetElevator does.
		GameObject fromElv = GetNearElevator (elv.transform.position, floorcount);


		if (floorcount != 1) {		
			GameObject groundElv = Manager<NPCMgr> .GetInstance ().GetElevator (1);

			if (fromElv != null) {
				NPCList [npcindex].GetComponent<NPCCtrl> ().PushDest (destarrayindex, fromElv, floorcount); 
				destarrayindex++;
				NPCList [npcindex].GetComponent<NPCCtrl> ().PushDest (destarrayindex, groundElv, 1);
			}
		}
		
	}


	public virtual void SettingNPC(int index, int nSex, int nAge, int nHair, int nFace, int nBody, int nPelvis){
		if (nSex == 1) {
			
		}
	}
	//건물이 풀 차있는지 검사해서 풀차있으면 가지 말고 트라이
	public virtual bool IsFull(int buildindex){
		// buildindex must be 1 to 51. Any other value leaves release null, and the foreach below
		// throws.
		GameObject[] release = null;

		switch (buildindex) {
		case 1:
			release = GameObject.FindGameObjectsWithTag ("LOBBY_TAG");	
			break;
		case 2:
			release = GameObject.FindGameObjectsWithTag ("ELEV_TAG");
			break;
		case 3:
			release = GameObject.FindGameObjectsWithTag ("FLOOR_TAG");	
			break;
		case 4:
			release = GameObject.FindGameObjectsWithTag ("HOTELROOM2_TAG");	
			break;
		case 5:
			release = GameObject.FindGameObjectsWithTag ("CAPSULE1_TAG");	
			break;
		case 6:
			release = GameObject.FindGameObjectsWithTag ("OFFICE2_TAG");	
			break;
		case 7:
			release = GameObject.FindGameObjectsWithTag ("OFFICE3_TAG");	
			break;
		case 8:
			release = GameObject.FindGameObjectsWithTag ("CANDY1_TAG");	
			break;
		case 9:
			release = GameObject.FindGameObjectsWithTag ("COMBINI2_TAG");	
			break;
		case 10:
			release = GameObject.FindGameObjectsWithTag ("COMBINI4_TAG");	
			break;
		case 11:
			release = GameObject.FindGameObjectsWithTag ("CAFE2_TAG");	
			break;
		case 12:
			release = GameObject.FindGameObjectsWithTag ("CAFE4_TAG");	
			break;
		case 13:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD4_TAG");	
			break;
		case 14:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT2_TAG");	
			break;
		case 15:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT3_TAG");	
			break;
		case 16:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT4_TAG");	
			break;
		case 17:
			release = GameObject.FindGameObjectsWithTag ("CLOTH2_TAG");	
			break;
		case 18:
			release = GameObject.FindGameObjectsWithTag ("ARCADE4_TAG");	
			break;
		case 19:
			release = GameObject.FindGameObjectsWithTag ("SUITROOM4_TAG");	
			break;
		case 20:
			release = GameObject.FindGameObjectsWithTag ("FASHION2_TAG");	
			break;
		case 21:
			release = GameObject.FindGameObjectsWithTag ("CLOTH4_TAG");	
			break;
		case 22:
			release = GameObject.FindGameObjectsWithTag ("JAPANESE2_TAG");	
			break;
		case 23:
			release = GameObject.FindGameObjectsWithTag ("BOOKSTORE2_TAG");	
			break;
		case 24:
			release = GameObject.FindGameObjectsWithTag ("GAME4_TAG");	
			break;
		case 25:
			release = GameObject.FindGameObjectsWithTag ("BANK4_TAG");	
			break;
		case 26:
			release = GameObject.FindGameObjectsWithTag ("RECORDS4_TAG");	
			break;
		case 27:
			release = GameObject.FindGameObjectsWithTag ("THEATER4_TAG");	
			break;
		case 28:
			release = GameObject.FindGameObjectsWithTag ("GYM4_TAG");	
			break;
		case 29:
			release = GameObject.FindGameObjectsWithTag ("ELECTROSHOP4_TAG");	
			break;
		case 30:
			release = GameObject.FindGameObjectsWithTag ("SUB4_TAG");	
			break;
		case 31:
			release = GameObject.FindGameObjectsWithTag ("DRUG2_TAG");	
			break;
		case 32:
			release = GameObject.FindGameObjectsWithTag ("DRUG4_TAG");	
			break;
		case 33:
			release = GameObject.FindGameObjectsWithTag ("DENTAL2_TAG");	
			break;
		case 34:
			release = GameObject.FindGameObjectsWithTag ("HOSPITAL2_TAG");	
			break;
		case 35:
			release = GameObject.FindGameObjectsWithTag ("CLEAN1_TAG");	
			break;
		case 36:
			release = GameObject.FindGameObjectsWithTag ("CLEAN2_TAG");	
			break;
		case 37:
			release = GameObject.FindGameObjectsWithTag ("CLEAN3_TAG");	
			break;
		case 38:
			release = GameObject.FindGameObjectsWithTag ("CLEAN4_TAG");	
			break;
		case 39:
			release = GameObject.FindGameObjectsWithTag ("SECURITY1_TAG");	
			break;
		case 40:
			release = GameObject.FindGameObjectsWithTag ("SECURITY2_TAG");	
			break;
		case 41:
			release = GameObject.FindGameObjectsWithTag ("SECURITY3_TAG");	
			break;
		case 42:
			release = GameObject.FindGameObjectsWithTag ("SECURITY4_TAG");	
			break;
		case 43:
			release = GameObject.FindGameObjectsWithTag ("LOUNGE1_TAG");	
			break;
		case 44:
			release = GameObject.FindGameObjectsWithTag ("TOILET1_TAG");	
			break;
		case 45:
			release = GameObject.FindGameObjectsWithTag ("VENDING1_TAG");	
			break;
		case 46:
			release = GameObject.FindGameObjectsWithTag ("AQUARIUM4_TAG");	
			break;
		case 47:
			release = GameObject.FindGameObjectsWithTag ("BILLBOARD4_TAG");	
			break;
		case 48:
			release = GameObject.FindGameObjectsWithTag ("CASINO4_TAG");	
			break;
		case 49:
			release = GameObject.FindGameObjectsWithTag ("ATM1_TAG");	
			break;
		case 50:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD2_TAG");	
			break;
		case 51:
			release = GameObject.FindGameObjectsWithTag ("ELECTRO2_TAG");	
			break;
		}

		// Full only when every shop of the type is full; one with room is enough to go.
		foreach (GameObject r in release) {
			if (!r.gameObject.transform.GetComponent<ShopCtrl> ().GetFull()) {
				return false;
			}
		}

		// Also reached when no building of the type is placed, since the loop then runs zero times
		// and the type counts as full.
		return true;
	}

	/// <summary>
	/// Matching elevators are keyed 0..n-1, and Random.Range(0, n) picks one of those keys. With no
	/// elevator on the floor the dictionary is empty, ContainsKey fails, and null is returned.
	/// </summary>
	public virtual GameObject GetElevator(int floorcount){		//엘리베이터 for문으로 있는곳 찾아준다....왜 만듬?
		GameObject[] elevators;
		System.Collections.Generic.Dictionary<int, GameObject> holdderelevator = new System.Collections.Generic.Dictionary<int, GameObject> ();
		int elvcount = 0;

		elevators = GameObject.FindGameObjectsWithTag ("ELEV_TAG");	
		foreach(GameObject r in elevators)
		{
			if(r.gameObject.transform.GetComponent<CubeCtrl>().floor == floorcount)
			{
				holdderelevator.Add ( elvcount, r.gameObject);
				elvcount++;
			}
		}

		int ARRAYSTART = 0;
		int ARRAYMAX = holdderelevator.Count;
		int pick = UnityEngine.Random.Range(ARRAYSTART, ARRAYMAX);

		if (holdderelevator.ContainsKey (pick)) {
			return holdderelevator [pick].gameObject; 
		} else
			return null;
	}

	/// <summary>
	/// Uses the same selection as GetElevator: a random elevator whose CubeCtrl floor equals
	/// floorcount, or null if that floor has none.
	/// </summary>
	public virtual GameObject GetNearElevator(Vector3 point, int floorcount){		//가까운 엘리베이터를 찾아준다

		GameObject[] elevators;
		System.Collections.Generic.Dictionary<int, GameObject> holdderelevator = new System.Collections.Generic.Dictionary<int, GameObject> ();
		int elvcount = 0;

		elevators = GameObject.FindGameObjectsWithTag ("ELEV_TAG");	
		foreach(GameObject r in elevators)
		{
			if(r.gameObject.transform.GetComponent<CubeCtrl>().floor == floorcount)
			{
				holdderelevator.Add ( elvcount, r.gameObject);
				elvcount++;
			}
		}

		int ARRAYSTART = 0;
		int ARRAYMAX = holdderelevator.Count;
		int pick = UnityEngine.Random.Range(ARRAYSTART, ARRAYMAX);

		if (holdderelevator.ContainsKey (pick)) {
			return holdderelevator [pick].gameObject; 
		} else
			return null;
	}

	/// <summary>
	/// Shares its code-to-tag table with IsFull and NPCSetDestination. A change to the mapping has
	/// to be made in all three switches to keep them agreeing.
	/// </summary>
	public virtual GameObject ResearchNPCDest(int code){
		GameObject[] release = null;

		switch (code) {
		case 1:
			release = GameObject.FindGameObjectsWithTag ("LOBBY_TAG");	
			break;
		case 2:
			release = GameObject.FindGameObjectsWithTag ("ELEV_TAG");
			break;
		case 3:
			release = GameObject.FindGameObjectsWithTag ("FLOOR_TAG");	
			break;
		case 4:
			release = GameObject.FindGameObjectsWithTag ("HOTELROOM2_TAG");	
			break;
		case 5:
			release = GameObject.FindGameObjectsWithTag ("CAPSULE1_TAG");	
			break;
		case 6:
			release = GameObject.FindGameObjectsWithTag ("OFFICE2_TAG");	
			break;
		case 7:
			release = GameObject.FindGameObjectsWithTag ("OFFICE3_TAG");	
			break;
		case 8:
			release = GameObject.FindGameObjectsWithTag ("CANDY1_TAG");	
			break;
		case 9:
			release = GameObject.FindGameObjectsWithTag ("COMBINI2_TAG");	
			break;
		case 10:
			release = GameObject.FindGameObjectsWithTag ("COMBINI4_TAG");	
			break;
		case 11:
			release = GameObject.FindGameObjectsWithTag ("CAFE2_TAG");	
			break;
		case 12:
			release = GameObject.FindGameObjectsWithTag ("CAFE4_TAG");	
			break;
		case 13:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD4_TAG");	
			break;
		case 14:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT2_TAG");	
			break;
		case 15:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT3_TAG");	
			break;
		case 16:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT4_TAG");	
			break;
		case 17:
			release = GameObject.FindGameObjectsWithTag ("CLOTH2_TAG");	
			break;
		case 18:
			release = GameObject.FindGameObjectsWithTag ("ARCADE4_TAG");	
			break;
		case 19:
			release = GameObject.FindGameObjectsWithTag ("SUITROOM4_TAG");	
			break;
		case 20:
			release = GameObject.FindGameObjectsWithTag ("FASHION2_TAG");	
			break;
		case 21:
			release = GameObject.FindGameObjectsWithTag ("CLOTH4_TAG");	
			break;
		case 22:
			release = GameObject.FindGameObjectsWithTag ("JAPANESE2_TAG");	
			break;
		case 23:
			release = GameObject.FindGameObjectsWithTag ("BOOKSTORE2_TAG");	
			break;
		case 24:
			release = GameObject.FindGameObjectsWithTag ("GAME4_TAG");	
			break;
		case 25:
			release = GameObject.FindGameObjectsWithTag ("BANK4_TAG");	
			break;
		case 26:
			release = GameObject.FindGameObjectsWithTag ("RECORDS4_TAG");	
			break;
		case 27:
			release = GameObject.FindGameObjectsWithTag ("THEATER4_TAG");	
			break;
		case 28:
			release = GameObject.FindGameObjectsWithTag ("GYM4_TAG");	
			break;
		case 29:
			release = GameObject.FindGameObjectsWithTag ("ELECTROSHOP4_TAG");	
			break;
		case 30:
			release = GameObject.FindGameObjectsWithTag ("SUB4_TAG");	
			break;
		case 31:
			release = GameObject.FindGameObjectsWithTag ("DRUG2_TAG");	
			break;
		case 32:
			release = GameObject.FindGameObjectsWithTag ("DRUG4_TAG");	
			break;
		case 33:
			release = GameObject.FindGameObjectsWithTag ("DENTAL2_TAG");	
			break;
		case 34:
			release = GameObject.FindGameObjectsWithTag ("HOSPITAL2_TAG");	
			break;
		case 35:
			release = GameObject.FindGameObjectsWithTag ("CLEAN1_TAG");	
			break;
		case 36:
			release = GameObject.FindGameObjectsWithTag ("CLEAN2_TAG");	
			break;
		case 37:
			release = GameObject.FindGameObjectsWithTag ("CLEAN3_TAG");	
			break;
		case 38:
			release = GameObject.FindGameObjectsWithTag ("CLEAN4_TAG");	
			break;
		case 39:
			release = GameObject.FindGameObjectsWithTag ("SECURITY1_TAG");	
			break;
		case 40:
			release = GameObject.FindGameObjectsWithTag ("SECURITY2_TAG");	
			break;
		case 41:
			release = GameObject.FindGameObjectsWithTag ("SECURITY3_TAG");	
			break;
		case 42:
			release = GameObject.FindGameObjectsWithTag ("SECURITY4_TAG");	
			break;
		case 43:
			release = GameObject.FindGameObjectsWithTag ("LOUNGE1_TAG");	
			break;
		case 44:
			release = GameObject.FindGameObjectsWithTag ("TOILET1_TAG");	
			break;
		case 45:
			release = GameObject.FindGameObjectsWithTag ("VENDING1_TAG");	
			break;
		case 46:
			release = GameObject.FindGameObjectsWithTag ("AQUARIUM4_TAG");	
			break;
		case 47:
			release = GameObject.FindGameObjectsWithTag ("BILLBOARD4_TAG");	
			break;
		case 48:
			release = GameObject.FindGameObjectsWithTag ("CASINO4_TAG");	
			break;
		case 49:
			release = GameObject.FindGameObjectsWithTag ("ATM1_TAG");	
			break;
		case 50:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD2_TAG");	
			break;
		case 51:
			release = GameObject.FindGameObjectsWithTag ("ELECTRO2_TAG");	
			break;
		}
		// With three objects tagged, the keys are 0, 1 and 2, and Range(0, 3) returns one of them.
		System.Collections.Generic.Dictionary<int, GameObject> askdict = new System.Collections.Generic.Dictionary<int, GameObject> ();
		int count = 0;

		foreach (GameObject r in release) {
			askdict.Add ( count, r.gameObject);
			count++;
		}

		int ARRAYSTART = 0;
		int ARRAYMAX = askdict.Count;
		// The upper bound is exclusive, so pick is always a valid key unless the set is empty.
		int pick = UnityEngine.Random.Range(ARRAYSTART, ARRAYMAX);

		if (askdict.ContainsKey (pick)) {
			return askdict [pick].gameObject; 
		} else 
			return null;
		
	}			//다음레벨 목적지를 설정한다.


	/// <summary>
	/// Returns the first object that FindGameObjectsWithTag gives for the index's tag, or null when
	/// none is placed. Unlike ResearchNPCDest, no random choice is made. index must be 1 to 51 so
	/// that release is set.
	/// </summary>
	public virtual GameObject NPCSetDestination( int index ) {
		GameObject[] release = null;

		switch (index) {
		case 1:
			release = GameObject.FindGameObjectsWithTag ("LOBBY_TAG");	
			break;
		case 2:
			release = GameObject.FindGameObjectsWithTag ("ELEV_TAG");
			break;
		case 3:
			release = GameObject.FindGameObjectsWithTag ("FLOOR_TAG");	
			break;
		case 4:
			release = GameObject.FindGameObjectsWithTag ("HOTELROOM2_TAG");	
			break;
		case 5:
			release = GameObject.FindGameObjectsWithTag ("CAPSULE1_TAG");	
			break;
		case 6:
			release = GameObject.FindGameObjectsWithTag ("OFFICE2_TAG");	
			break;
		case 7:
			release = GameObject.FindGameObjectsWithTag ("OFFICE3_TAG");	
			break;
		case 8:
			release = GameObject.FindGameObjectsWithTag ("CANDY1_TAG");	
			break;
		case 9:
			release = GameObject.FindGameObjectsWithTag ("COMBINI2_TAG");	
			break;
		case 10:
			release = GameObject.FindGameObjectsWithTag ("COMBINI4_TAG");	
			break;
		case 11:
			release = GameObject.FindGameObjectsWithTag ("CAFE2_TAG");	
			break;
		case 12:
			release = GameObject.FindGameObjectsWithTag ("CAFE4_TAG");	
			break;
		case 13:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD4_TAG");	
			break;
		case 14:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT2_TAG");	
			break;
		case 15:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT3_TAG");	
			break;
		case 16:
			release = GameObject.FindGameObjectsWithTag ("RESTORANT4_TAG");	
			break;
		case 17:
			release = GameObject.FindGameObjectsWithTag ("CLOTH2_TAG");	
			break;
		case 18:
			release = GameObject.FindGameObjectsWithTag ("ARCADE4_TAG");	
			break;
		case 19:
			release = GameObject.FindGameObjectsWithTag ("SUITROOM4_TAG");	
			break;
		case 20:
			release = GameObject.FindGameObjectsWithTag ("FASHION2_TAG");	
			break;
		case 21:
			release = GameObject.FindGameObjectsWithTag ("CLOTH4_TAG");	
			break;
		case 22:
			release = GameObject.FindGameObjectsWithTag ("JAPANESE2_TAG");	
			break;
		case 23:
			release = GameObject.FindGameObjectsWithTag ("BOOKSTORE2_TAG");	
			break;
		case 24:
			release = GameObject.FindGameObjectsWithTag ("GAME4_TAG");	
			break;
		case 25:
			release = GameObject.FindGameObjectsWithTag ("BANK4_TAG");	
			break;
		case 26:
			release = GameObject.FindGameObjectsWithTag ("RECORDS4_TAG");	
			break;
		case 27:
			release = GameObject.FindGameObjectsWithTag ("THEATER4_TAG");	
			break;
		case 28:
			release = GameObject.FindGameObjectsWithTag ("GYM4_TAG");	
			break;
		case 29:
			release = GameObject.FindGameObjectsWithTag ("ELECTROSHOP4_TAG");	
			break;
		case 30:
			release = GameObject.FindGameObjectsWithTag ("SUB4_TAG");	
			break;
		case 31:
			release = GameObject.FindGameObjectsWithTag ("DRUG2_TAG");	
			break;
		case 32:
			release = GameObject.FindGameObjectsWithTag ("DRUG4_TAG");	
			break;
		case 33:
			release = GameObject.FindGameObjectsWithTag ("DENTAL2_TAG");	
			break;
		case 34:
			release = GameObject.FindGameObjectsWithTag ("HOSPITAL2_TAG");	
			break;
		case 35:
			release = GameObject.FindGameObjectsWithTag ("CLEAN1_TAG");	
			break;
		case 36:
			release = GameObject.FindGameObjectsWithTag ("CLEAN2_TAG");	
			break;
		case 37:
			release = GameObject.FindGameObjectsWithTag ("CLEAN3_TAG");	
			break;
		case 38:
			release = GameObject.FindGameObjectsWithTag ("CLEAN4_TAG");	
			break;
		case 39:
			release = GameObject.FindGameObjectsWithTag ("SECURITY1_TAG");	
			break;
		case 40:
			release = GameObject.FindGameObjectsWithTag ("SECURITY2_TAG");	
			break;
		case 41:
			release = GameObject.FindGameObjectsWithTag ("SECURITY3_TAG");	
			break;
		case 42:
			release = GameObject.FindGameObjectsWithTag ("SECURITY4_TAG");	
			break;
		case 43:
			release = GameObject.FindGameObjectsWithTag ("LOUNGE1_TAG");	
			break;
		case 44:
			release = GameObject.FindGameObjectsWithTag ("TOILET1_TAG");	
			break;
		case 45:
			release = GameObject.FindGameObjectsWithTag ("VENDING1_TAG");	
			break;
		case 46:
			release = GameObject.FindGameObjectsWithTag ("AQUARIUM4_TAG");	
			break;
		case 47:
			release = GameObject.FindGameObjectsWithTag ("BILLBOARD4_TAG");	
			break;
		case 48:
			release = GameObject.FindGameObjectsWithTag ("CASINO4_TAG");	
			break;
		case 49:
			release = GameObject.FindGameObjectsWithTag ("ATM1_TAG");	
			break;
		case 50:
			release = GameObject.FindGameObjectsWithTag ("FASTFOOD2_TAG");	
			break;
		case 51:
			release = GameObject.FindGameObjectsWithTag ("ELECTRO2_TAG");	
			break;
		}

		foreach (GameObject r in release) {
			return r.gameObject;
		}

		return null;

	}
	/// <summary>
	/// True only when the id is a code loaded into types. Unknown ids are logged as errors and give
	/// false.
	/// </summary>
	public virtual bool CanBuildBuilding( int buildingTypeId ) {
		if( types.ContainsKey( buildingTypeId ) ) {
		} else {
			Debug.LogError("Unknown building id: "+buildingTypeId);
			return false;
		}
		return true;
	}

	/// <summary>
	/// This overload returns true for any NPCCtrl passed.
	/// </summary>
	public virtual bool CanBuildBuilding( NPCCtrl building ) {

		return true;
	}

	/// <summary>
	/// Spawns the prefab at the prefab's own position, not m_pos. It initialises the NPC with the
	/// type data for data.code, which is null if that code was never loaded, and tracks it in
	/// NPCInProgress rather than NPCList.
	/// </summary>
	public virtual void CreateAndLoadNPC( NPCData data ) {
		GameObject npcObj = Instantiate (NPCPrefab);
		NPCCtrl npc = npcObj.GetComponent<NPCCtrl>();
		npc.Init( GetNPCTypeData( data.code ) );
		NPCInProgress.Add( npc );
	}
											

	public virtual void LoadNPCDataFromResource(String dataFile, bool skipDuplicates) {
		// The loader is created on first use and reused for every later file.
		if( loader == null ) {
			loader = new Loader<NPCData>();
		}

		System.Collections.Generic.List<NPCData> onedata = loader.Load(dataFile);

		foreach(NPCData data in onedata ) {
			try {
				// Dictionary.Add throws on a code already present. With skipDuplicates the first
				// entry loaded for that code is kept; otherwise the exception is rethrown and the
				// file's remaining entries are not added.
				types.Add( data.code, data );	
			} catch(Exception e) {
				if(! skipDuplicates ) {
					throw e;
				}
			}
		}
	}



	/// <summary>
	/// Returns null for a code that was never loaded, so callers must handle a missing type.
	/// </summary>
	public virtual NPCData GetNPCTypeData(int id) {
		if( types.ContainsKey( id ) ) {
			return types[ id ];
		}

		return null;
	}

	public virtual int GetNPCDataCount() {
		return types.Count();
	}



}
