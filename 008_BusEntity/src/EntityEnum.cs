using System;

namespace Bus.Entity
{
	/// <summary>
	/// 卡类：CardEntity.m_iCardKind
	/// </summary>
	public enum CardKindEnum
	{
		购物卡 = 1
	}

	/// <summary>
	/// 明细类别：Detail.D_KindId
	/// </summary>
	public enum DetailKindEnum
	{
		换表收费 = 16
	}
}
