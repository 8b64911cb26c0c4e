// Stand-in for ODP.NET's OracleTransaction (see OracleConnection.cs).
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// A local transaction of the stand-in server. It ends at its first Commit or Rollback, and
    /// then no longer refers to its connection.
    /// </summary>
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly IsolationLevel _isolationLevel;
        private OracleConnection _connection;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            _isolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel
        {
            get { return _isolationLevel; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
        }

        public override void Commit()
        {
            End();
        }

        public override void Rollback()
        {
            End();
        }

        private void End()
        {
            if (null == _connection)
            {
                throw new InvalidOperationException("The transaction has completed and can no longer be used.");
            }
            _connection = null;
        }
    }
}
