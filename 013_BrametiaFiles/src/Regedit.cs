/*
 * Writes and reads string values under a subkey of HKEY_LOCAL_MACHINE. Both methods create the
 * subkey when it is absent and dispose the key handle when done.
 */
#region Namaspace
using System.Windows.Forms;
using Microsoft.Win32;
#endregion
namespace Brametia.Files
{
	/// <summary>
	/// 注册表操作类
	/// </summary>
	public class RegEdit
	{
	
		#region Write local_machine regedit value.
		/// <summary>
		/// Write HKEY_LOCAL_MACHINE's SubKey value.
		/// </summary>
		public static void WirteLocalMachine(string sKey, string sName, string sValue)
		{
		 	using(RegistryKey LocalKey = Registry.LocalMachine.CreateSubKey(sKey))
			{
                LocalKey.OpenSubKey(sKey,true);
                LocalKey.SetValue(sName,sValue);
            }
		}
		/// <summary>
		/// Read HKEY_LOCAL_MACHINE's SubKey value.
		/// </summary>
		public static string ReadLocalMachine(string sKey, string sName, string sDefault)
		{
            string sValue;
			// Reading also goes through CreateSubKey, so even a read creates the subkey.
			using(RegistryKey LocalKey = Registry.LocalMachine.CreateSubKey(sKey))
			{
                LocalKey.OpenSubKey(sKey,true);
                // A missing value name yields sDefault, which is then passed through ToString.
                sValue=LocalKey.GetValue(sName,sDefault).ToString();
            }
            return sValue;
		}
		#endregion

	}
}
