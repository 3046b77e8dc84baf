using System;

namespace Bus.Meter
{
	/// <summary>
	/// Maps MeterKind.MK_Id (AccountKind.AK_MeterId) to its meter variant.
	/// </summary>
	public sealed class MeterFactoty
	{
		/// <summary>
		/// Only kinds 1 to 74 are known. Any other value throws.
		/// </summary>
		public static Meter_Base Create(int iMeterKindId)
		{
			// The ids are stored MK_Id values. Renumbering a case changes the meter that existing
			// accounts get, so a new kind should take the next number, 75. Each call returns a
			// fresh instance, and nothing is cached or shared between callers.
			switch(iMeterKindId)
			{
				case 1:
					return new Meter_YA846();
				case 2:
					return new Meter_DAE10();
				case 3:
					return new Meter_QA830();
				case 4:
					return new Meter_YA858();
				case 5:
					return new Meter_YA841();
				case 6:
					return new Meter_DAE00();
				case 7:
					return new Meter_QA820();
				case 8:
					return new Meter_YA842();
				case 9:
					return new Meter_Y220A1();
				case 10:
					return new Meter_YA880();
				case 11:
					return new Meter_YA892();
				case 12:
					return new Meter_YA893();
				case 13:
					return new Meter_R201A11();
				case 14:
					return new Meter_R201A10();
				case 15:
					return new Meter_YA881();
				case 16:
					return new Meter_YA811();
				case 17:
					return new Meter_YA811R();
				case 18:
					return new Meter_RC846();
				case 19:
					return new Meter_R201A12();
				case 20:
					return new Meter_DA120();
				case 21:
					return new Meter_YA870();
				case 22:
					return new Meter_R201B10();
				case 23:
					return new Meter_YA895();
				case 24:
					return new Meter_DK141();
				case 25:
					return new Meter_DK142();
				case 26:
					return new Meter_CPU810();
				case 27:
					return new Meter_DCE10();
				case 28:
					return new Meter_YD811();
				case 29:
					return new Meter_DAXXX();
				case 30:
					return new Meter_YAXXX();
				case 31:
					return new Meter_RC810();
				case 32:
					return new Meter_YC83X();
				case 33:
					return new Meter_DCXXX();
				case 34:
					return new Meter_QC1200();
				case 35:
					return new Meter_RCXXX();
				case 36:
					return new Meter_YC830();
				case 37:
					return new Meter_YJ1800();
				case 38:
					return new Meter_YJ1810();
				case 39:
					return new Meter_XG410();
				case 40:
					return new Meter_DCXXX1();
				case 41:
					return new Meter_YA847();
				case 42:
					return new Meter_YJ3600();
				case 43:
					return new Meter_DA121();
				case 44:
					return new Meter_YA5200();
				case 45:
					return new Meter_YA6200();
				case 46:
					return new Meter_YK3100();
				case 47:
					return new Meter_YA6600();
				case 48:
					return new Meter_DC1016();
				case 49:
					return new Meter_YA6610();
				case 50:
					return new Meter_YDXXX();
				case 51:
					return new Meter_DKXXX();
				case 52:
					return new Meter_YANew1();
				case 53:
					return new Meter_YANew2();
				case 54:
					return new Meter_4442W();
				case 55:
					return new Meter_4442E();
				case 56:
					return new Meter_4442G();
				case 57:
					return new Meter_4442H();
				case 58:
					return new Meter_YA868();
				case 59:
					return new Meter_R201C10();
				case 60:
					return new Meter_R201D10();
				case 61:
					return new Meter_YA848();
				case 62:
					return new Meter_YANew3();
				case 63:
					return new Meter_YANew4();
				case 64:
					return new Meter_YANew5();
				case 65:
					return new Meter_YANew6();
				case 66:
					return new Meter_YANew7();
				case 67:
					return new Meter_YANew8();
				case 68:
					return new Meter_YANew9();
				case 69:
					return new Meter_YANew10();
				case 70:
					return new Meter_YANew11();
				case 71:
					return new Meter_YANew12();
				case 72:
					return new Meter_YANew13();
				case 73:
					return new Meter_JX1();
				case 74:
					return new Meter_JX2();
				// Zero, negative ids and ids above 74 all reach this line. It throws plain
				// System.Exception, so a catch for a narrower exception type will not see it;
				// callers must catch Exception or check the id first.
				default:
					throw new Exception("Error Kinds of Meter!");
			}
		}
	}
}
