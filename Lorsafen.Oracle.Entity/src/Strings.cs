/*
 * Returns fixed English message texts as literals rather than looking them up in resources.
 */
using System.Resources;

namespace Lorsafen.Oracle.Entity
{
    internal static class Strings
    {

        internal static string UnableToDetermineStoreVersion
        {
            get
            {
                return "Could not determine storage version: a valid storage connection or a version hint is required.";
            }
        }

        internal static string ProviderVersionNotSupported
        {
            get { return "Entity framework is supported for Oracle Server 9.2 or higher"; }
        }
    }
}
