namespace Bus.Meter
{
	// Card kinds as the cards carry them (m_iCardKind, Meter_Base.GetCardKindString):
	// -1 unknown, 0 new, 1 user, 2 set, 3 clear, 4 check, 5 status, 6 value, 7 time, 10 clearing,
	// 11 change, 12 query, 14 stop, 100 second new card (NewCard32).
	internal enum CardKind
	{
		/// <summary>
		/// Several names share each value, so ToString or Enum.GetName may return any alias;
		/// compare by value, not by name.
		/// </summary>
		新卡 = 0,
		补卡 = 1,
		/// <summary>
		/// 补卡 and 电量卡 both equal 1, the user card.
		/// </summary>
		电量卡 = 1,
		设置卡 = 2,
		清零卡 = 3,
		参数卡 = 6,
		回收卡 = 12,
		CK_ERROR = -1,
		CK_NEW = 0,
		CK_USER = 1,
		CK_SET = 2,
		CK_CLEAR = 3,
		CK_VALUE = 6,
		CK_QUERY = 12,
		CARD_UNKNOW = -1,
		CARD_NEW = 0,
		CARD_USER = 1,
		CARD_SET = 2,
		CARD_CLEAR = 3,
		CARD_CHECK = 4,
		CARD_STATUS = 5,
		CARD_VALUE = 6,
		CARD_TIME = 7,
		CARD_CLEARING = 10,
		UnknowCard = -1,
		NewCard = 0,
		UserCard = 1,
		SetCard = 2,
		ClearCard = 3,
		CheckCard = 4,
		StatusCard = 5,
		ValueCard = 6,
		TimeCard = 7,
		ClearingCard = 10
	}

	internal enum CardKindEnum
	{
		CARD_NEW_CARD = 0,
		CARD_BUYOREDIT = 1,
		CARD_SYSTEM_SET = 2,
		CARD_SYSTEM_CLEAR = 3,
		CARD_VALUE_TRAVEL = 6,
		CARD_TIME_SET = 7,
		CARD_QUERY_ID = 12,
		NewCard = 0,
		UserCard = 1,
		ParaCard = 2,
		ClearCard = 3,
		CheckCard = 4,
		ValueCard = 6,
		TimeCard = 7
	}

	internal enum CardType
	{
		NewCard = 0,
		UserCard = 1,
		SetCard = 2,
		ClearCard = 3,
		CheckCard = 4,
		ValueCard = 6,
		TimeCard = 7
	}

	internal enum EnumCardType
	{
		Type_NewCard = 0,
		Type_UserCard = 1,
		Type_SetCard = 2,
		Type_ClearCard = 3,
		Type_CheckCard = 4,
		Type_StatusCard = 5,
		Type_ValueCard = 6,
		Type_TimeCard = 7,
		Type_ChangeCard = 11
	}

	internal enum EnumCardKind
	{
		/// <summary>
		/// Only the numeric value goes on the card. The digits in a name are not part of it.
		/// </summary>
		NewCard16 = 0,
		UserCard17 = 1,
		SetCard18 = 2,
		ClearCard13 = 3,
		CheckCard15 = 4,
		StatusCard10 = 5,
		ValueCard12 = 6,
		TimeCard19 = 7,
		ClearingCard27 = 10,
		NewCard32 = 100
	}

	internal enum CardKind_YA040
	{
		eNEW = 0,
		eUSER = 1,
		eSET = 2,
		eCLEAR = 3,
		eCHECK = 4,
		eSTATE = 5,
		eVALUE = 6,
		eTIME = 7,
		eCLEARING = 10,
		eLOST = 100
	}

	internal enum CardKindCollect
	{
		NewCard = 0,
		Add = 1,
		SetCard = 2,
		ClearCard = 3,
		CheckCard = 4,
		StatusCard = 5,
		ValueCard = 6,
		TimeCard = 7,
		ClearingCard = 10
	}

	// Positions in the card-kind lists of the card screen (SetViewForm(frmCardDef)).
	internal enum CardIndex
	{
		/// <summary>
		/// These are list positions counted from 0, not card codes. SetCard here is 1, while code 1
		/// is the user card. Keep this order matching the screen lists.
		/// </summary>
		NewCard,
		SetCard,
		ClearCard,
		CheckCard,
		StatusCard,
		ValueCard,
		TimeCard,
		ClearingCard
	}

	internal enum CardKind01
	{
		/// <summary>
		/// Same positions as CardIndex; change both together.
		/// </summary>
		NewCard,
		SetCard,
		ClearCard,
		CheckCard,
		StatusCard,
		ValueCard,
		TimeCard,
		ClearingCard
	}

	internal static class CardConstant
	{
		internal const int ERROR_FLAG = -1;
		internal const int NEW_CARD = 0;
		internal const int USER_CARD = 1;
		internal const int SET_CARD = 2;
		internal const int CLEAR_CARD = 3;
		internal const int CHECK_CARD = 4;
		internal const int VALUE_CARD = 6;
		internal const int TIME_CARD = 7;
		internal const int STOP_CARD = 14;
	}

