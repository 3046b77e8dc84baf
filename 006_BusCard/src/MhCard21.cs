/*
 * Routes the inherited read and write calls straight to the WriteCard and ReadCard exports of
 * MhCard21.dll, returning their status unchanged.
 */
using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// 创建日期:2006年8月14日
    /// 内容摘要:写入和读取马华卡2.1版
    /// </summary>
    public class MhCard21 : Card21
    {      
        /// <summary>
        /// Write passes the struct by value, so changes the library makes to it are not seen by the
        /// caller.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MhCard21.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("MhCard21.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);

      
        /// <summary>
        /// 编写时间：2006年3月30日 内容摘要：写卡操作。
        /// </summary>
        /// <returns></returns>
        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }
        /// <summary>
        /// 编写时间：2006年3月30日 内容摘要：读卡操作。 
        /// </summary>
        /// <returns></returns>
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            // The ref parameter lets the native reader fill the caller's struct.
            return _ReadCard(ref srtCardData);
        }

    }
}
