using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Seats visiting NPCs in this building's spots or its elevator, and runs the construction timer
/// and shutter. Passtime is saved at random 6 to 11 second intervals.
/// </summary>
public class ShopCtrl : MonoBehaviour {

    /// <summary>
    /// Keyed by NPC index, so one NPC is held at most once. It is created in Start.
    /// </summary>
    public Dictionary<int, GameObject> NPCStack;

    public float constMaxTime = 5;
    public int BuildSize;

    public bool bFull = false;
    public bool bStop = false;
    public bool bOut = false;    
    public int nCubeIndex = -1;



    public GameObject ElevatorObj;
    public float constTime;
    Vector3 tmpp = new Vector3(0,1,1.02f);
    Vector3 shutterEndScale = new Vector3(0.5f,0.5f,0);

    public GameObject Shutter,Shutter2;
    public float passtime;


    public float savingtrem;
    public float saverandomtime;


    /// <summary>
    /// A BuildSize of 8 marks an elevator building, which is one spot, so it always answers with
    /// Spot_Behav[0]. Otherwise it returns 0 when no spot holds this NPC.
    /// </summary>
    public int GetBehav(int NPCIndex) // NPC가 지어진 건물에서 가지고 있는 동작을 return함
    {

        //건물이 구역별로 분리가 되어있다.

        if (BuildSize != 8)
        {

            for (int iter = 0; iter < this.BuildSize; iter++) //스팟의 크기만큼만 반복문을 돌림
            {
                if (this.gameObject.transform.GetComponent<CubeCtrl>().Spot_index[iter] == NPCIndex) //NPC의 인덱스값이 해당 스팟의 인덱스와 같으면
                {
                    return this.gameObject.transform.GetComponent<CubeCtrl>().Spot_Behav[iter]; // NPC에게 동작을 리턴함
                }
            }
        }


        else // 건물크기가 8이면(엘리베이터에 NPC를 넣어야하기때문에 8이다) 전체가 하나의 스팟임 다르게 처리해줘야함
        {
            return this.gameObject.transform.GetComponent<CubeCtrl>().Spot_Behav[0];

        }


        return 0; //건물의 NPC의 동작지정 실패 => 항상 floor로 가서 대기함
    }


    /// <summary>
    /// Returns the spot position to walk to. Vector3.zero means the NPC was not seated. Spot_index
    /// 0 marks an empty spot.
    /// </summary>
    public Vector3 AddNPC(int NPCIndex, GameObject NPCPref) //건물에 NPC가 들어가면 호출되어서 건물의 스팟에 해당 NPC의 정보가 들어감
    {

        //건물이 구역별로 분리가 되어있다.
        if (BuildSize != 8)
        {
            //빌딩의 크기가 8이 아니면 대부분의 건물에서 해당
            if (NPCStack.Count < BuildSize) //건물의 수용구역에 NPC의 수가 건물의 수용능력 미만이면
            {

                // Only the first empty spot is used. If the NPC is already stored, it returns zero
                // there and does not look further.
                for (int iter = 0; iter < BuildSize; iter++)
                {
                    if (this.gameObject.transform.GetComponent<CubeCtrl>().Spot_index[iter] == 0) //비어있는 구역을 찾아서 나눔
                    {

                        if (!(NPCStack.ContainsKey(NPCIndex)))
                        {
                            NPCStack.Add(NPCIndex, NPCPref); //NPC의 정보를 저장하는 딕셔너리에 NPC의 정보를 저장한다
                            this.gameObject.transform.GetComponent<CubeCtrl>().Spot_index[iter] = NPCIndex; //해당 스팟의 NPC 인덱스도 지정해준다.
                            if (BuildSize == 8)
                            {
                                this.GetInElevator();
                            }

                            return this.gameObject.transform.GetComponent<CubeCtrl>().Spot[iter].transform.position;// NPC가 대기하는 스팟의 위치를 리턴한다.
                        }

                        return Vector3.zero; //건물의 대기구역에 NPC의 정보가 저장실패하면 NPC에게 이상한 곳으로 가고있을것임
                    }
                }
            }

            // Reached when no spot was taken. A full count marks the building full.
            if (NPCStack.Count == BuildSize) // 건물의 밀도가 최대면
            {
                if (BuildSize == 8)
                {
                    this.GetInElevator();
                }
                this.bFull = true; // 건물에 대기시간이 지정됨
                return Vector3.zero; //NPC에게 건물에 못들어가고 산책하라는 뜻으로 Vector3.zero를 줌
            }
        }//8이아닐때의 if

        //빌딩의 크기가 8이고, 엘리베이터인 빌딩만 해당
        else
        {
           
            if (!(NPCStack.ContainsKey(NPCIndex)))
            {
                    NPCStack.Add(NPCIndex, NPCPref); //NPC의 정보를 저장하는 딕셔너리에 NPC의 정보를 저장한다
                    if (BuildSize == 8)
                    {
                        this.GetInElevator();
                    }

                    // The integer Random.Range excludes its upper bound, so nSpawn is 0 to 6.
                    int nSpawn = Random.Range(0, 7); //스폰되는 배열의 범위를 랜덤으로 결정하고 NPC에게 넘겨준다
                    return this.gameObject.transform.GetComponent<CubeCtrl>().Spot[nSpawn].transform.position;// NPC가 대기하는 스팟의 위치를 리턴한다.
            }

            return Vector3.zero;
        }

        return Vector3.zero; //건물의 대기구역 인원이 가득찻다면 밖으로 나가라는 신호
    }

