/// <summary>
/// Buff types (the BuffType codes of the buff table), buff value types and calamity effects.
/// </summary>
public static class Define
{
	public const int Buff_Morale = 1;
	public const int Buff_Cost = 2;
	public const int Buff_Clean = 3;
	public const int Buff_Out = 4;
	public const int Buff_Stop = 5;
	public const int Buff_ExpCost = 6;

	public const int ValueType_Plus = 1;
	public const int ValueType_Minus = 2;
	public const int ValueType_Rat = 3;
	public const int ValueType_AntRat = 4;

	public const int Event_Fire = 2;
}

/// <summary>
/// SetArabic's align values: a title centred, a message right-aligned.
/// </summary>
public static class ARABIC_TEXT_TYPE
{
	public const int MSG = 0;
	public const int TITLE = 2;
}

namespace ProtocolEnum
{
	/// <summary>
	/// MsgBox types, passed to MsgBoxAlarm.PushAlarm.
	/// </summary>
	public static class BOXALARM_TYPE
	{
		public const int CASH = 2;
	}
}
