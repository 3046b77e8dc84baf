/*
 * Supplies the native side for the reader kind that Create maps to QsCard20. Each override
 * forwards to the matching export of QsCard20.dll and returns its status, which Card20 treats as
 * success only when it is 0.
 */
using Bus.Entity;

namespace Bus.Card
{
    /// <summary>
    /// 创建日期:2006年8月14日
    /// 内容摘要:写入和读取齐申卡2.0版
    /// </summary>
    public class QsCard20 : Card20
    {      
        /// <summary>
        /// The declarations are private and static, so code outside this class reaches the library
        /// only through the two overrides.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("QsCard20.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("QsCard20.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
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
            // Native output arrives through the ref struct, which ReadCardData then unpacks.
            return _ReadCard(ref srtCardData);
        }

    }
}
