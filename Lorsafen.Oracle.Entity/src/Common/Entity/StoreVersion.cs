using System;
using System.Data.Common;
using System.Data;

namespace Lorsafen.Oracle.Entity.Common.Entity
{
    /// <summary>
    /// Encapsulates logic about guessing store version based on a connection
    /// </summary>
    internal class StoreVersion
    {
        private readonly DbConnection _connection;
        private string _version;

        /// <summary>
        /// The connection is used but not owned; nothing here disposes it.
        /// </summary>
        internal StoreVersion(DbConnection connection)
        {
            _connection = connection;
        }

        internal string Version
        {
            get
            {
                // The first successful read is cached, so later changes to the connection do not
                // refresh the version. A null result is fetched again on the next call.
                if (null == _version)
                {
                    _version = GetServerVersion();
                }

                return _version;
            }
        }

        /// <summary>
        /// Attempts to get server version form the connection. 
        /// If connection is closed should be able to open and close it without 
        /// loosing the opened state on exit.
        /// </summary>
        /// <returns></returns>
        private string GetServerVersion()
        {
            // Only a connection that was not open is opened, and it is closed again in finally
            // even if ServerVersion throws. A caller's open connection stays open.
            bool connectionIsOpen = _connection.State == ConnectionState.Open;

            try
            {
                if (false == connectionIsOpen)
                {
                    _connection.Open();
                }

                return _connection.ServerVersion;
            }
            finally
            {
                if (false == connectionIsOpen)
                {
                    _connection.Close();
                }
            }
        }
    }
}
