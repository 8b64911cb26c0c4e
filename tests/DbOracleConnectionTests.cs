using System;
using System.Data;
using System.Data.Common;
using System.Transactions;
using Lorsafen.Oracle.Entity.OracleClient;
using Oracle.DataAccess.Client;
using Xunit;

namespace Backend.Tests
{
    public class DbOracleConnectionTests
    {
        /// <summary>
        /// The stub takes its server version from the Server Version key, so no server is needed.
        /// </summary>
        private const string ConnectionString = "Data Source=orcl;Server Version=11.2.0.1.0";

        [Fact]
        public void MembersReachTheInnerConnection()
        {
            DbOracleConnection connection = new DbOracleConnection(ConnectionString);
            DbConnection inner = connection.InnerConnection;

            // GetFactory reads the connection's DbProviderFactory, so this checks that the wrapper
            // reports the provider's singleton.
            Assert.Same(DbOracleFactory.Instance, DbProviderFactories.GetFactory(connection));
            Assert.Equal(ConnectionString, inner.ConnectionString);
            Assert.Equal("orcl", connection.DataSource);
            // Before Open, server calls throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => connection.ServerVersion);
            Assert.Throws<InvalidOperationException>(() => connection.EnlistTransaction(new CommittableTransaction()));

            connection.Open();
            Assert.Equal(ConnectionState.Open, inner.State);
            Assert.Equal("11.2.0.1.0", connection.ServerVersion);
            connection.ChangeDatabase("sales");
            Assert.Equal("sales", inner.Database);
            Assert.Equal("MetaDataCollections", connection.GetSchema().Rows[0]["CollectionName"]);
            Assert.Throws<ArgumentException>(() => connection.GetSchema("Tables"));

            DbTransaction transaction = connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
            // The transaction reports the inner connection, not the wrapper.
            Assert.Same(inner, transaction.Connection);
            transaction.Commit();
            // Commit ended the transaction, so a second end throws.
            Assert.Throws<InvalidOperationException>(() => transaction.Rollback());

            connection.Close();
            Assert.Equal(ConnectionState.Closed, inner.State);
        }

        [Fact]
        public void CommandsAreBoundToTheWrapperAndDisposeClosesTheInnerConnection()
        {
            DbOracleConnection connection = new DbOracleConnection(ConnectionString);
            DbConnection inner = connection.InnerConnection;

            DbCommand command = connection.CreateCommand();
            Assert.IsType<OracleCommand>(command);
            // Unlike the transaction, the command reports the wrapper.
            Assert.Same(connection, command.Connection);

            connection.Open();
            connection.Dispose();
            Assert.Equal(ConnectionState.Closed, inner.State);
        }
    }
}
