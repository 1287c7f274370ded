/*
 * Keeps the state of one placed block: costs, cleanliness, disaster flags, timed buffs and links
 * to the blocks above and below. Each frame, Update first looks up the CubeManager cells at
 * OnlyIndex plus and minus one and stores their building objects in LinkObj when their nCode is 2,
 * then calls CheckBuff. CheckBuff counts down the buffs that AddBuff appended, sums their flat and
 * percent effects, and rebuilds CostNumNow and CostNumExpNow from CostNum. Expired buffs clear
 * their flags and go through RemoveBuff. GetDestElevator reads the stored links back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeCtrl : MonoBehaviour {
    
    public GameObject[] Spot;
    public int [] Spot_index;
    public int [] Spot_Behav;
    public int index;
    public int OnlyIndex;//블록이 가질 고유값
    public int Level=1;
    public int floor;
    public int Happy;
    public int MaxClean;
    public int NowClean;
    public int RepairCost;
    public int CostNum, CostTime;//  건설비용, 건설시간
    public int PersonCharge;//1인당 Cleaner의 청소량
    public int x_size;//블록의 가로길이
    public string stName;
    public bool bConst;//현재 건설중인가
    //for 엘리베이터 및 계단, 엘리베이터 및 계단 사이 연결
    public int code; // 1 엘리베이터 2 계단
    public GameObject LeftColl;//왼쪽 커서 처음 빌드하는 블록
    public GameObject RightColl;//오른쪽 커서 처음 빌드하는 블록
    public GameObject[] LinkObj;//이전, 이후 연결될 건물들

    List<BuffListItem> BuffList = new List<BuffListItem>();
    /// <summary>
    /// Active timed buffs. AddBuff appends to this list, and CheckBuff counts entries down and
    /// removes them.
    /// </summary>
    LinkedList <BuffListItem> BuffLinks = new LinkedList<BuffListItem>();
    public int Saveper; // 재난 발생 시 보관 퍼센테이지
	public int SafeAnswer; // 재난 대치 방법
                                  
    public int type;

    
    /// <summary>
    /// CheckBuff overwrites both current costs every frame, so values set here elsewhere last only
    /// until the next Update.
    /// </summary>
    public int CostNumNow;
    public int CostNumExpNow;

    //재난 버프 관리
    public bool bStop;
    public bool bOut;
    public bool bFire;
    // Use this for initialization
    void Start () {
        bFire = false;
        this.GetComponent<Renderer>().enabled = false;
     
    }

    /// <summary>
    /// Any LorR other than 0, 1 or 2 changes neither collider.
    /// </summary>
    public void SetActiveColl(int LorR, bool act)
    {
        switch (LorR)
        {
            case 0: //Both

                LeftColl.SetActive(act);
                RightColl.SetActive(act);

                break;

            case 1: // Left
                LeftColl.SetActive(act);
                break;

            case 2: // Right
                RightColl.SetActive(act);
                break;
        }
    }
    // Update is called once per frame
    void Update () {

        // The neighbour at OnlyIndex+1 is read unless this cell's y is 19, and the one at
        // OnlyIndex-1 unless y is -2. LinkObj needs two slots. A link is only assigned here, so an
        // earlier link stays if a neighbour's nCode later changes.
        if(index == 2)
        {
            if (Manager<CubeManager>.GetInstance().CubeList[OnlyIndex].GetComponent<CubeData>().y != 19)
            {
                if(Manager<CubeManager>.GetInstance().CubeList[OnlyIndex + 1].GetComponent<CubeData>().nCode == 2) {
                    LinkObj[0] = Manager<CubeManager>.GetInstance().CubeList[OnlyIndex + 1].GetComponent<CubeData>().BuildingObj.gameObject;
                }
            }

            if (Manager<CubeManager>.GetInstance().CubeList[OnlyIndex].GetComponent<CubeData>().y != -2)
            {
                if(Manager<CubeManager>.GetInstance().CubeList[OnlyIndex - 1].GetComponent<CubeData>().nCode == 2){
                    LinkObj[1] = Manager<CubeManager>.GetInstance().CubeList[OnlyIndex - 1].GetComponent<CubeData>().BuildingObj.gameObject;
                }
            }
        }

        CheckBuff();

	}

    /// <summary>
    /// Both current costs go back to CostNum. The expense cost uses CostNum too, not a separate
    /// base.
    /// </summary>
    public void RemoveBuff(BuffListItem buff)
    {
        bFire = false;
        switch(buff.type)
        {
            case Define.Buff_Cost:
                CostNumNow = CostNum;
                break;

            case Define.Buff_ExpCost:
                CostNumExpNow = CostNum;
                break;
        }
        if(buff.eventtype == Define.Event_Fire)
        {
            bFire = false;
            Manager<CalamityEventMgr>.GetInstance().OffFireEvent();
        }
    }
    public void CheckBuff()
    {
        // The W sums collect flat changes and the M sums collect percentages. Both the cost and
        // the expense cost start from CostNum.
        int tmp_CostW = 0, tmp_CostM = 0, tmp_ECostW = 0, tmp_EXPCostM = 0;
        int tmp_CleanW = 0, tmp_CleanM = 0;
        int tmp_NowCost = CostNum, tmp_NowExCost = CostNum;
        int tmp_NowClean = NowClean;

        // Loops over a copy because expired entries are removed from BuffLinks inside the loop,
        // and changing a LinkedList while enumerating it directly would throw.
        foreach (BuffListItem bufflit in new LinkedList<BuffListItem>(BuffLinks))
        {
            // maxtime drops by frame time scaled by GameSpeed. The buff is removed on the first
            // frame that finds it already below zero, so it gets one last active frame after its
            // time runs out.
            if (bufflit.maxtime >= 0)
            {
                bufflit.maxtime -= Time.deltaTime * Manager<TimeMgr>.GetInstance().GameSpeed;

                switch (bufflit.type)
                {
                    case Define.Buff_Morale:
                        break;

                    case Define.Buff_Cost:

                        // Flat plus and minus changes add up through GetValueFromValueType.
                        // Percent buffs add their value to the total, and reverse percent buffs
                        // subtract it.
                        if (bufflit.valueType == Define.ValueType_Plus || bufflit.valueType == Define.ValueType_Minus)
                        {
                            tmp_CostW = GetValueFromValueType(bufflit.valueType, bufflit.value, tmp_CostW);
                        }

                        else if (bufflit.valueType == Define.ValueType_Rat)
                        {
                            tmp_CostM += bufflit.value;
                        }
                        else if (bufflit.valueType == Define.ValueType_AntRat)
                        {

                            tmp_CostM -= bufflit.value;

                        }
                        

                        break;

                    case Define.Buff_Clean:
                        

                        if (bufflit.valueType == Define.ValueType_Plus || bufflit.valueType == Define.ValueType_Minus)
                        {
                            tmp_CleanW = GetValueFromValueType(bufflit.valueType, bufflit.value, tmp_CleanW);
                        }

                        else if (bufflit.valueType == Define.ValueType_Rat)
                        {
                            tmp_CleanM += bufflit.value;
                        }
                        else if (bufflit.valueType == Define.ValueType_AntRat)
                        {

                            tmp_CleanM -= bufflit.value;

                        }
                        

                        break;

                    // bOut and bStop are set again on each active frame and cleared only when a
                    // buff of that type expires.
                    case Define.Buff_Out:
                        bOut = true;
                        break;

                    case Define.Buff_Stop:
                        bStop = true;
                        break;

                    case Define.Buff_ExpCost:
                        if (bufflit.valueType == Define.ValueType_Plus || bufflit.valueType == Define.ValueType_Minus)
                        {
                            tmp_ECostW = GetValueFromValueType(bufflit.valueType, bufflit.value, tmp_ECostW);
                        }

                        else if (bufflit.valueType == Define.ValueType_Rat)
                        {
                            tmp_EXPCostM += bufflit.value;
                        }
                        else if (bufflit.valueType == Define.ValueType_AntRat)
                        {

                            tmp_EXPCostM -= bufflit.value;

                        }
                        break;
                }
            }
            else
            {
                // Cleanliness changes only when a clean buff expires: the flat clean changes summed
                // so far this frame are added, then the summed percent applies, as for the cost.
                if (Define.Buff_Clean == bufflit.type)
                {
                    NowClean = GetValueFromValueType(Define.ValueType_Rat, tmp_CleanM, tmp_NowClean + tmp_CleanW);
                }
                if(bufflit.type == Define.Buff_Stop)
                {
                    bStop = false;
                }
                if(bufflit.type == Define.Buff_Out)
                {
                    bOut = false;
                }
                // RemoveBuff resets the costs and may end the fire event before the entry leaves
                // BuffLinks.
                RemoveBuff(bufflit);
                BuffLinks.Remove(bufflit);
            }
        }

        // With CostNum 100, a flat +20 and a summed +10 percent, CostNumNow becomes 120 + 12 = 132.
        CostNumNow = GetValueFromValueType(Define.ValueType_Rat, tmp_CostM, tmp_NowCost + tmp_CostW);
        // With CostNum 100, no flat change and a summed -10 percent, CostNumExpNow becomes 100 -
        // 10 = 90.
        CostNumExpNow = GetValueFromValueType(Define.ValueType_Rat, tmp_EXPCostM, tmp_NowExCost + tmp_ECostW);
    }
   
    /// <summary>
    /// true returns the link read from OnlyIndex+1 and false the one from OnlyIndex-1. Either may
    /// be whatever LinkObj held before if Update never found a matching neighbour.
    /// </summary>
    public GameObject GetDestElevator(bool bUp)
    {
        if(bUp == true)
        {
            return LinkObj[0];
        }
        return LinkObj[1];
    }
   
    /// <summary>
    /// No duplicate check, so the same buff added twice counts twice in CheckBuff.
    /// </summary>
    public void AddBuff(int eventtype, int type, int valueytpe, int value, int time)
    {
        BuffLinks.AddLast(new BuffListItem(eventtype, type, valueytpe, value, time));
    }
    
    /// <summary>
    /// The first argument picks the operation, the second is the amount and the third is the base.
    /// Percent steps use integer division: with base 105 and +10 percent, 105*10/100 = 10, giving
    /// 115. Type 0 or any unlisted type returns the base unchanged.
    /// </summary>
    public int GetValueFromValueType(int type, int value,int ori_value)
    {   
        switch(type)
        {
            case 0:
                break;
            case Define.ValueType_Plus:
                ori_value += value;
                break;
            case Define.ValueType_Minus:
                ori_value -= value;
                break;
            case Define.ValueType_Rat:
                ori_value += (ori_value * value / 100);
             break;

            case Define.ValueType_AntRat:
                ori_value -= (ori_value * value / 100);
               
                break;
            
        }
        return ori_value;
    }

    public void Setbuff(int bufftype, int valuetype, int value)
    {
    }

}
