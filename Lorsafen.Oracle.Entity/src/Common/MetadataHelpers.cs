using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;

namespace Lorsafen.Oracle.Entity.Common
{
    /// <summary>
    /// Reads facets of type usages.
    /// </summary>
    internal static class MetadataHelpers
    {
        /// <summary>
        /// True with the value where the type carries a bounded MaxLength facet; otherwise false
        /// and 0.
        /// </summary>
        internal static bool TryGetMaxLength(TypeUsage type, out int maxLength)
        {
            Facet facet;
            if (type.Facets.TryGetValue(DbProviderManifest.MaxLengthFacetName, false, out facet) &&
                null != facet.Value &&
                !facet.IsUnbounded)
            {
                maxLength = (int)facet.Value;
                return true;
            }

            maxLength = 0;
            return false;
        }
    }
}
