using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using Lorsafen.Oracle.Entity.OracleClient;
using Xunit;

namespace Backend.Tests
{
    public class ManifestTests
    {
        private readonly DbProviderManifest _manifest = DbOracleProviderServices.Instance.GetProviderManifest("Ora11g");

        [Theory]
        [InlineData("int64", 0, "Edm.Int64")]
        [InlineData("ref cursor", 0, "Edm.Binary MaxLength=12345 FixedLength=True")]
        [InlineData("varchar2", 50, "Edm.String MaxLength=50 Unicode=False FixedLength=False")]
        [InlineData("nchar", 0, "Edm.String MaxLength=Max Unicode=True FixedLength=True")]
        [InlineData("clob", 0, "Edm.String MaxLength=Max Unicode=False FixedLength=False")]
        [InlineData("raw", 16, "Edm.Binary MaxLength=16 FixedLength=False")]
        [InlineData("blob", 0, "Edm.Binary MaxLength=Max FixedLength=False")]
        [InlineData("urowid", 0, "Edm.String MaxLength=Max Unicode=True FixedLength=True")]
        [InlineData("binary_float", 0, "Edm.Single")]
        [InlineData("date", 0, "Edm.DateTime")]
        [InlineData("timestamp", 0, "Edm.DateTimeOffset")]
        public void StoreTypesMapToModelTypes(string storeTypeName, int maxLength, string expected)
        {
            PrimitiveType storeType = _manifest.GetStoreTypes().Single(type => storeTypeName == type.Name);
            TypeUsage storeUsage =
                0 == maxLength ? TypeUsage.CreateDefaultTypeUsage(storeType) :
                PrimitiveTypeKind.String == storeType.PrimitiveTypeKind ? TypeUsage.CreateStringTypeUsage(storeType, false, false, maxLength) :
                TypeUsage.CreateBinaryTypeUsage(storeType, false, maxLength);

            TypeUsage modelUsage = _manifest.GetEdmType(storeUsage);

            string facets = string.Concat(modelUsage.Facets
                .Where(facet => null != facet.Value && "Nullable" != facet.Name)
                .Select(facet => " " + facet.Name + "=" + facet.Value));
            Assert.Equal(expected, modelUsage.EdmType.FullName + facets);
        }

        [Fact]
        public void UnknownTypesNullAndTheModelToStoreDirectionAreRefused()
        {
            Assert.Throws<ArgumentNullException>(() => _manifest.GetEdmType(null));
            TypeUsage byteUsage = TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Byte));
            Assert.Throws<ArgumentException>(() => _manifest.GetEdmType(byteUsage));
            Assert.Throws<NotSupportedException>(() => _manifest.GetStoreType(byteUsage));
        }
    }
}
