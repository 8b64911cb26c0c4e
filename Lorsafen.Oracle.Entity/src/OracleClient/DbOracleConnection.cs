/*
 * Wraps an ODP.NET OracleConnection and forwards connection string, state, schema, transaction and
 * lifetime calls to it. Only the provider factory and command creation differ: both go through
 * DbOracleFactory.Instance, and new commands are attached to this wrapper rather than to the inner
 * connection.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Transactions;
using Oracle.DataAccess.Client;
using Lorsafen.Oracle.Entity.Common;

namespace Lorsafen.Oracle.Entity.OracleClient
{
    public class DbOracleConnection : DbConnection
    {
        #region fields

        /// <summary>
        /// The wrapped connection holds all real state, and every forwarded member reads or changes
        /// it; the InnerConnection setter swaps it without disposing the previous instance.
        /// </summary>
        private DbConnection _innerConnection;

        #endregion
        #region c'tor

        public DbOracleConnection()
        {
            // No connection string is set here, so ConnectionString must be assigned before Open.
            _innerConnection = new global::Oracle.DataAccess.Client.OracleConnection();
        }

        public DbOracleConnection(string connectionString)
        {
            _innerConnection = new global::Oracle.DataAccess.Client.OracleConnection(connectionString);
        }
        #endregion
        #region DbConnection properties

        public override string ConnectionString
        {
            get
            {
                return _innerConnection.ConnectionString;
            }
            set
            {
                _innerConnection.ConnectionString = value;
            }
        }

        public override int ConnectionTimeout
        {
            get
            {
                return _innerConnection.ConnectionTimeout;
            }
        }

        public override string Database
        {
            get
            {
                return _innerConnection.Database;
            }
        }

        public override string DataSource
        {
            get
            {
                return _innerConnection.DataSource;
            }
        }

        /// <summary>
        /// Code that asks this DbConnection for its factory gets this assembly's DbOracleFactory
        /// instead of the inner connection's factory.
        /// </summary>
        protected override DbProviderFactory DbProviderFactory
        {
            get { return DbOracleFactory.Instance; }
        }

        internal DbConnection InnerConnection
        {
            get
            {
                return _innerConnection;
            }
            set
            {
                _innerConnection = value;
            }
        }

        public override string ServerVersion
        {
            get
            {
                return _innerConnection.ServerVersion;
            }
        }

        public override ISite Site
        {
            get
            {
                return _innerConnection.Site;
            }
            set
            {
                _innerConnection.Site = value;
            }
        }

        public override System.Data.ConnectionState State
        {
            get { return _innerConnection.State; }
        }

        #endregion

        #region DbConnection methods

        /// <summary>
        /// The transaction is created by the inner connection, so it belongs to that object rather
        /// than to this wrapper.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
        {
            return _innerConnection.BeginTransaction(isolationLevel);
        }

        public override void ChangeDatabase(string databaseName)
        {
            _innerConnection.ChangeDatabase(databaseName);
        }

        public override void Close()
        {
            _innerConnection.Close();
        }

        protected override DbCommand CreateDbCommand()
        {
            DbCommand command = DbOracleFactory.Instance.CreateCommand();
            // Commands come from the same factory that DbProviderFactory exposes and are attached
            // to this wrapper rather than to the inner connection.
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            // The inner connection is disposed only on explicit disposal; on the finalizer path
            // (disposing false) it is left alone, because managed objects must not be touched
            // there.
            if (disposing)
            {
                _innerConnection.Dispose();
            }

            base.Dispose(disposing);
        }

        public override void EnlistTransaction(Transaction transaction)
        {
            _innerConnection.EnlistTransaction(transaction);
        }

        public override DataTable GetSchema()
        {
            return _innerConnection.GetSchema();
        }

        public override DataTable GetSchema(string collectionName)
        {
            return _innerConnection.GetSchema(collectionName);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return _innerConnection.GetSchema(collectionName, restrictionValues);
        }

        /// <summary>
        /// Opening and closing act on the inner connection, so State reports that connection's
        /// state directly.
        /// </summary>
        public override void Open()
        {
            _innerConnection.Open();
        }

        #endregion
    }
}
