/*
 * Base for card drivers. Writing, reading and meter operation each just return false here, so any
 * of them that a subclass does not override reports failure to the caller.
 */
using System;

using Bus.Entity;

namespace Bus.Card
{
    public abstract class Card_Base
    {
        /// <summary>
        /// 写卡方法,留着子类重写方法用
        /// </summary>
        public virtual Boolean WriteCardData(CardEntity clsCardEntity)
        {

            return false;
        }

        /// <summary>
        /// 读卡方法,留着子类重写方法用
        /// </summary>
        public virtual Boolean ReadCardData(ref CardEntity clsCardEntity)
        {
            return false;
        }

        /// <summary>
        /// 操作表计,留着子类重写方法用
        /// </summary>
        public virtual Boolean OperateMeter(ref CardEntity clsCardEntity)
        {
            return false;
        }


    }
}
