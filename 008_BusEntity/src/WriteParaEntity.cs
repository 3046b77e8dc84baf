/*
 * Plain mutable holder of public amount, date and counter fields plus a flag, all reset to zero or
 * false by the constructor; nothing here reads or validates them.
 */
namespace Bus.Entity
{
	/// <summary>
	/// WriteParaEntity 的摘要说明。
	/// </summary>
	public sealed class WriteParaEntity
	{
		public double	m_dAmount;
		public double	m_dMoney;
		public int		m_iCloseDate;
		public int		m_iSavingNo;
		public int		m_iTotalSavingNo;
		public int		m_iCardUpdateNo;
		public int		m_iPriceUpdateNo;
		public int		m_iSavingLevel;
		public bool		m_bNewFlag;

		public WriteParaEntity()
		{
			m_dAmount = 0;
			m_dMoney = 0;
			m_iSavingNo = 0;
			m_iCloseDate = 0;
			m_iTotalSavingNo = 0;
			m_iCardUpdateNo = 0;
			m_iPriceUpdateNo = 0;
			m_iSavingLevel = 0;
			m_bNewFlag = false;
		}
	}
}
