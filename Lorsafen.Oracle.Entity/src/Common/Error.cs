using System;
using System.Data.Entity.Core;

namespace Lorsafen.Oracle.Entity.Common
{
    /// <summary>
    /// Creates the exceptions that this provider throws.
    /// </summary>
    internal static class Error
    {
        internal static ArgumentNullException ArgumentNull(string parameterName)
        {
            return new ArgumentNullException(parameterName);
        }

        internal static ProviderIncompatibleException ProviderIncompatible()
        {
            return new ProviderIncompatibleException();
        }

        /// <summary>
        /// The detail follows the general message; an empty detail leaves the message alone.
        /// </summary>
        internal static NotSupportedException ProviderNotSupported(string detail)
        {
            return new NotSupportedException(Strings.ProviderVersionNotSupported + detail);
        }
    }
}
