/*
 * Converts a DataSet to and from a JSON object whose property names are table names and whose
 * values are written and read by DataTableConverter. When writing, each name goes through the
 * serializer's contract resolver if that resolver is a JsonStringResolver. When reading, a table
 * already in the set under that name is filled in place, and only tables not found are added.
 */
using System;
using System.Data;

internal sealed class DataSetConverter : JsonConverterBase {
    public DataSetConverter()
    {
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
        }
        else
        {
            DataSet set = (DataSet) value;
            JsonStringResolver resolver = serializer.ContractResolver as JsonStringResolver;
            DataTableConverter converter = new DataTableConverter();
            writer.WriteStartObject();
            foreach (DataTable table in set.Tables)
            {
                writer.WritePropertyName((resolver != null) ? resolver.ResolvePropertyName(table.TableName) : table.TableName);
                converter.WriteJson(writer, table, serializer);
            }
            writer.WriteEndObject();
        }
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
        {
            return null;
        }
        // A plain DataSet request avoids reflection; any other requested type is created through
        // Activator, so it needs a public parameterless constructor.
        DataSet set = (objectType == typeof(DataSet)) ? new DataSet() : ((DataSet) Activator.CreateInstance(objectType));
        DataTableConverter converter = new DataTableConverter();
        // Each pass handles one table name, and the loop stops at the first token after a table
        // that is not a property name.
        for (reader.Read(); reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName; reader.Read())
        {
            DataTable table = set.Tables[(string) reader.Value];
            bool exists = table != null;
            table = (DataTable) converter.ReadJson(reader, typeof(DataTable), table, serializer);
            if (!exists)
            {
                set.Tables.Add(table);
            }
        }
        return set;
    }

    public override bool CanConvert(Type objectType) => 
        typeof(DataSet).IsAssignableFrom(objectType);
}