    public void GetInElevator()
    {
        if (this.gameObject.transform.GetComponent<ElevatorCtrl>().mElvState == ElevatorCtrl.ElvState.ELEV_READY) //대기상태인 엘리베이터에 타면
        { // 대기상태인 엘리베이터 문을 열어준다.
            this.gameObject.transform.GetComponent<ElevatorCtrl>().SetElvState(ElevatorCtrl.ElvState.ELEV_OPEN);
        }
    }


    /// <summary>
    /// Clears every spot that holds this index, then lifts the full state once the count drops
    /// below capacity.
    /// </summary>
    public void RemoveNPC(int NPCindex)
    { //건물의 수용구역에서 NPC의 정보를 삭제함
        NPCStack.Remove(NPCindex);
        if (BuildSize != 8) //엘리베이터는 스팟을 비울 필요 없음
        {
            //빌딩의 크기가 8이 아니고 엘리베이터가 아닌 건물에만 해당
            for (int iter = 0; iter < BuildSize; iter++) 
            {
                if ((this.gameObject.transform.GetComponent<CubeCtrl>().Spot_index[iter]) == (NPCindex)) //NPC의 인덱스값이랑 스팟의 인덱스값이 같으면
                {
                    this.gameObject.transform.GetComponent<CubeCtrl>().Spot_index[iter] = 0; //스팟 인덱스값을 0으로 만들어줌(비어있는 상태)
                }
            }
        }



        if (NPCStack.Count < BuildSize) // NPC의 수가 건물 수용능력 미만이면 가득찬 상태를 해제한다.
        {
            this.bFull = false;
        }
    }


    public void SetFull(bool Full)
    {
        bFull = Full;
    }

    public bool GetFull()
    {
        return bFull;
    }
	// Use this for initialization
	void Start () {
    NPCStack = new Dictionary<int, GameObject>(); //건물마다 NPC의 정보를 저장할 딕셔너리를 생성함


    // If the saved Passtime already reached constMaxTime, the shutter is hidden at once with no
    // shrink animation.
    if (Manager<CubeManager>.GetInstance().CubeList[this.gameObject.transform.GetComponent<CubeCtrl>().OnlyIndex].
        GetComponent<CubeData>().Passtime >= constMaxTime)
    {
        Shutter.gameObject.SetActive(false);
        SetFull(false);
        this.gameObject.transform.GetComponent<CubeCtrl>().bConst = false;
    }

    // The integer overload gives 6 to 11 seconds until the first save.
    saverandomtime = Random.Range(6,12);
	}
	
