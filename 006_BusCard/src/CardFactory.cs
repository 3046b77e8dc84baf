using System;

namespace Bus.Card
{
	/// <summary>
	/// Maps a card system (MeterKind.MK_SysId) to its card class.
	/// </summary>
	public sealed class CardFactory
	{
		/// <summary>
		/// Card systems 1 to 43, one per card class; a family with one class per reader picks
		/// it through its own Create. Any other value throws.
		/// </summary>
		public static Card_Base Create(int iSysId)
		{
			switch(iSysId)
			{
				case 1:
					return new T5557Card1();
				case 2:
					return new T5557Card2();
				case 3:
					return new T5557Card3();
				case 4:
					return Card4.Create();
				case 5:
					return new T5557Card5();
				case 6:
					return new T5557Card6();
				case 7:
					return new T5557Card7();
				case 8:
					return new T5557Card8();
				case 9:
					return new T5557Card9();
				case 10:
					return new T5557Card10();
				case 11:
					return new T5557Card11();
				case 12:
					return new T5557Card12();
				case 13:
					return Card13.Create();
				case 14:
					return new T5557Card14();
				case 15:
					return new T5557Card15();
				case 16:
					return Card16.Create();
				case 17:
					return new CRW_Vpud17();
				case 18:
					return Card18.Create();
				case 19:
					return new T5557Card19();
				case 20:
					return Card20.Create();
				case 21:
					return Card21.Create();
				case 22:
					return Card22.Create();
				case 23:
					return Card23.Create();
				case 24:
					return Card24.Create();
				case 25:
					return new DkCard25();
				case 26:
					return new DkCard26();
				case 27:
					return Card27.Create();
				case 28:
					return new T5557Card28();
				case 29:
					return new T5557Card29();
				case 30:
					return Card30.Create();
				case 31:
					return new T5557Card31();
				case 32:
					return new DkCard32();
				case 33:
					return new T5557Card33();
				case 34:
					return new DkCard34();
				case 35:
					return new T5557Card35();
				case 36:
					return new DkCard36();
				case 37:
					return new T5557Card37();
				case 38:
					return new T5557Card38();
				case 39:
					return new T5557Card39();
				case 40:
					return new T5557Card40();
				case 41:
					return new T5557Card41();
				case 42:
					return new T5557Card42();
				case 43:
					return new T5557Card43();
				default:
					throw new Exception("Error Kinds of Card!");
			}
		}

		/// <summary>
		/// The card system whose user card a reader kind reads before the account is known: the
		/// T5557 readers (0, 1, 2, 9) T5557Card43, the card system of the YA846 meters (T5557Card1's
		/// layout), 3 the contact IC reader (dcic32, which DkCard25 drives itself),
		/// 4 the CRW_Vpud reader (CRW_Vpud17), 5 Minghua Card16, 6 Boka Card4, 8 QS Card20; -1 for
		/// a reader with no card system.
		/// </summary>
		public static int GetUserSysKind(int iReaderKind)
		{
			switch(iReaderKind)
			{
				case 0:
				case 1:
				case 2:
				case 9:
					return 43;
				case 3:
					return 25;
				case 4:
					return 17;
				case 5:
					return 16;
				case 6:
					return 4;
				case 8:
					return 20;
				default:
					return -1;
			}
		}
	}
}
