// Stand-in for ODP.NET's OracleCommand (see OracleConnection.cs). It holds what a command is
// given; the stand-in server runs no SQL, so executing throws NotSupportedException.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Every server call throws here, unlike ODP.NET, whose command runs the SQL on the server.
    /// </summary>
    public sealed class OracleCommand : DbCommand
    {
        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection { get; set; }

        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection
        {
            get { throw NoServer(); }
        }

        public override void Cancel()
        {
            throw NoServer();
        }

        public override int ExecuteNonQuery()
        {
            throw NoServer();
        }

        public override object ExecuteScalar()
        {
            throw NoServer();
        }

        public override void Prepare()
        {
            throw NoServer();
        }

        protected override DbParameter CreateDbParameter()
        {
            throw NoServer();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            throw NoServer();
        }

        private static NotSupportedException NoServer()
        {
            return new NotSupportedException("The stand-in server runs no SQL.");
        }
    }
}
