/*
 * Binds the inherited WriteCard and ReadCard calls to the WriteCard and ReadCard exports of
 * DkCard21.dll, with no conversion of its own.
 */
using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// 创建日期:2006年8月22日
    /// 内容摘要:读写德科卡2.1版
    /// </summary>
    public class DkCard21 : Card21
    {

        /// <summary>
        /// The library is loaded on first call; if it or the entry point is missing, the call
        /// throws DllNotFoundException or EntryPointNotFoundException.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DkCard21.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("DkCard21.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);

        /// <summary>
        /// 创建时间：2006年9月9日
        /// 功能描述：写卡接口
        /// </summary>
        /// <param name="srtCardData">卡的数据信息</param>
        /// <returns>状态值</returns>
        protected override int WriteCard(CardDataStruct srtCardData)
        {            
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
            // Passing by ref copies the values the library writes into the struct back to the
            // caller.
            return _ReadCard(ref srtCardData);
        }
    }
}
