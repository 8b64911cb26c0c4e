/*
 * Supplies Entity Framework's provider manifest for Oracle from XML embedded in this assembly, and
 * converts store column types to EDM type usages. The base class is built from the embedded
 * manifest reader, and that reader also supplies the StoreTypeNameToEdmPrimitiveType map that
 * GetEdmType uses. Store schema definition and mapping requests are answered with readers over two
 * further embedded resources; conceptual schema requests throw, and any other request yields null.
 */
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using Lorsafen.Oracle.Entity.Common;

namespace Lorsafen.Oracle.Entity.OracleClient.OracleGen
{
    internal class OracleProviderManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// The three resource names must match the logical names of resources embedded in the
        /// executing assembly. A mismatch makes GetManifestResourceStream return null, and
        /// XmlReader.Create then throws ArgumentNullException.
        /// </summary>
        private const string ProviderManifestResource = "Lorsafen.Oracle.Entity.Resources.ProviderManifest.xml";

        private const string StoreSchemaDefinitionResource = "Lorsafen.Oracle.Entity.Resources.StoreSchemaDefinition.ssdl";

        private const string StoreSchemaMappingResource = "Lorsafen.Oracle.Entity.Resources.StoreSchemaMapping.msl";

        private string _providerName;

        private OracleVersion _version;

        /// <summary>
        /// GetProviderManifest runs before the constructor body, so a missing manifest resource
        /// makes construction fail.
        /// </summary>
        public OracleProviderManifest(string manifestToken)
            :base(GetProviderManifest())
        {

        }

