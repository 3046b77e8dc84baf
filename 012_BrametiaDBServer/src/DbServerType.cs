namespace Brametia.DBServer
{
	/// <summary>
	/// 数据库服务器类型
	/// </summary>
	public enum DbServerType
	{
		/// <summary>
		/// CreateA checks only for SqlType. Every other value, including undefined ones, gives an
		/// Access server.
		/// </summary>
		SqlType = 0,
		AccessType = 1
	}
}
