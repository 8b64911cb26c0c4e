using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using Lorsafen.Oracle.Entity.OracleClient;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The provider is found through the App.config that this project shares with the example.
    /// </summary>
    public class StoreSchemaTests
    {
        private readonly DbProviderManifest _manifest = DbOracleProviderServices.Instance.GetProviderManifest("Ora10g");

        [Fact]
        public void EntityFrameworkLoadsTheStoreSchemaDefinitionAndMapping()
        {
            IList<EdmSchemaError> errors;
            StoreItemCollection store = StoreItemCollection.Create(
                new[] { _manifest.GetInformation(DbProviderManifest.StoreSchemaDefinition) }, null, DbConfiguration.DependencyResolver, out errors);
            Assert.Empty(errors);

            EdmItemCollection model = new EdmItemCollection(new[] { DbProviderServices.GetConceptualSchemaDefinition(DbProviderManifest.ConceptualSchemaDefinition) });
            StorageMappingItemCollection mapping = new StorageMappingItemCollection(model, store, new[] { _manifest.GetInformation(DbProviderManifest.StoreSchemaMapping) });
            Assert.Single(mapping.GetItems<EntityContainerMapping>());
        }

        [Fact]
        public void TheConceptualSchemaIsRefusedAndUnknownInformationIsNull()
        {
            ProviderIncompatibleException conceptual = Assert.Throws<ProviderIncompatibleException>(
                () => _manifest.GetInformation(DbProviderManifest.ConceptualSchemaDefinition));
            Assert.IsType<ProviderIncompatibleException>(conceptual.InnerException);

            // Entity Framework itself refuses the null that the manifest answers.
            ProviderIncompatibleException unknown = Assert.Throws<ProviderIncompatibleException>(() => _manifest.GetInformation("Other"));
            Assert.Null(unknown.InnerException);
        }
    }
}