        #region DbProviderManifest Overloaded Methods
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            throw new NotSupportedException();
        }

        //
        // Summary:
        //     Returns an System.Xml.XmlReader for the specified information type.
        //
        // Returns:
        //     Returns an System.Xml.XmlReader to read the contents of the requested information.
        //
        //  Parameters:
        //    informationType:
        //      The type of information to request (for example, StorageSchemaDefinition).
        protected override XmlReader GetDbInformation(string informationType)
        {
            // GetXmlResource throws if XmlReader not found.

            if (StoreSchemaDefinition == informationType)
            {
                // StoreSchemaDefinition and StoreSchemaMapping are the DbProviderManifest
                // constants that Entity Framework passes here when it needs the store schema model
                // and its mapping.
                return GetStoreSchemaDescription();
            }
            else if (StoreSchemaMapping == informationType)
            {
                return GetStoreSchemaMapping();
            }
            else if (ConceptualSchemaDefinition == informationType)
            {
                // Conceptual schema requests are refused with an exception, while unrecognised
                // information types fall through to null.
                throw Error.ProviderIncompatible();
            }
            else
            {
                // No information returned
                return null;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Converts a store type to an EDM type usage. The lowercased store type name must be a key
        /// of the manifest's type map, or ArgumentException is thrown. It must also match a case
        /// below, or NotSupportedException is thrown. String and binary cases only collect facets
        /// and break out to the second switch, which builds the usage.
        /// </summary>
        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (null == storeType)
            {
                throw Error.ArgumentNull("storeType");
            }

            // Lowercasing lets a name such as VARCHAR2 match the lowercase case labels below.
            string storeTypeName = storeType.EdmType.Name.ToLowerInvariant();

            if (!StoreTypeNameToEdmPrimitiveType.ContainsKey(storeTypeName))
            {
                throw new ArgumentException(string.Format(@"The underlying provider does not support the type '{0}'.", storeTypeName));
            }

            PrimitiveType edmPrimitiveType = StoreTypeNameToEdmPrimitiveType[storeTypeName];

            // maxLength and isUnicode are preset because some cases never assign them. clob, nclob
            // and blob skip TryGetMaxLength, and the binary cases never set isUnicode, which the
            // binary builders do not read.
            int maxLength = 0;
            bool isUnicode = true;
            bool isFixedLength;
            bool shouldUseMaxLength;
            PrimitiveTypeKind primitiveTypeKind;
            switch (storeTypeName)
            {
                // These types take the default facets of the mapped primitive type, so any facets
                // on storeType are not carried over.
                case "bool":
                case "int":
                case "int16":
                case "int32":
                case "int64":
                case "double":
                case "decimal":
                    {
                        return TypeUsage.CreateDefaultTypeUsage(edmPrimitiveType);
                    }

                case "ref cursor":
                    {
                        return TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, true, 12345);
                    }

                case "varchar2":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        // shouldUseMaxLength is true when storeType has no MaxLength facet, and in
                        // that case the overload without a length is used below. Example: varchar2
                        // with MaxLength 50 makes TryGetMaxLength return true, so
                        // shouldUseMaxLength is false and the result is a string usage with
                        // maxLength 50; without the facet, the usage carries no length.
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isUnicode = false;
                        isFixedLength = false;
                        break;
                    }

                case "char":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isUnicode = false;
                        isFixedLength = true;
                        break;
                    }

                case "nvarchar2":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isUnicode = true;
                        isFixedLength = false;
                        break;
                    }

                case "nchar":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isUnicode = true;
                        isFixedLength = true;
                        break;
                    }

                // Large object types always take the overload without a length; no MaxLength facet
                // is read for them.
                case "clob":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = true;
                        isUnicode = false;
                        isFixedLength = false;
                        break;
                    }

                case "nclob":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = true;
                        isUnicode = true;
                        isFixedLength = false;
                        break;
                    }

                case "blob":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.Binary;
                        shouldUseMaxLength = true;
                        isFixedLength = false;
                        break;
                    }

                case "raw":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.Binary;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isFixedLength = false;
                        break;
                    }

                case "long raw":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.Binary;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isFixedLength = false;
                        break;
                    }

                // Row identifiers are exposed as fixed-length Unicode strings, keeping any
                // MaxLength facet found on storeType.
                case "rowid":
                case "urowid":
                    {
                        primitiveTypeKind = PrimitiveTypeKind.String;
                        shouldUseMaxLength = !MetadataHelpers.TryGetMaxLength(storeType, out maxLength);
                        isUnicode = true;
                        isFixedLength = true;
                        break;
                    }

                case "guid":
                case "binary_float":
                case "binary_double":
                    {
                        return TypeUsage.CreateDefaultTypeUsage(edmPrimitiveType);
                    }

                case "date":
                    {
                        // The mapped primitive type is not used here: date always becomes an EDM
                        // DateTime with null precision.
                        PrimitiveType dateTimeEdmType = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.DateTime);
                        return TypeUsage.CreateDateTimeTypeUsage(dateTimeEdmType, null);
                    }

                case "timestamp":
                    {
                        // timestamp becomes DateTimeOffset with null precision and likewise
                        // ignores the mapped primitive type.
                        PrimitiveType timeStampEdmType = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.DateTimeOffset);
                        return TypeUsage.CreateDateTimeOffsetTypeUsage(timeStampEdmType, null);
                    }

                default:
                    {
                        throw new NotSupportedException(string.Format(@"The underlying provider does not support the type '{0}'.", storeTypeName));
                    }
            }

            // Every other case has already returned or thrown, so only the string and binary cases
            // reach this point with primitiveTypeKind assigned.
            Debug.Assert(
                PrimitiveTypeKind.String == primitiveTypeKind ||
                PrimitiveTypeKind.Binary == primitiveTypeKind,
                "at this point only string and binary stype should be present.");

            switch (primitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    {
                        // The sense is inverted: shouldUseMaxLength being true picks the overload
                        // without a length.
                        return
                           shouldUseMaxLength ?
                           TypeUsage.CreateStringTypeUsage(edmPrimitiveType, isUnicode, isFixedLength) :
                           TypeUsage.CreateStringTypeUsage(edmPrimitiveType, isUnicode, isFixedLength, maxLength);
                    }

                case PrimitiveTypeKind.Binary:
                    {
                        return
                            shouldUseMaxLength ?
                            TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, isFixedLength) :
                            TypeUsage.CreateBinaryTypeUsage(edmPrimitiveType, isFixedLength, maxLength);
                    }

                default:
                    {
                        throw new NotSupportedException(string.Format(@"The underlying provider does not support the type '{0}'.", storeTypeName));
                    }
            }
        }

        /// <summary>
        /// Returns schema visible by client applications as store schema
        /// </summary>
        /// <returns></returns>
        private static XmlReader GetStoreSchemaDescription()
        {
            return GetXmlResource(StoreSchemaDefinitionResource);
        }

        /// <summary>
        /// Returns schema mapping for store schema
        /// </summary>
        /// <returns></returns>
        private static XmlReader GetStoreSchemaMapping()
        {
            return GetXmlResource(StoreSchemaMappingResource);
        }

        private static XmlReader GetProviderManifest()
        {
            return GetXmlResource(ProviderManifestResource);
        }

        /// <summary>
        /// Opens an embedded resource of the executing assembly as an XmlReader whose base URI is
        /// the resource name; a null or empty name is rejected before the lookup.
        /// </summary>
        private static XmlReader GetXmlResource(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentNullException(resourceName);
            }

            return XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName), null, resourceName);
        }
        #endregion
    }
}
