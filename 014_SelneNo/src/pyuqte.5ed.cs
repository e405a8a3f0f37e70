/*
 * Maps the eight schema type names, taken from StringTable, to their JsonSchemaType values, Any
 * included. The dictionary uses the default ordinal, case-sensitive string comparer, and a
 * repeated name would make the type's initializer throw.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Schema;

internal static class JsonSchemaTypeMap
{
	public static readonly IDictionary<string, JsonSchemaType> SchemaTypesByName = new Dictionary<string, JsonSchemaType>
	{
		{
			StringTable.GetString(1522689931),
			JsonSchemaType.String
		},
		{
			StringTable.GetString(1523568260),
			JsonSchemaType.Object
		},
		{
			StringTable.GetString(1523568267),
			JsonSchemaType.Integer
		},
		{
			StringTable.GetString(1522945782),
			JsonSchemaType.Float
		},
		{
			StringTable.GetString(1522930163),
			JsonSchemaType.Null
		},
		{
			StringTable.GetString(1523566969),
			JsonSchemaType.Boolean
		},
		{
			StringTable.GetString(1522878711),
			JsonSchemaType.Array
		},
		{
			StringTable.GetString(1523566959),
			JsonSchemaType.Any
		}
	};
}