	// Update is called once per frame
	void Update () {

        // Nothing runs once this tile's Onlyindex is gone from CubeList.
        if (Manager<CubeManager>.GetInstance().CubeList.ContainsKey(this.gameObject.transform.GetComponent<CubeCtrl>().OnlyIndex))
        {

            if (gameObject.transform.GetComponent<CubeCtrl>().bStop == true)
            {
                bStop = true;
            }
            if (gameObject.transform.GetComponent<CubeCtrl>().bOut == true)
            {
                bOut = true;
            }

            // Passtime is exactly 0 only before the first increment below, so this marks the
            // building full when construction starts.
            if (Manager<CubeManager>.GetInstance().CubeList[this.gameObject.transform.
            GetComponent<CubeCtrl>().OnlyIndex].GetComponent<CubeData>().Passtime == 0.0f)
            {
                SetFull(true);
            }

            // Time is scaled by game speed. At speed 2, a 5 second construction ends after 2.5
            // seconds of Unity time.
            Manager<CubeManager>.GetInstance().CubeList[this.gameObject.transform.
            GetComponent<CubeCtrl>().OnlyIndex].GetComponent<CubeData>().Passtime += Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;


            passtime = Manager<CubeManager>.GetInstance().CubeList[this.gameObject.transform.
            GetComponent<CubeCtrl>().OnlyIndex].GetComponent<CubeData>().Passtime;


            // Before tutorial step 43, the local passtime is forced to the maximum, so
            // construction ends and that value is what gets saved. The stored Passtime keeps
            // growing.
            if (Manager<TutorialMgr>.GetInstance().nTutorialStep < 43)
            {
                passtime = constMaxTime;
            }


            // This uses deltaTime without GameSpeed, so the save interval does not change with
            // game speed.
            savingtrem += Time.deltaTime;



            if (savingtrem >= saverandomtime)
            {
                Manager<DataMgr>.GetInstance().SaveConstTime(this.gameObject.transform.GetComponent<CubeCtrl>().
                OnlyIndex, passtime);

                savingtrem = 0.0f;
                saverandomtime = Random.Range(6, 12);
            }





            // The shutter scale slerps toward shutterEndScale, whose z is 0, at a factor of
            // deltaTime*GameSpeed*6. That is 0.1 per frame at 60 fps and speed 1. Below 0.01 the
            // shutter hides and bConst is cleared on both CubeData and CubeCtrl, which ends this
            // block.
            if (passtime >= constMaxTime && this.gameObject.transform.GetComponent<CubeCtrl>().bConst)
            {
                if (Shutter != null)
                {
                    if (Shutter.transform.localScale.z > 0.01f)
                    {
                        Shutter.transform.localScale = Vector3.Slerp(Shutter.transform.localScale, shutterEndScale, Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed * 6);

                    }

                    else
                    {                
                         
                        Shutter.gameObject.SetActive(false);
                        SetFull(false);
                        Manager<CubeManager>.GetInstance().CubeList[this.gameObject.transform.GetComponent<CubeCtrl>().OnlyIndex].
                            GetComponent<CubeData>().bConst = false;
                        this.gameObject.transform.GetComponent<CubeCtrl>().bConst = false;
                    }


                }


                // Shutter2 only shrinks and hides. The full state and bConst follow Shutter alone.
                if (Shutter2 != null)
                {
                    if (Shutter2.transform.localScale.z > 0.01f)
                    {
                        Shutter2.transform.localScale = Vector3.Slerp(Shutter2.transform.localScale, shutterEndScale, Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed * 6);

                    }
                    else
                    {
                        Shutter2.gameObject.SetActive(false);

                    }
                }
            }
        }
	}
}
