/*
 * Routes the Card18 read and write overrides to the same-named exports of MhCard18.dll. The write
 * passes the card data by value, and the read passes it by reference so values the DLL stores
 * reach the caller.
 */
namespace Bus.Card
{
    public class MhCard18 : Card18
    {
        [System.Runtime.InteropServices.DllImport("MhCard18.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern int _WriteCard(CardDataStruct srtCardData);
        [System.Runtime.InteropServices.DllImport("MhCard18.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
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
