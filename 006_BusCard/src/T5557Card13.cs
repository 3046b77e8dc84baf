/*
 * Binds Card13's WriteCard and ReadCard to the same-named exports of T5557Card13.dll, passing the
 * struct by value to write and by ref so the DLL can fill it on read; Card13.Create returns this
 * class for any reader kind but 6.
 */
using System;
using System.Runtime.InteropServices;//引用DLL

namespace Bus.Card
{
    public class T5557Card13 : Card13
    {
        [DllImport("T5557Card13.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto)]
        static extern Int32 _WriteCard(Card13.CardDataStruct srtCardData);
        [DllImport("T5557Card13.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto)]
        static extern Int32 _ReadCard(ref Card13.CardDataStruct srtCardData);

        protected override int WriteCard(Card13.CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }

        protected override int ReadCard(ref Card13.CardDataStruct srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
