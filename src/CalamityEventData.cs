using UnityEngine;
using System.Xml.Serialization;

//재난 이벤트 정보<재난 데이타>
[System.Serializable]
public class CalamityEventData
{
    #region Serializable Fields
    /// <summary>
    /// Key in CalamityEventMgr's table. A second entry with the same code is rejected or skipped on
    /// load.
    /// </summary>
    public virtual int Code { get; set; }                  //재난 타입

    /// <summary>
    /// GetLvMIn and GetLvMax form an inclusive rank range. Both ends can trigger the event.
    /// </summary>
    public virtual int GetLvMIn { get; set; }              //재난 발동범위 최저
    public virtual int GetLvMax { get; set; }              //재난 발동범위 최대

    /// <summary>
    /// The value 2 marks a fire event in SetFireEvnet.
    /// </summary>
    public virtual int Effect { get; set; }             //재난 건물 효과

    public virtual int EventDes { get; set; }              //이벤트 효과 설명
    /// <summary>
    /// A debuff value of 0 means none, and any other value is looked up in BuffMgr.
    /// </summary>
    public virtual int DeBuff1 { get; set; }               //재난 효과1
    public virtual int DeBuff2 { get; set; }               //재난 효과2
    public virtual int DeBuff3 { get; set; }               //재난 효과3
    public virtual int DefenseType { get; set; }           //재난 방어구

    public virtual int EventEnergy{ get; set; }             //재난 조건 게이지

    public virtual int Reward { get; set; }                //재난 방어 보상
    public virtual int RewardNum { get; set; }              //재난 방어 보상값


    #endregion
}
