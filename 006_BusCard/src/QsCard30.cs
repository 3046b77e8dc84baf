/*
 * Overrides Card30's card write and read hooks with the WriteCard and ReadCard exports of
 * QsCard30.dll, passing the record by value when writing and by reference when reading so that the
 * native read can fill the caller's copy.
 */
using System.Runtime.InteropServices;

using Bus.Entity;
using System.Windows.Forms;

namespace Bus.Card
{
    public class QsCard30 : Card30
    {
        #region 模块级成员
        [DllImport("QsCard30.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        private static extern int _WriteCard(CardDataStruct srtCardData);

        [DllImport("QsCard30.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        private static extern int _ReadCard(ref CardDataStruct srtCardData);
        #endregion

        #region 重载方法
        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }

        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
        #endregion
    }
}
