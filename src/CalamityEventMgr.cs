/*
 * Loads calamity event records from the listed data files into a dictionary keyed by record code,
 * then serves lookups and a count from it. SetFireEvnet uses that table: it picks a number of fire
 * rounds from how many cubes the user has linked, and in each round picks a random non-burning
 * town or coast cube. It marks that cube burning, spawns a fire object sized to it, and adds the
 * debuffs of matching fire records. OffFireEvent destroys every active object tagged FIRE. Init
 * must run first, since it creates the dictionary the other methods read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//재난 이벤트 데이타 저장소
public class CalamityEventMgr : Manager<CalamityEventMgr>
{
    #region Serializable Fields
    public List<string> CalamityEventDataFiles;     //읽어들이기위한 파일의 이름
    /// <summary>
    /// Keyed by each record's Code; a repeated code throws during loading unless duplicates are
    /// skipped.
    /// </summary>
    protected Dictionary<int, CalamityEventData> types;   //재난의 종류 <재난 코드, 재난 데이타>
    protected Loader<CalamityEventData> loader;         //불러오기

    public GameObject[] Fire;
    #endregion



    private void Start()
    {

    }

    private void Update()
    {
    }

    //재난의 코드별 데이타를 파싱
    protected override void Init()
    {
        // A fresh dictionary is made on each Init, so records loaded before are dropped.
        this.types = new Dictionary<int, CalamityEventData>();

        Debug.Log("스트립트 초기화 : CalamityEventData");

        if (this.CalamityEventDataFiles != null)                //CalamityEventDataFiles : 읽어들일 파일의 정보를 담기 위한 list
        {
            foreach (string dataFile in this.CalamityEventDataFiles)
            {
                // skipDuplicates is false here, so a code repeated within or across files rethrows
                // and stops Init before initialised is set.
                this.LoadEventDataFromResource(dataFile, false);
            }
        }
        this.initialised = true;
    }
    /// <summary>
    /// Returns true only when the calamity table holds a record with this code.
    /// </summary>
    public virtual bool CanBuildBuilding(int buildingTypeId)
    {
        if (this.types.ContainsKey(buildingTypeId))
        {
            return true;
        }
        return false;
    }

    public virtual void LoadEventDataFromResource(string dataFile, bool skipDuplicates)
    {
        if (this.loader == null)
        {
            // Created once and reused for every file loaded afterwards.
            this.loader = new Loader<CalamityEventData>();
        }
        List<CalamityEventData> types = this.loader.Load(dataFile);
        foreach (CalamityEventData type in types)
        {
            try
            {
                // Dictionary.Add throws on a key already present; when duplicates are skipped, the
                // first record with that code is kept.
                this.types.Add(type.Code, type);                //Code : 재난 데이타의 코드
            }
            catch (Exception ex)
            {
                if (!skipDuplicates)
                {
                    throw ex;
                }
            }
        }
    }
    //재난 데이타들중 특정 코드의 데이타를 반환
    public virtual CalamityEventData GetEventTypeData(int id)
    {
        if (this.types.ContainsKey(id))
        {
            return this.types[id];
        }

        // Unknown codes give null, so callers must check before reading fields.
        return null;
    }

    //재난 데이타의 갯수
    public virtual int GetCount()
    {
        return this.types.Count();
    }

    ///////////////화재 이벤트///////////////

    //화재 이펙트 오프 (cube 삭제시 호출 필요)
    public virtual void OffFireEvent()
    {
        // Only active objects are found, so a fire that has been deactivated stays in the scene.
        GameObject[] fires = GameObject.FindGameObjectsWithTag("FIRE");
        foreach (GameObject fire in fires)
        { Destroy(fire); };
    }


    // 압사
    public virtual void SetPressionEvent(int type)                                                                                  //일단 지금은 사용안함
    {
    }




    public virtual void SetFireEvnet()
    {

        //건물 리스트 건물 적용 조건
        int nextKey = 0;
        int firstKey = 0;
        int candidateCount = 0;
        int fireCount = 0;

        bool debuffAdded = false;

        Dictionary<int, GameObject> Link_CubeList = new Dictionary<int, GameObject>();



        //링크된 큐브가 몇갠지 파악


        if (UserInfo.GetInstance().LinkedObj.Count < 11)
        {
            // Fewer than 11 linked cubes give one fire, 11 to 20 give two, and 21 or more give
            // three.
            fireCount = 1;
        }
        else if (UserInfo.GetInstance().LinkedObj.Count >= 11 && UserInfo.GetInstance().LinkedObj.Count < 21)
        {
            fireCount = 2;
        }
        else if (UserInfo.GetInstance().LinkedObj.Count >= 21)
        {
            fireCount = 3;
        }
        else
        {
            fireCount = 4;
        }

        for (int Cnt = 0; Cnt < fireCount; Cnt++)
        {
            // Each round lists anew the town or coast tiles that are not already burning, keyed
            // from 0, so a tile set on fire in an earlier round is not picked again.
            Link_CubeList.Clear();
            nextKey = 0;
            foreach (GameObject link in UserInfo.GetInstance().LinkedObj)
            {
                //도시또는 해안부락일 떄
                if (link.transform.gameObject.GetComponent<CubeCtrl>().type == 1 || 
                    link.transform.gameObject.GetComponent<CubeCtrl>().type == 2
                    )
                {
                    if (!link.transform.gameObject.GetComponent<CubeCtrl>().bFire)
                    {
                        Link_CubeList.Add(nextKey, link.gameObject);
                        nextKey++;
                    }
                }
            }

            int Rndvalue;
            Vector3 CalamityPos;
            CalamityPos = new Vector3();

            candidateCount = Link_CubeList.Count;
            // The int overload excludes the upper bound, so with 4 candidates the key is 0 to 3;
            // with no candidates the key is absent and the round does nothing.
            Rndvalue = UnityEngine.Random.Range(firstKey, candidateCount);

            if (Link_CubeList.ContainsKey(Rndvalue))
            {
                CalamityPos = Link_CubeList[Rndvalue].gameObject.transform.position;
                CalamityPos.y -= 0.375f;
                CalamityPos.z = -1;


                // Only codes 0 through count minus one are tried: with three records coded 1, 2
                // and 3, only codes 1 and 2 are checked. A fire object is spawned for each
                // matching record, so several matches put several fires on the same cube.
                for (int i = 0; i < GetCount(); i++)                                //재난 데이타 개수만큼 루프
                {
                    if (types.ContainsKey(i))                                       //i번째 코드의 재난 데이타가 있으면
                    {
                        if (UserInfo.GetInstance().Rank >= types[i].GetLvMIn && UserInfo.GetInstance().Rank <= types[i].GetLvMax)   // 유저의 랭크가 재난 발동범위 안에 있는지
                        {
                            if (types[i].Effect == Define.Event_Fire)                                                // 재난 이벤트 타입이 화재인지 <Effect:재난 건물 효과>
                            {
                                int BuildSize = Link_CubeList[Rndvalue].GetComponent<CubeCtrl>().x_size;                                //건물사이즈
                                // Setting bFire keeps this cube out of the candidate list built in
                                // later rounds.
                                Link_CubeList[Rndvalue].GetComponent<CubeCtrl>().bFire = true;
                                GameObject CalamityFire;                                                                            //재난 화재 이펙트 및 오브젝트
                                // The prefab is chosen by x_size minus one: a cube of size 1 uses
                                // Fire[0], size 3 uses Fire[2], so Fire needs at least as many
                                // entries as the largest size.
                                CalamityFire = Instantiate(Fire[BuildSize - 1]);                                                    // 건물의 x_size에 맞는 화재 이미지 사이즈를 가짐
                                CalamityFire.transform.localPosition = CalamityPos;                                                 // 불 위치 설정
                                // 재난 데이타 안에 debuff 있으면, Link_CubeList[Rndvalue] cube에 버프 추가
                                if (types[i].DeBuff1 != 0)
                                {
                                    // Each nonzero debuff code is looked up in BuffMgr and added
                                    // to the cube along with the record's Effect and EventEnergy.
                                    BuffData debuff = BuffMgr.GetInstance().GetBuffTypeData(types[i].DeBuff1);
                                    Link_CubeList[Rndvalue].gameObject.GetComponent<CubeCtrl>().AddBuff(types[i].Effect, debuff.BuffType, debuff.ValueType, debuff.ValueNum, types[i].EventEnergy);
                                    debuffAdded = true;
                                }
                                if (types[i].DeBuff2 != 0)
                                {
                                    BuffData debuff = BuffMgr.GetInstance().GetBuffTypeData(types[i].DeBuff2);
                                    Link_CubeList[Rndvalue].gameObject.GetComponent<CubeCtrl>().AddBuff(types[i].Effect, debuff.BuffType, debuff.ValueType, debuff.ValueNum, types[i].EventEnergy);
                                    debuffAdded = true;
                                }
                                if (types[i].DeBuff3 != 0)
                                {
                                    BuffData debuff = BuffMgr.GetInstance().GetBuffTypeData(types[i].DeBuff3);
                                    Link_CubeList[Rndvalue].gameObject.GetComponent<CubeCtrl>().AddBuff(types[i].Effect, debuff.BuffType, debuff.ValueType, debuff.ValueNum, types[i].EventEnergy);
                                    debuffAdded = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        // One alarm is pushed for the whole call, and only when at least one debuff was added.
        if (debuffAdded == true)
        {
            Manager<ReportAlarm>.GetInstance().PushAlarm(0, Manager<StringMgr>.GetInstance().GetString(3503));
        }
    }

}