	internal static class ConstCard
	{
		internal const int NewCard = 0;
		internal const int UserCard = 1;
		internal const int SetCard = 2;
		internal const int ClearCard = 3;
	}

	internal sealed class CardEntityCtr
	{
		/// <summary>
		/// Inside CardEntityCtr this nested CardKind hides Bus.Meter.CardKind, so there the name
		/// refers to this enum.
		/// </summary>
		internal enum CardKind
		{
			UnknowCard = -1,
			NewCard = 0,
			UserCard = 1,
			SetCard = 2,
			ClearCard = 3,
			CheckCard = 4,
			ValueCard = 6,
			Time = 7
		}
	}

	internal sealed class CardKindEntityCtr
	{
		internal enum Kind
		{
			NEWCARD = 0,
			USERINFO = 1,
			UPDATECARD = 2,
			CLEARCARD = 3,
			VALUECARD = 6,
			TIMECARD = 7
		}
	}

	internal sealed class ApaType
	{
		internal enum E_CARD_TYPE
		{
			CARD_TYPE_NEW = 0,
			CARD_TYPE_USER = 1,
			CARD_TYPE_SET = 2,
			CARD_TYPE_CLEAR = 3,
			CARD_TYPE_CHECK = 4,
			CARD_TYPE_VALVE_CONTROL = 6,
			CARD_TYPE_SET_TIME = 7,
			/// <summary>
			/// 14 is the same code as CardConstant.STOP_CARD.
			/// </summary>
			CARD_TYPE_VALVE = 14
		}
	}

	// Brush flag (AC_BrushFlag, the meter's return flag on the card): 0 the card has not been in the
	// meter (what the controllers write on a sale), 1 the meter has written its readings back.
	internal enum BrushFlag
	{
		/// <summary>
		/// Members of different flag enums share values but need a cast before they can be compared
		/// with one another.
		/// </summary>
		Promotion = 0,
		BF_NEW = 0,
		User = 1,
		BF_REPAIR = 1,
		BRUSH_RETURN = 1
	}

	internal enum BrushFlagEnum
	{
		BF_QUERY = 0,
		BF_RETURN = 1,
		BuyWater = 1
	}

	internal enum EnumReturnFlag
	{
		ReadCard = 1
	}

	internal enum CardBrushFlagType
	{
		HaveAccount = 1
	}

	internal enum AccountBrushFlag
	{
		NoCard = 1
	}

	internal enum DataFlag
	{
		BRUSH_SELL = 1
	}

	// Overdraft flag (AC_OverFlat): 0 not overdrawn.
	internal enum OverFlat
	{
		OVERFLAT_NORMAL = 0
	}

	internal enum Account_OverFlat
	{
		OF_FALSE = 0
	}

	// Account-kind block (AK_Block) and meter constant.
	internal enum DataBlockKind
	{
		数据块1 = 1,
		数据块2 = 2,
		数据块3 = 3
	}

	internal enum EnumBlock
	{
		/// <summary>
		/// Block4 has no match in DataBlockKind or emMeterBlock, which stop at 3.
		/// </summary>
		Block1 = 1,
		Block2 = 2,
		Block3 = 3,
		Block4 = 4
	}

	internal enum MeterNum
	{
		E800 = 800,
		E1600 = 1600,
		E3200 = 3200,
		E6400 = 6400
	}

	internal enum CloseDate_YA040
	{
		eNO_WORK_DAY = 0
	}

	// Meter-kind codes written to the card (low nibble of m_iMeterKind).
	internal enum MeterKind
	{
		/// <summary>
		/// Values must stay within 0 to 15 to fit the low nibble.
		/// </summary>
		PREPAY = 2
	}

	internal enum EnumMeterKind
	{
		CJ0827_D = 4
	}

	internal enum MeterKind_YA040
	{
		eMETER_TYPE = 7
	}

	internal sealed class clsPara
	{
		internal const int READ_METERKIND = 5;
	}
}

namespace Brametia
{
	/// <summary>
	/// Plain int constants compare with card codes without a cast. Here 2 is STORECARD, where the
	/// Bus.Meter tables call 2 the set card.
	/// </summary>
	internal static class CardKind
	{
		internal const int UNKNOWCARD = -1;
		internal const int NEWCARD = 0;
		internal const int USERCARD = 1;
		internal const int STORECARD = 2;
		internal const int CLEARCARD = 3;
		internal const int CHANGECARD = 11;
		internal const int QUERYCARD = 12;
	}
}

namespace App
{
	internal sealed class Const
	{
		internal enum emMeterCardKind
		{
			New = 0,
			User = 1
		}

		internal enum emMeterBlock
		{
			A1 = 1,
			A2 = 2,
			A3 = 3
		}

		internal enum BrushFlag
		{
			Return_Flag = 1
		}
	}
}
