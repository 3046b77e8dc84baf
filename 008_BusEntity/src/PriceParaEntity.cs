/*
 * Carries tiered pricing values as doubles, all zero after construction except m_dtPriceDate,
 * which takes the current local time.
 */
using System;

namespace Bus.Entity
{
    public sealed class PriceParaEntity
    {
        /// <summary>
        /// Five volume fields sit beside six price fields, so code that pairs them by number leaves
        /// m_dPrice6 without a matching volume.
        /// </summary>
        public double m_dTon1;					//梯度气量1
        public double m_dTon2;					//梯度气量2
        public double m_dTon3;					//梯度气量3
        public double m_dTon4;					//梯度气量4
        public double m_dTon5;					//梯度气量5
        public double m_dPrice1;				//价格1
        public double m_dPrice2;				//价格2
        public double m_dPrice3;				//价格3
        public double m_dPrice4;				//价格4
        public double m_dPrice5;				//价格5
        public double m_dPrice6;				//价格6
        public DateTime m_dtPriceDate;			//价格变更日期
        public int m_iPriceLen;					//价格变更长度
        public double m_dLowMoney;              //抄表规则
        public double m_dLowAmount;              //抄表规则

        public PriceParaEntity()
        {
            this.m_dTon1 = 0.0;
            this.m_dTon2 = 0.0;
            this.m_dTon3 = 0.0;
            this.m_dTon4 = 0.0;
            this.m_dTon5 = 0.0;
            this.m_dPrice1 = 0.0;
            this.m_dPrice2 = 0.0;
            this.m_dPrice3 = 0.0;
            this.m_dPrice4 = 0.0;
            this.m_dPrice5 = 0.0;
            this.m_dPrice6 = 0.0;
            this.m_dtPriceDate = DateTime.Now;
            this.m_iPriceLen = 0;
            // Both low fields start at 0.0; they are assigned in the opposite order to their
            // declaration, but neither depends on the other.
            this.m_dLowAmount = 0.0;
            this.m_dLowMoney = 0.0;
        }
    }
}
