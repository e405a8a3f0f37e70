/*
 * Builds JSON schema nodes from .NET types. Generate checks its arguments, keeps the container in
 * a field, and hands off to GenerateSchema with RequiredMode.Always unless the root may be null.
 * PushSchema makes a schema current, records it with its type on a stack, and adds it to the
 * container. The object and open helpers then write into that current schema. GetSchemaType maps a
 * type code to a schema type and adds Null when the value isn't required and the type can hold
 * null.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Schema;
#endregion

internal sealed partial class JsonSchemaGenerator
{
    private SchemaReferenceResolver _referenceResolver;
    private ContractResolver _schemaOptions;
    private ItemContainer _container;
    private JsonSchemaNode _currentSchema;
    private readonly IList<TypeSchemaPair> _stack = new List<TypeSchemaPair>();

    public SchemaReferenceResolver GetReferenceResolver()
    {
        return ( _referenceResolver );
    }

    public void SetReferenceResolver( SchemaReferenceResolver value )
    {
        _referenceResolver = value;
    }

    /// <summary>
    /// Falls back to the shared default resolver when no options were set, and setting null brings
    /// the fallback back.
    /// </summary>
    public ContractResolver GetSchemaOptions()
    {
        if ( _schemaOptions == null )
        {
            return ( MemberSerializerBase.GetDefaultResolver() );
        }

        return ( _schemaOptions );
    }

    public void SetSchemaOptions( ContractResolver value )
    {
        _schemaOptions = value;
    }

    private JsonSchemaNode GetCurrentSchema()
    {
        return ( _currentSchema );
    }

    /// <summary>
    /// The order matters: the schema becomes current, is pushed, and is registered in the
    /// container, so each pushed schema lands in the container's items.
    /// </summary>
    private void PushSchema( TypeSchemaPair pair )
    {
        _currentSchema = pair.GetSchema();
        _stack.Add( pair );
        _container.GetItems().Add( pair.GetSchema() );
    }

    public JsonSchemaNode Generate( Type type )
    {
        return this.Generate( type, new ItemContainer(), false );
    }

    public JsonSchemaNode Generate( Type type, ItemContainer container )
    {
        return this.Generate( type, container, false );
    }

    public JsonSchemaNode Generate( Type type, bool rootSchemaNullable )
    {
        return this.Generate( type, new ItemContainer(), rootSchemaNullable );
    }

    public JsonSchemaNode Generate( Type type, ItemContainer container, bool rootSchemaNullable )
    {
        ArgumentGuard.RequireNotNull( type, StringTable.GetString( 1522945549 ) );
        ArgumentGuard.RequireNotNull( container, StringTable.GetString( 1523568119 ) );

        // Kept in a field for PushSchema during the run, so two Generate calls running at once on
        // one instance would share it.
        _container = container;

        // rootSchemaNullable false gives Always, so no Null is added to the root; true gives
        // Default, which allows Null.
        return this.GenerateSchema( type, !rootSchemaNullable ? RequiredMode.Always : RequiredMode.Default, false );
    }

    private JsonSchemaType AddNullType( JsonSchemaType type, RequiredMode required )
    {
        // Example: String with RequiredMode.Default becomes String | Null, while with Always it
        // stays String.
        if ( required != RequiredMode.Always )
        {
            return ( type | JsonSchemaType.Null );
        }

        return ( type );
    }

    private bool HasFlag( TypeNameMode value, TypeNameMode flag )
    {
        // True only when every bit of flag is set in value, so a zero flag always matches.
        return ( ( value & flag ) == flag );
    }

    private void GenerateObjectSchema( Type type, TypeMetadata metadata )
    {
        // Replaces any existing property map on the current schema with a fresh one.
        this.GetCurrentSchema().SetProperties( new Dictionary<string, JsonSchemaNode>() );

        foreach ( MemberDescriptor property in metadata.Properties )
        {
            // Only properties whose IsRequired is false are added to the map.
            if ( !property.IsRequired() )
            {
                // A property counts as optional when its horizontal align is Ignore, its vertical
                // align (null read as zero) carries the Ignore flag, or Include or Skip is set;
                // GenerateSchema receives the negation.
                bool optional = property.GetHorizontalAlign() == InclusionMode.Ignore
                    || this.HasFlag( property.GetVerticalAlign().GetValueOrDefault(), TypeNameMode.Ignore )
                    || property.Include != null
                    || property.Skip != null;

                JsonSchemaNode propertySchema = this.GenerateSchema( property.GetDeclaringType(), property.GetScale(), !optional );

                // A non-null property value becomes the schema default, converted through
                // Node.FromObject.
                if ( property.GetValue() != null )
                {
                    propertySchema.SetDefaultValue( Node.FromObject( property.GetValue() ) );
                }

                // Add on this Dictionary throws when two properties share a name.
                this.GetCurrentSchema().GetProperties().Add( property.GetName(), propertySchema );
            }
        }

        // Other types keep the setting from JsonSchemaNode's constructor, which allows
        // unconstrained properties.
        if ( ReflectionHelpers2.IsSealedType( type ) )
        {
            this.GetCurrentSchema().SetAllowUnconstrainedProperties( false );
        }
    }

    /// <summary>
    /// Ignores both arguments and only allows unconstrained properties on the current schema.
    /// </summary>
    private void GenerateOpenSchema( Type type, ObjectHolder holder )
    {
        this.GetCurrentSchema().SetAllowUnconstrainedProperties( true );
    }

    /// <summary>
    /// A missing value means no restriction, so every flag is compatible; a None flag also matches,
    /// since value &amp; 0 equals 0.
    /// </summary>
    internal static bool IsTypeCompatible( JsonSchemaType? value, JsonSchemaType flag )
    {
        if ( !value.HasValue )
        {
            return true;
        }

        if ( ( value & flag ) == flag )
        {
            return true;
        }

        // Integer fits a Float schema: value Float with flag Integer returns true, but value
        // Integer with flag Float returns false.
        if ( flag == JsonSchemaType.Integer && ( value & JsonSchemaType.Float ) == JsonSchemaType.Float )
        {
            return true;
        }

        return false;
    }

    private JsonSchemaType GetSchemaType( Type type, RequiredMode required )
    {
        JsonSchemaType nullType = JsonSchemaType.None;

        // Null is added only when the value isn't required and TypeHelper allows null; Nullable<T>
        // is then unwrapped, so int? with Default maps as Int32 to Integer | Null.
        if ( required != RequiredMode.Always && TypeHelper.AllowsNull( type ) )
        {
            nullType = JsonSchemaType.Null;

            if ( TypeHelper.IsNullableType( type ) )
            {
                type = Nullable.GetUnderlyingType( type );
            }
        }

        TypeCodeKind typeCode = TypeCodeResolver.GetDbType( type );
        switch ( typeCode )
        {
        // Empty and Object codes both map to String.
        case TypeCodeKind.Empty:
        case TypeCodeKind.Object:
            return nullType | JsonSchemaType.String;
        case TypeCodeKind.DBNull:
            return nullType | JsonSchemaType.Null;
        case TypeCodeKind.Boolean:
            return nullType | JsonSchemaType.Boolean;
        case TypeCodeKind.Char:
            return nullType | JsonSchemaType.String;
        case TypeCodeKind.SByte:
        case TypeCodeKind.Int16:
        case TypeCodeKind.UInt16:
        case TypeCodeKind.Int32:
        case TypeCodeKind.Byte:
        case TypeCodeKind.UInt32:
        case TypeCodeKind.Int64:
        case TypeCodeKind.UInt64:
            return nullType | JsonSchemaType.Integer;
        case TypeCodeKind.Single:
        case TypeCodeKind.Double:
        case TypeCodeKind.Decimal:
            return nullType | JsonSchemaType.Float;
        case TypeCodeKind.DateTime:
            return nullType | JsonSchemaType.String;
        case TypeCodeKind.Guid:
        case TypeCodeKind.TimeSpan:
        case TypeCodeKind.Uri:
        case TypeCodeKind.String:
        case TypeCodeKind.Bytes:
            return nullType | JsonSchemaType.String;
        // Any other code throws a JsonException naming the code and the type.
        default:
            throw new Newtonsoft.Json.JsonException( StringHelper.Format( StringTable.GetString( 1523566703 ), CultureInfo.InvariantCulture, typeCode, type ) );
        }
    }

    /// <summary>
    /// Immutable pairing of a type with the schema built for it; both must be non-null.
    /// </summary>
    private sealed class TypeSchemaPair
    {
        private readonly Type _type;
        private readonly JsonSchemaNode _schema;

        public TypeSchemaPair( Type type, JsonSchemaNode schema )
        {
            ArgumentGuard.RequireNotNull( type, StringTable.GetString( 1522945549 ) );
            ArgumentGuard.RequireNotNull( schema, StringTable.GetString( 1523567872 ) );

            _type = type;
            _schema = schema;
        }

        public Type GetSourceType()
        {
            return ( _type );
        }

        public JsonSchemaNode GetSchema()
        {
            return ( _schema );
        }
    }
}
