using System.Data.Common;
using Oracle.DataAccess.Client;

namespace Lorsafen.Oracle.Entity.OracleClient
{
    /// <summary>
    /// The factory that ADO.NET and the framework resolve for this provider. Its connections are
    /// DbOracleConnection wrappers; its commands are ODP.NET's own, bound by the wrapper.
    /// </summary>
    public sealed class DbOracleFactory : DbProviderFactory
    {
        public static readonly DbOracleFactory Instance = new DbOracleFactory();

        public override DbConnection CreateConnection()
        {
            return new DbOracleConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new OracleCommand();
        }
    }
}
