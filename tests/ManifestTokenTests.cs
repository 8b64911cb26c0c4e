using System;
using System.Data;
using System.Data.Entity.Core;
using Lorsafen.Oracle.Entity;
using Lorsafen.Oracle.Entity.Common.Entity;
using Lorsafen.Oracle.Entity.OracleClient;
using Lorsafen.Oracle.Entity.OracleClient.OracleGen;
using Xunit;

namespace Backend.Tests
{
    public class ManifestTokenTests
    {
        [Fact]
        public void ProviderServicesAnswerTheTokenAndCloseWhatTheyOpened()
        {
            DbOracleConnection connection = new DbOracleConnection("Data Source=orcl;Server Version=10.2.0.4.0");

            Assert.Equal("Ora10g", DbOracleProviderServices.Instance.GetProviderManifestToken(connection));
            Assert.Equal(ConnectionState.Closed, connection.State);
        }

        [Fact]
        public void AnOpenConnectionStaysOpen()
        {
            DbOracleConnection connection = new DbOracleConnection("Server Version=11.2.0.1.0");
            connection.Open();

            Assert.Equal("11.2.0.1.0", new StoreVersion(connection).Version);
            Assert.Equal(ConnectionState.Open, connection.State);
        }

        [Fact]
        public void ServersBefore92AreRefused()
        {
            DbOracleConnection connection = new DbOracleConnection("Server Version=9.0.1.0.0");

            ProviderIncompatibleException refusal = Assert.Throws<ProviderIncompatibleException>(
                () => DbOracleProviderServices.Instance.GetProviderManifestToken(connection));
            Assert.Equal(Strings.ProviderVersionNotSupported, refusal.Message);
        }

        [Theory]
        [InlineData("Oracle Database 10g Release 10.2.0.4.0 - Production", "Oracle10g", true)]
        [InlineData("9.2.0.1.0", "Oracle92", true)]
        [InlineData("9.0.1.0.0", "Oracle9i", false)]
        [InlineData("8.1.7", "Oracle8i", false)]
        public void VersionStringsAreParsedAndClassified(string serverVersion, string expected, bool valid)
        {
            OracleServerRequirements requirements = new OracleServerRequirements(new DbOracleConnection("Server Version=" + serverVersion));

            Assert.Equal(expected, requirements.OracleServerVersion.ToString());
            Assert.Equal(valid, requirements.ValidateOracleServerVersion());
        }

        [Fact]
        public void TheParserRefusesAVersionWithoutADotAndMajorsAbove11()
        {
            Assert.Throws<InvalidOperationException>(() => new OracleServerRequirements(new DbOracleConnection("Server Version=10")));
            ArgumentException major12 = Assert.Throws<ArgumentException>(() => new OracleServerRequirements(new DbOracleConnection("Server Version=12.1.0.2.0")));
            Assert.Equal(Strings.UnableToDetermineStoreVersion, major12.Message);
        }
    }
}
