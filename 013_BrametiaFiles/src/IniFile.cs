/*
 * Reads and writes key values in an INI file through the Win32 private profile functions. Every
 * call uses the path given to the constructor.
 */
#region Namespace
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
#endregion

namespace Brametia.Files
{
	/// <summary>
	/// Ini 文件操作类
	/// </summary>
	public sealed class IniFile
	{
		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section,string key,string val,string filePath);
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section,string key,string def,
                                          StringBuilder retVal, int size,string filePath);
		private string m_sFileName;
		public string FileName
		{ 
			get{return m_sFileName;}
		}
		/// <summary>
		/// 初始构造
		/// </summary>
		public IniFile(string sFileName)
		{
            m_sFileName=sFileName;
		}
        /// <summary>
        /// 写区段
        /// </summary>
        public void WirteFile(string sSection, string sKey, string sValue)
		{
			// Values are trimmed before writing, matching the trim applied on read.
			WritePrivateProfileString(sSection,sKey,sValue.Trim(),m_sFileName);
		}
        /// <summary>
        /// 读区段
        /// </summary>
        public string ReadFile(string sSection, string sKey)
		{
			StringBuilder temp=new StringBuilder(1024);
			// The buffer holds 1024 characters, so a longer stored value comes back cut short. A
			// missing key yields an empty string.
			GetPrivateProfileString(sSection,sKey,"",temp,1024,m_sFileName);
			return temp.ToString().Trim();
		}
        public string ReadFile(string sSection, string sKey, string sDefault)
        {
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(sSection, sKey,sDefault,temp,1024,m_sFileName);
            // A key that is missing, empty or only whitespace falls back to the trimmed default,
            // so a default of " x " returns "x".
            if(temp.ToString().Trim().Trim().Length>0)
                 return temp.ToString().Trim();
            return sDefault.Trim();
        }
	}//end class
}//end namespace
