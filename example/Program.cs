using System;
using System.Data.Common;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Runs the provider in Entity Framework as an application does: App.config registers it, and
    /// an EntityConnection over Model.csdl, Model.ssdl and Model.msl opens its store connection.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // The single argument is the provider connection string; exit code 2 marks wrong
            // usage, 1 a refused server and 0 success.
            if (1 != args.Length)
            {
                Console.Error.WriteLine("usage: Example.exe \"Data Source=...;Server Version=...\"");
                return 2;
            }

            // Provider must equal the invariant name registered in App.config; absolute metadata
            // paths load whatever the working directory is.
            EntityConnectionStringBuilder builder = new EntityConnectionStringBuilder
            {
                Provider = "Lorsafen.Oracle.Entity",
                ProviderConnectionString = args[0],
                Metadata = string.Join("|", new[] { "Model.csdl", "Model.ssdl", "Model.msl" }
                    .Select(file => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)))
            };

            using (EntityConnection connection = new EntityConnection(builder.ConnectionString))
            {
                connection.Open();
                DbConnection store = connection.StoreConnection;
                Console.WriteLine("Store connection: " + store.GetType().FullName);
                // Read after Open, because ServerVersion throws on a closed connection.
                Console.WriteLine("Server version: " + store.ServerVersion);
                try
                {
                    Console.WriteLine("Manifest token: " + DbProviderServices.GetProviderServices(store).GetProviderManifestToken(store));
                }
                catch (ProviderIncompatibleException e)
                {
                    // Entity Framework wraps the provider's own exceptions, except its refusal.
                    Console.WriteLine("Refused: " + (e.InnerException ?? e).Message);
                    return 1;
                }

                // The store item collection gets its ProviderManifest from this provider, so
                // GetEdmType below runs the manifest's mapping.
                StoreItemCollection storeItems = (StoreItemCollection)connection.GetMetadataWorkspace().GetItemCollection(DataSpace.SSpace);
                foreach (EntityType table in storeItems.GetItems<EntityType>())
                {
                    foreach (EdmProperty column in table.Properties)
                    {
                        // A store type the manifest cannot map throws here, and nothing catches
                        // it, so the run ends.
                        TypeUsage modelType = storeItems.ProviderManifest.GetEdmType(column.TypeUsage);
                        string facets = string.Join(", ", modelType.Facets
                            .Where(facet => null != facet.Value)
                            .Select(facet => facet.Name + "=" + facet.Value));
                        Console.WriteLine("{0}.{1} {2} -> {3} ({4})", table.Name, column.Name, column.TypeName, modelType, facets);
                    }
                }
            }

            return 0;
        }
    }
}
