/*
 * Supplies the native side that Create uses for every reader kind other than 8. The overrides
 * forward to the WriteCard and ReadCard exports of T5557Card20.dll and return their status
 * untouched.
 */
using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// 创建日期:2006年8月14日
    /// 内容摘要:写入和读取T5557卡2.0版
    /// </summary>
    public class T5557Card20 : Card20
    {
        /// <summary>
        /// Binding happens on first call, so a missing T5557Card20.dll shows up as an exception
        /// inside WriteCardData or ReadCardData, where it becomes false.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("T5557Card20.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("T5557Card20.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);
        
        /// <summary>
        /// 创建时间：2006年9月9日
        /// 功能描述：写卡接口
        /// </summary>
        /// <param name="srtCardData">卡的数据信息</param>
        /// <returns>状态值</returns>
        protected override int WriteCard(CardDataStruct srtCardData)
        {            
            // The struct is passed by value, so the library gets a copy and the caller's struct is
            // left unchanged.
            return _WriteCard(srtCardData);
        }

        /// <summary>
        /// 创建时间：2006年9月9日
        /// 功能描述：读卡接口
        /// </summary>
        /// <param name="srtCardData">卡的数据信息</param>
        /// <returns>状态值</returns>
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }

    }
}
