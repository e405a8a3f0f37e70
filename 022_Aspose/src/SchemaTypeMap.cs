/// <summary>
/// Maps eight type-name strings, decoded from StringTable when the type is initialized, one to each
/// Newtonsoft.Json.Schema JsonSchemaType listed: String, Object, Integer, Float, Null, Boolean,
/// Array and Any. A duplicate decoded key would make the initializer throw. The readonly field
/// fixes the reference but not the contents.
/// </summary>
internal static class SchemaTypeMap {
    public static readonly System.Collections.Generic.IDictionary<string, Newtonsoft.Json.Schema.JsonSchemaType> SchemaTypeMap2 = new System.Collections.Generic.Dictionary<string, Newtonsoft.Json.Schema.JsonSchemaType>() { { StringTable.DecodeString(2109226539), Newtonsoft.Json.Schema.JsonSchemaType.String }, { StringTable.DecodeString(2109226580), Newtonsoft.Json.Schema.JsonSchemaType.Object }, { StringTable.DecodeString(2109226561), Newtonsoft.Json.Schema.JsonSchemaType.Integer }, { StringTable.DecodeString(2109226611), Newtonsoft.Json.Schema.JsonSchemaType.Float }, { StringTable.DecodeString(2109610994), Newtonsoft.Json.Schema.JsonSchemaType.Null }, { StringTable.DecodeString(2109226620), Newtonsoft.Json.Schema.JsonSchemaType.Boolean }, { StringTable.DecodeString(2109581607), Newtonsoft.Json.Schema.JsonSchemaType.Array }, { StringTable.DecodeString(2109226606), Newtonsoft.Json.Schema.JsonSchemaType.Any } };
}
