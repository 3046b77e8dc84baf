using System;

namespace Bus.Card
{
	/// <summary>
	/// Card kinds of the CPU cards (Card22, Card23): the codes the meters put in m_iCardKind
	/// (0 new, 1 user, 2 set, 3 clear, 4 check, 7 time, ...), written to the card as they are.
	/// </summary>
	public class ParaDefineEntity
	{
		public enum CardKind
		{
			UserCard = 1,			//用户卡
			SystemCard = 2,			//系统卡(设置卡)
			VoucherCard = 3,		//清零卡
			TestingCard = 4,		//测试卡(检查卡)
			ResetSafeCard = 5,		//清密钥卡
			PriceCard = 6,			//价格卡
			TimerCard = 7,			//时钟卡
			LeakCard = 8,			//气漏检测卡
			MasterCard = 10,		//主卡
			CancelCard = 11,		//撤销卡
			UpDateMeter = 12		//升级卡
		}
	}
}
