/*
 * Groups four dates for one card. Each constructor assignment reads DateTime.Now separately, so
 * the four local-time values can differ by a few ticks.
 */
using System;

namespace Bus.Entity
{
    public sealed class DateParaEntity
    {
        public DateTime m_dtOpenDate;			//开户日期
        public DateTime m_dtBeginDate;			//开阀日期
        public DateTime m_dtEndDate;				//截止日期
        public DateTime m_dtCloseDate;			//关阀日期

        public DateParaEntity()
        {
            this.m_dtOpenDate = DateTime.Now;
            this.m_dtBeginDate = DateTime.Now;
            this.m_dtEndDate = DateTime.Now;
            this.m_dtCloseDate = DateTime.Now;
        }
    }
}
