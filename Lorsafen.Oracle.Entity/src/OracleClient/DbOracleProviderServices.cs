using System;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using Lorsafen.Oracle.Entity.OracleClient.OracleGen;

namespace Lorsafen.Oracle.Entity.OracleClient
{
    /// <summary>
    /// The Entity Framework services of this provider: the manifest token read from the server
    /// and the provider manifest for a token. No SQL is generated from command trees.
    /// </summary>
    public sealed class DbOracleProviderServices : DbProviderServices
    {
        public static readonly DbOracleProviderServices Instance = new DbOracleProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the server version, opening and closing a closed connection, and refuses servers
        /// older than 9.2.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            OracleServerRequirements requirements = new OracleServerRequirements(connection);
            if (!requirements.ValidateOracleServerVersion())
            {
                throw new ProviderIncompatibleException(Strings.ProviderVersionNotSupported);
            }

            return OracleServerRequirements.GetOracleServerVersion(requirements.OracleServerVersion);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new OracleProviderManifest(manifestToken);
        }
    }
}
