#region Namespace
using System.IO;
using System.Windows.Forms;
#endregion

namespace Brametia.Files
{
	/// <summary>
	/// 文件操作类
	/// 提供文件操作常用方法
	/// </summary>
	public sealed class FileOperate
	{
        public FileOperate()
        {
        }
        /// <summary>
        /// 获取应用程序当前路径
        /// </summary>
        /// <returns>应用程序当前路径字符串</returns>
        public static string GetApplicationDir()
        {
            // Adds a trailing separator so a file name can be appended directly.
            return Application.StartupPath+@"\";
        }
		/// <summary>
		/// 拷贝文件
		/// </summary>
		/// <param name="sSourceFile">源文件名</param>
		/// <param name="sObjectFile">目标文件名</param>
        public static void CopyFile(string sSourceFile, string sObjectFile)
        {
            // Overwrites an existing target file without asking.
            File.Copy(sSourceFile,sObjectFile,true);
        }
		/// <summary>
		/// 删除文件
		/// </summary>
		/// <param name="sFileName">文件路径</param>
		public static void DeleteFile(string sFileName)
		{
			// Does not throw when the file is absent, but does throw when the folder is missing.
			File.Delete(sFileName);
		}
        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="sFileName">文件名</param>
        public static bool FileExists(string sFileName)
        {
            return File.Exists(sFileName);
        }
        /// <summary>
        /// 读取指定文件的全部内容
        /// </summary>
        public static string ReadFile(string sFileName)
        {
            return File.ReadAllText(sFileName);
        }
	}//end class
}//end namespace
