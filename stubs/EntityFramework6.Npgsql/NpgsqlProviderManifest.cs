// Stand-in for NpgsqlProviderManifest of EntityFramework6.Npgsql: maps the EDM types to PostgreSQL store types
// (ProviderManifest.xml) and back.
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Npgsql
{
    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.ProviderManifest.xml")))
        {
        }

        /// <summary>The EDM type for a store type, with its facets.</summary>
        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (edm.PrimitiveTypeKind)
            {
                // Strings come back without the store type's length or fixed-length facets here,
                // unlike the real manifest, which keeps them.
                case PrimitiveTypeKind.String:
                    return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case PrimitiveTypeKind.Decimal:
                    Facet precision, scale;
                    if (storeType.Facets.TryGetValue("Precision", false, out precision) && !precision.IsUnbounded && precision.Value != null
                        && storeType.Facets.TryGetValue("Scale", false, out scale) && !scale.IsUnbounded && scale.Value != null)
                        return TypeUsage.CreateDecimalTypeUsage(edm, (byte)precision.Value, (byte)scale.Value);
                    return TypeUsage.CreateDecimalTypeUsage(edm);
                case PrimitiveTypeKind.DateTime:
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        /// <summary>The store type for an EDM type.</summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var store = StoreTypeNameToStorePrimitiveType[StoreTypeName(kind)];
            if (kind == PrimitiveTypeKind.Decimal)
            {
                Facet precision, scale;
                if (edmType.Facets.TryGetValue("Precision", false, out precision) && !precision.IsUnbounded && precision.Value != null
                    && edmType.Facets.TryGetValue("Scale", false, out scale) && !scale.IsUnbounded && scale.Value != null)
                    return TypeUsage.CreateDecimalTypeUsage(store, (byte)precision.Value, (byte)scale.Value);
                return TypeUsage.CreateDecimalTypeUsage(store);
            }
            if (kind == PrimitiveTypeKind.String) return TypeUsage.CreateStringTypeUsage(store, true, false);
            if (kind == PrimitiveTypeKind.DateTime) return TypeUsage.CreateDateTimeTypeUsage(store, null);
            return TypeUsage.CreateDefaultTypeUsage(store);
        }

        /// <summary>The PostgreSQL name of the store type for an EDM primitive kind.</summary>
        public static string StoreTypeName(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                // Kinds beyond these seven throw here, while the real provider also maps others,
                // such as Guid to uuid.
                default: throw new NotSupportedException("No PostgreSQL store type for " + kind + ".");
            }
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Always throws here, even for the store schema definition and mapping, which the real
            // manifest returns readers for.
            throw new NotSupportedException("No " + informationType + " for PostgreSQL.");
        }
    }
}
