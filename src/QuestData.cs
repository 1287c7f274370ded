using System;

/// <summary>
/// One quest row, keyed by Code. Type and Num say when it is offered (QUESTTYPE_NEW); QuestType,
/// QuestNum and QuestFacility its goal (QUESTTYPE); talks and title are string ids.
/// </summary>
[Serializable]
public class QuestData
{
	public int Code;
	public int Type;
	public int Num;
	public int Character;
	public int StartTalk;
	public int EndTalk;
	public int RewardType;
	public int RewardNum;
	public int QuestTitle;
	public int QuestType;
	public int QuestNum;
	public int QuestFacility;
}

public enum QUESTTYPE { NONE, BUILDING, CUBE, GET_CHIP, RANK, GET_RANK, GET_GIRL }

public enum QUESTTYPE_NEW { RANK_UP, CLEAR_QUEST }

public enum REWARD_TYPE { NOT_REWARD, GOLD, CASH, BUILDING, NAMECARD, EXP }
