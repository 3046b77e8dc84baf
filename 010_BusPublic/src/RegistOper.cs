/*
 * Checks the registration state kept under the system registry key, and whether the system clock
 * seems to have been set back. A registration code of 16 characters counts as registered. Eight
 * characters from index 4 hold an expiry date, which Decrypt turns back into a DateTime by undoing
 * the per-byte XOR done by Encrypt. CheckDateTime compares the clock with the newest operator log
 * entry in the database.
 */
using System;
using Brametia.Files;
using Brametia.DBServer;
using System.Windows.Forms;

namespace Bus.Public
{
	public sealed class RegistOper
	{

		/// <summary>
		/// 检查系统的注册情况
		/// </summary>
		/// <returns>系统是否注册</returns>
		public static bool CheckRegisterStatus()
		{
			//从注册表中读取系统的注册码，初值为"0"
			string sRegCode=RegEdit.ReadLocalMachine(FileOper.RegKeyName,"RegCode","0");
			// The default "0" covers a missing value, and any trimmed length other than 16 also
			// counts as unregistered.
			if(sRegCode.Trim()=="0" || sRegCode.Trim().Length!=16)		//系统未注册，系统的初值为"0"
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// 判断系统的注册信息是否已经到期
		/// </summary>
		/// <returns>注册信息是否到期 true:到期;false:未到期</returns>
		public static bool CheckRegisterDate()
		{
			//从注册表中读取注册码
			string sRegCode=RegEdit.ReadLocalMachine(FileOper.RegKeyName,"RegCode","0");
			// Codes shorter than 16 count as expired here, so callers see an unregistered system
			// as an expired one.
			if(sRegCode.Trim().Length<16)
			{
				return true;			//没有注册
			}
			string sCypherDate=sRegCode.Substring(4,8).Trim();			//注册码中的截至日期

			//系统到期
			if(Decrypt(sCypherDate)<=System.DateTime.Now)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 解密函数
		/// </summary>
		/// <param name="sDate">系统经过加密的截止日期</param>
		/// <returns>解密后的系统截止日期</returns>
		public static DateTime Decrypt(string sDate)
		{
			string sRealDate="";
			// Each pair of hex digits is parsed, XORed with its own constant and written as two
			// decimal digits, which gives a yyyy-MM-dd shaped string for DateTime.Parse.
			int iDate=Convert.ToInt32(sDate.Substring(0,2),16)^161;
			sRealDate=iDate.ToString("D2");
			sRealDate+=(Convert.ToInt32(sDate.Substring(2,2),16)^162).ToString("D2");			
			sRealDate+="-"+(Convert.ToInt32(sDate.Substring(4,2),16)^163).ToString("D2");
 			sRealDate+="-"+(Convert.ToInt32(sDate.Substring(6,2),16)^164).ToString("D2");
			return System.DateTime.Parse(sRealDate);
		}

		/// <summary>
		/// 系统的加密函数
		/// </summary>
		/// <param name="dtDate">加密前的系统到期日期</param>
		/// <returns>加密后的字符串</returns>
		public static string Encrypt(DateTime dtDate)
		{
			string sRealDate;

			// The year is split into its century and its last two digits. Each of the four parts
			// is XORed with its constant and written as two uppercase hex digits, which makes the
			// eight characters Decrypt reads.
			int iDate=Convert.ToInt32(dtDate.Year/100)^161;
			sRealDate=iDate.ToString("X2");
			sRealDate+=(Convert.ToInt32(dtDate.Year%100)^162).ToString("X2");
			sRealDate+=(dtDate.Month ^163).ToString("X2");
 			sRealDate+=(dtDate.Day^164).ToString("X2");

			return sRealDate;
		}

		/// <summary>
		/// 检查系统的日期是否是修改过的日期
		/// </summary>
		/// <returns>系统的时间是否是正确的，trur:正确,false:错误</returns>
		public static bool CheckDateTime()
		{
			// The reader is disposed by the using block below.
			DbOperate oFactory=ServerFactory.CreateB(DBOper.Server);

			//从系统的日志中读取最后一条日志信息
			using(System.Data.Common.DbDataReader oData=oFactory.GetRecord("OperatorLog","order by OL_Id DESC"))
			{
				if(oData.Read())
				{
					// Rows come in descending OL_Id order, so this is the entry with the highest
					// id.
					DateTime dtLastDate=System.DateTime.Parse(oData["OL_HappenDate"].ToString());
					//日志中的系统时间
					DateTime dtNow=System.DateTime.Now;
					//当前系统时间
					TimeSpan tsBetween=new TimeSpan();
					// This is the log time minus now, which is positive only when the clock is
					// behind the last log. For example, a log at 20:00 and a clock at 07:00 on the
					// same day give 13 hours, so the result is false.
					tsBetween=dtLastDate.Subtract(dtNow);
					if(tsBetween.TotalHours>12)	//相差时间超过12小时(由于有夏令时，故相差实际时间设定为12小时)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else//没有数据
				{
					// An empty log table counts as a correct clock.
					return true;
				}
			}
		}
	}
}
