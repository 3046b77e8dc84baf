/*
 * Creates matching connection and operation objects. CreateA turns a server type into a server
 * object. CreateB takes such a server, picks the operation class for the same dialect, and links
 * the two through the DbServer property.
 */
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Brametia.DBServer
{
    /// <summary>
    /// 这是一个数据库服务器工厂类，使用该类可以创建出所需的数据库服务和数据库操作对象
    /// </summary>
    public sealed class ServerFactory
    {
        /// <summary>
        /// 静态方法一：使用枚举值创建一个新的数据库服务器对象
        /// </summary>
        /// <param name="DbType">数据库服务器类型</param>
        /// <returns></returns>
        public static DbServer CreateA(DbServerType DbType)
        {
            //检查数据库服务器类
            if(DbType == DbServerType.SqlType)
            {
                return new SqlServer();
            }
            else
            {
                // Every value other than SqlType, including undefined enum values, gets the Access
                // server.
                return new AccessServer();
            }
        }

        /// <summary>
        /// 静态方法二：根据已经存在的数据库服务器对象创建一个新的数据库操作对象
        /// </summary>
        /// <param name="clsDbServer">数据库服务器对象</param>
        /// <returns></returns>
        public static DbOperate CreateB(DbServer clsDbServer)
        {
            //初始化
            DbOperate clsDbOperation=null;

            //根据数据服务器类型创建对应的对象
            if(clsDbServer.GetType().ToString().Trim() == "Brametia.DBServer.SqlServer")
            {
                // The choice compares the full type name, so only the exact SqlServer class gets
                // SqlOperate.
                clsDbOperation = new SqlOperate();
                clsDbOperation.DbServer = clsDbServer;
            }
            else
            {
                // Any other DbServer subclass gets the Access operation class.
                clsDbOperation = new AccessOperate();
                clsDbOperation.DbServer = clsDbServer;
            }
            
            return clsDbOperation;
        }
    }
}
