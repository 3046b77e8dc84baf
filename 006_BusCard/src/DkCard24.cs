/*
 * Supplies Card24's two native calls by forwarding them to WriteCard and ReadCard exported from
 * DkCard24.dll, and returns their status unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace Bus.Card
{
    public class DkCard24 : Card24
    {
        /// <summary>
        /// The struct is marshaled by value for the write and by reference for the read, so only
        /// the read sees changes made on the native side.
        /// </summary>
        [DllImport("DkCard24.dll", EntryPoint = "WriteCard", CharSet = CharSet.Auto, SetLastError = false)]
        static extern Int32 _WriteCard(CARDDATASTRUCT srtCardData);
        protected override int WriteCard(CARDDATASTRUCT srtCardData)
        {
            return _WriteCard(srtCardData);
        }

        [DllImport("DkCard24.dll", EntryPoint = "ReadCard", CharSet = CharSet.Auto, SetLastError = false)]
        static extern Int32 _ReadCard(ref CARDDATASTRUCT srtCardData);
        protected override int ReadCard(ref CARDDATASTRUCT srtCardData)
        {
            return _ReadCard(ref srtCardData);
        }
    }
}
