// Stand-in for ODP.NET's Oracle.DataAccess.Client and the Oracle server behind it, neither of
// which can be had here. The server answers from the connection string: its "Server Version" key
// is the version that the server reports.
using System;
using System.Data;
using System.Data.Common;
using System.Transactions;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// A connection to the stand-in server. As in ADO.NET, the server calls need it open and throw
    /// InvalidOperationException otherwise.
    /// </summary>
    public sealed class OracleConnection : DbConnection
    {
        private const string DataSourceKey = "Data Source";
        private const string ServerVersionKey = "Server Version";
        private const string MetaDataCollections = "MetaDataCollections";

        private readonly DbConnectionStringBuilder _settings = new DbConnectionStringBuilder();
        private string _connectionString = string.Empty;
        private string _database = string.Empty;
        private ConnectionState _state = ConnectionState.Closed;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _settings.ConnectionString = value;
                _connectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return _database; }
        }

        public override string DataSource
        {
            get { return GetSetting(DataSourceKey); }
        }

        /// <summary>
        /// Read from the connection string here; ODP.NET reports the version the server gives.
        /// </summary>
        public override string ServerVersion
        {
            get
            {
                RequireOpen();
                return GetSetting(ServerVersionKey);
            }
        }

        public override ConnectionState State
        {
            get { return _state; }
        }

        public override void Open()
        {
            if (ConnectionState.Open == _state)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            // Open needs only this key here; ODP.NET connects to the server named by Data Source.
            if (!_settings.ContainsKey(ServerVersionKey))
            {
                throw new InvalidOperationException("No server answers: the connection string names no '" + ServerVersionKey + "'.");
            }
            _state = ConnectionState.Open;
        }

        public override void Close()
        {
            _state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
            RequireOpen();
            if (string.IsNullOrEmpty(databaseName))
            {
                throw new ArgumentException("The database name is empty.", "databaseName");
            }
            _database = databaseName;
        }

        /// <summary>
        /// The stand-in server has no distributed transactions to join, so only the open state is
        /// checked.
        /// </summary>
        public override void EnlistTransaction(Transaction transaction)
        {
            RequireOpen();
        }

        public override DataTable GetSchema()
        {
            return GetSchema(MetaDataCollections);
        }

        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, null);
        }

        /// <summary>
        /// Only the MetaDataCollections collection is known; it lists itself.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            RequireOpen();
            // Any other collection throws here; ODP.NET also serves collections such as Tables and
            // Columns.
            if (!string.Equals(MetaDataCollections, collectionName, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The requested collection '" + collectionName + "' is not defined.", "collectionName");
            }

            DataTable table = new DataTable(MetaDataCollections);
            table.Columns.Add("CollectionName", typeof(string));
            table.Columns.Add("NumberOfRestrictions", typeof(int));
            table.Columns.Add("NumberOfIdentifierParts", typeof(int));
            table.Rows.Add(MetaDataCollections, 0, 0);
            return table;
        }

        protected override DbTransaction BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
        {
            RequireOpen();
            return new OracleTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }

            base.Dispose(disposing);
        }

        private string GetSetting(string key)
        {
            object value;
            return _settings.TryGetValue(key, out value) ? (string)value : string.Empty;
        }

        private void RequireOpen()
        {
            if (ConnectionState.Open != _state)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
        }
    }
}
