using System;

namespace Bus.Public
{
	//1.8. 客户端与服务器连接状态，心跳通信中使用
	public enum ClientCommStatus
	{
		Wait=0,						//等待
		Work = 1					//工作	
	   }
	
	//5.1. 客户端运行状态,服务器于客户端通信中使用
	public enum ClientRunStatus
	{
		Continue = 0,				//运作
		Pasue=1,					//暂停
		Stop=2						//停止
	   }

	//1.3. 通信类型
	public enum CommKind
	{
		TcpComm = 0,				//Tcp/Ip通信
		SerialComm = 1				//串口通信
	}

	//2.2. 用户自动抄表任务当前列表选择类型
	public enum JobListKind
	{
		All=0,						//所有
		Failed=1,					//失败项
		Checked=2					//审核
	   }

	//2.1. 用户自动抄表任务对象类型
	public enum JobOperKind
	{
		ReadMeter=0,			//抄电能表数据
		ReadMachine=1,			//抄集中器数据
		OpenValue=2,			//开阀指令
		CloseValue=3,			//关阀指令
		CancelValue=4,			//中途取消
		CheckTime=5,			//校时指令
		ReadValue=6				//读阀值指令
	   }



	//5.5. 任务结果
	public enum JobResult
	{
		Success=0,				//成功
		Failed=1,
		Disconnect=2,			//通信中断
		Buzy=3,					//集中器忙
		Unknow=4				//未知
	}

	//1.2. 集中器通信状态，集中器与通信服务器心跳通信中使用
	public enum MachineCommStatus
	{
		Off = 0,				//通信不成功
		On = 1,					//通信成功
		Busy = 2				//集中器忙
	}

	//5.7运行状态信息
	public enum ServerRunStatus
	{
		Run = 0,				//运作
		Stop=1					//停止
	}

	/// <summary>
	/// Sorts ListView rows by the text of one subitem, using plain string comparison, so "10" sorts
	/// before "9".
	/// </summary>
	public class ListViewItemComparer : System.Collections.IComparer
	{
		private int col,sort;

		public ListViewItemComparer()
		{
			col=0;
		}

		/// <summary>
		/// sortkind 0 gives ascending order, and any other value gives descending order. The column
		/// index must exist in every item's SubItems, or indexing throws.
		/// </summary>
		public ListViewItemComparer(int column,int sortkind)
		{
			col=column;
			sort = sortkind;
		}

		public int Compare(object x,object y)
		{
			// Descending order is produced by swapping the arguments instead of negating the
			// result.
			if (sort==0)
				return String.Compare(((System.Windows.Forms.ListViewItem)x).SubItems[col].Text,((System.Windows.Forms.ListViewItem)y).SubItems[col].Text);
			else
				return String.Compare(((System.Windows.Forms.ListViewItem)y).SubItems[col].Text,((System.Windows.Forms.ListViewItem)x).SubItems[col].Text);
		}
	}


}
