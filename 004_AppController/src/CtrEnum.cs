using System;

namespace App.Controller
{
	/// <summary>
	/// 操作日志类别：与 DetailKind 表 DK_Id 相同
	/// </summary>
	public class OperateLog
	{
		public const int Create = 3;				//创建区域
		public const int Modify = 20;				//修改集中器
	}

	public class OperKind
	{
		public const int USERINFO_CREATE = 5;		//注册用户
	}

	public enum OperateIndex
	{
		AreaDefChange = 4,							//修改区域
		AreaDefDelete = 9							//更换用户区域
	}

	public enum enumOperatorRight
	{
		DeleteUser = 7,								//删除用户
		DeleteArea = 8,								//删除区域
		PauseUser = 10,								//列入黑名单
		BeginUser = 24								//消除黑名单
	}

	public enum EmBusActionKind
	{
		创建操作员 = 41,
		修改操作员 = 45
	}

	public enum DatabaseOper
	{
		DefineCard = 26								//制作设置卡
	}

	public class BusEnum
	{
		public enum BusLogType
		{
			AddMeterType = 39,						//创建价格
			ModMeterType = 40						//修改价格
		}
	}

	public enum enuOperaCodeString
	{
		DelAccKind = 25								//删除帐户类型
	}

	public enum DetailKinds
	{
		cmDestroyUser = 18							//户注销
	}

	/// <summary>
	/// 读卡器类别：注册表 ReaderKind
	/// </summary>
	public enum clsReader
	{
		RM = 0,										//T5557 低频读写器
		CRM = 3										//IC 卡读写器
	}

	public enum EmBusReaderKind
	{
		单用户单密钥 = 0,
		超宝读卡器 = 3
	}

	/// <summary>
	/// 设置卡中需要制卡权限的卡类
	/// </summary>
	public enum CardE
	{
		Reissue = 100,
		Other = 101
	}

	public enum OperControl
	{
		HaveIt = 1
	}

	/// <summary>
	/// 集中器命令：T5557Card19.OperateMeter 的命令号
	/// </summary>
	public enum CardCommand
	{
		ReadInfo = 0,
		ReadAmount = 1,
		ReadChargeAmount = 2,
		ReadTotalAmount = 3,
		ReadLeaveAmount = 4,
		ReadOverflatAmount = 5,
		ReadLevel = 6,
		ReadStatus = 7,
		OpenValue = 8,
		CloseValue = 9,
		CancelFlag = 10,
		SetflagEqu = 20,
		CancelEqu = 21,
		MachineAddress = 30,
		SetEqu = 40,
		CancelSetEqu = 41,
		ReadMachine = 42
	}

	/// <summary>
	/// 电表远传命令：DkCard26.OperateMeter 的命令号
	/// </summary>
	public enum EnumCommu26CmdType
	{
		READ_STANDARD_INFO = 1,
		CMD_VALVE_CLOSE = 2,
		CMD_VALVE_OPEN = 3,
		READ_METER_INFO = 4
	}

	public enum EnumMeterCategoryType
	{
		BRAMETIA2012_ELECTRIC = 26					//MK_SysId
	}

	public class Message
	{
		public static string MsgTitle = "";
	}
}

namespace App.View
{
	/// <summary>
	/// 用户状态：UserInfo.U_Status = UserKind.UK_Id
	/// </summary>
	public enum enumUserStatus
	{
		NoPublishUser = 1,
		PublishUser = 2,
		StopUser = 5
	}
}
