/*
 * Binds Card30's two abstract card operations to the native T5557Card30.dll. EntryPoint maps the
 * library's WriteCard and ReadCard exports onto underscored private names, so the overrides can
 * keep the names Card30 declares.
 */
using Bus.Public;
using Bus.Entity;
using Brametia.Communications;
using Brametia.Files;


namespace Bus.Card
{
	/// <summary>
	/// Summary description for T5557Card30.
	/// </summary>
	public class T5557Card30 : Card30
	{
		//写卡
        [System.Runtime.InteropServices.DllImport("T5557Card30.dll", EntryPoint = "WriteCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int _WriteCard(CardDataStruct srtCardData);
		//读卡
        [System.Runtime.InteropServices.DllImport("T5557Card30.dll", EntryPoint = "ReadCard", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int _ReadCard(ref CardDataStruct srtCardData);

        /// <summary>
        /// Card30.WriteCardData treats a return of 0 as success.
        /// </summary>
        protected override int WriteCard(CardDataStruct srtCardData)
        {
            return _WriteCard(srtCardData);
        }

        protected override int ReadCard(ref CardDataStruct srtCardData)
        {
            // The ref parameter lets the library fill the caller's struct in place, and
            // Card30.ReadCardData then decodes it.
            return _ReadCard(ref srtCardData);
        }
	}
}
