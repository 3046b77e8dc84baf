/*
 * Binds the abstract card read and write calls of Card4 to the WriteCard and ReadCard exports of
 * BkCard4.dll. Card4.Create returns this type when the reader kind is 6, and all field packing and
 * unit scaling stay in Card4.
 */
namespace Bus.Card
{
    public class BkCard4 : Card4
    {
        [System.Runtime.InteropServices.DllImport("BkCard4.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("BkCard4.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int _ReadCard(ref CardDataStruct srtCardData);

        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }
        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
