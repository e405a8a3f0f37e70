/*
 * Converts a DataTable to a JSON array with one object per row and one property per column, and
 * reads such an array back into a table. ReadJson checks the outer shape and calls CreateRow once
 * per object. CreateRow adds a column the first time a property name appears, using
 * GetColumnDataType to infer its type from that first value. Arrays of objects become nested
 * tables by calling CreateRow recursively. Each reading method leaves the reader on the last token
 * it consumed, and the caller's Read moves it to the next token.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

/// <summary>
/// Converts a data table to and from JSON.
/// </summary>
internal sealed class DataTableConverter : JsonConverterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTableConverter"/> class.
    /// </summary>
    public DataTableConverter()
    {
    }

    /// <summary>
    /// Writes the json.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="value">The value.</param>
    /// <param name="serializer">The serializer.</param>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }

        System.Data.DataTable table = (System.Data.DataTable)value;

        object dataValue;

        // When the resolver is not a JsonStringResolver this is null, and column names are written
        // unchanged.
        JsonStringResolver contractResolver = serializer.GetContractResolver() as JsonStringResolver;

        writer.WriteStartArray();

        foreach (System.Data.DataRow row in table.Rows)
        {
            writer.WriteStartObject();

            foreach (System.Data.DataColumn column in row.Table.Columns)
            {
                dataValue = row[column];

                // Under ImageCategory.Ignore, null and DBNull cells are left out, so that row's
                // object has no property for the column.
                if (serializer.GetNullValueHandling() == ImageCategory.Ignore && (dataValue == null || dataValue == System.DBNull.Value))
                {
                    continue;
                }

                string propertyName = contractResolver != null ? contractResolver.GetResolvedPropertyName(column.ColumnName) : column.ColumnName;

                writer.WritePropertyName(propertyName);

                // Every cell goes back through the serializer, so a nested DataTable value is
                // written by whichever converter the serializer picks for it.
                serializer.Serialize(writer, dataValue);
            }

            writer.WriteEndObject();
        }

        writer.WriteEndArray();
    }

    /// <summary>
    /// Reads the json.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <param name="existingValue">The existing value.</param>
    /// <param name="serializer">The serializer.</param>
    /// <returns>The 'System.Data.DataTable'.</returns>
    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.Null)
        {
            return null;
        }

        System.Data.DataTable dt = existingValue as System.Data.DataTable;

        if (dt == null)
        {
            // A supplied table is filled in place, so read rows are appended to any rows it
            // already holds. A derived table type is created through its parameterless
            // constructor.
            dt = objectType == typeof(System.Data.DataTable) ? new System.Data.DataTable() : (System.Data.DataTable)System.Activator.CreateInstance(objectType);
        }

        // A reader on a property name gives the table its name. A null value after that name
        // returns the empty, named table.
        if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.PropertyName)
        {
            dt.TableName = (string)reader.GetValue();

            reader.Read();
            if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.Null)
            {
                return dt;
            }
        }

        if (reader.GetTokenType() != Newtonsoft.Json.JsonToken.StartArray)
        {
            throw Newtonsoft.Json.JsonSerializationException.Create(reader, KeyComparisons.FormatWith(StringTable.DecodeString(2109239444), System.Globalization.CultureInfo.InvariantCulture, reader.GetTokenType()));
        }

        // This steps from StartArray onto the first StartObject, or onto EndArray when the array
        // is empty.
        reader.Read();

        // Each CreateRow call starts on StartObject and ends on EndObject, and the Read after it
        // moves on to the next object or to EndArray.
        while (reader.GetTokenType() != Newtonsoft.Json.JsonToken.EndArray)
        {
            CreateRow(reader, dt, serializer);

            reader.Read();
        }

        return dt;
    }

    /// <summary>
    /// Reads one row into the table, adding columns as needed.
    /// </summary>
    private static void CreateRow(JsonReader reader, System.Data.DataTable dt, JsonSerializer serializer)
    {
        System.Data.DataRow dataRow = dt.NewRow();

        // For an empty object this lands on EndObject, and a row is added with only NewRow's
        // initial values.
        reader.Read();
        while (reader.GetTokenType() == Newtonsoft.Json.JsonToken.PropertyName)
        {
            string propertyName = (string)reader.GetValue();

            reader.Read();

            // A column's type is fixed by the first value seen for its name. If the first row has
            // {"n":5}, "n" becomes the reader's integer value type, and later values are
            // deserialized to that type.
            System.Data.DataColumn dataColumn = dt.Columns[propertyName];

            if (dataColumn == null)
            {
                System.Type columnType = GetColumnDataType(reader);

                dataColumn = new System.Data.DataColumn(propertyName, columnType);

                dt.Columns.Add(dataColumn);
            }

            // For a new column, GetColumnDataType has already read past StartArray. For an
            // existing column the reader is still on StartArray, so the skip is conditional.
            if (dataColumn.DataType == typeof(System.Data.DataTable))
            {
                if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.StartArray)
                {
                    reader.Read();
                }

                DataTable nestedDt = new System.Data.DataTable();

                while (reader.GetTokenType() != Newtonsoft.Json.JsonToken.EndArray)
                {
                    CreateRow(reader, nestedDt, serializer);

                    reader.Read();
                }

                dataRow[propertyName] = nestedDt;
            }
            else if (dataColumn.DataType.IsArray && dataColumn.DataType != typeof(byte[]))
            {
                if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.StartArray)
                {
                    reader.Read();
                }

                // Elements are taken as raw reader values, without the serializer, and must fit
                // the column's element type when copied.
                List<object> o = new System.Collections.Generic.List<object>();

                while (reader.GetTokenType() != Newtonsoft.Json.JsonToken.EndArray)
                {
                    o.Add(reader.GetValue());

                    reader.Read();
                }

                // With [1,2,3], the list holds three values and a three-element array of the
                // element type is created.
                System.Array destinationArray = System.Array.CreateInstance(dataColumn.DataType.GetElementType(), o.Count);

                ((System.Collections.ICollection)o).CopyTo(destinationArray, 0);

                dataRow[propertyName] = destinationArray;
            }
            else
            {
                object value;
                // A JSON null, and a null from the serializer, are both stored as DBNull.
                if (reader.GetValue() == null)
                {
                    value = System.DBNull.Value;
                }
                else
                {
                    value = serializer.Deserialize(reader, dataColumn.DataType) ?? System.DBNull.Value;
                }

                dataRow[propertyName] = value;
            }

            // Moves past the value to the next property name or to the row's EndObject.
            reader.Read();
        }
        dataRow.EndEdit();

        dt.Rows.Add(dataRow);
    }

    /// <summary>
    /// Guesses the type of the column.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>The 'System.Type'.</returns>
    private static System.Type GetColumnDataType(JsonReader reader)
    {
        // Scalar tokens take the CLR type the reader gives their value. Null, undefined and an
        // empty array's EndArray give string.
        Newtonsoft.Json.JsonToken dataValue = reader.GetTokenType();

        switch (dataValue)
        {
            case Newtonsoft.Json.JsonToken.Integer:
            case Newtonsoft.Json.JsonToken.Float:
            case Newtonsoft.Json.JsonToken.String:
            case Newtonsoft.Json.JsonToken.Boolean:
            case Newtonsoft.Json.JsonToken.Date:
            case Newtonsoft.Json.JsonToken.Bytes:
                return reader.GetValueType();
            case Newtonsoft.Json.JsonToken.Null:
            case Newtonsoft.Json.JsonToken.Undefined:
            case Newtonsoft.Json.JsonToken.EndArray:
                return typeof(string);
            // This Read moves the caller's reader, which later branches rely on. "[{...}]" gives a
            // nested table, and "[]" reaches EndArray, which gives a string array.
            case Newtonsoft.Json.JsonToken.StartArray:
                reader.Read();
                if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.StartObject)
                {
                    return typeof(System.Data.DataTable);
                }

                // Nesting recurses: "[[1]]" gives an array of arrays of the integer type.
                return GetColumnDataType(reader).MakeArrayType();
            default:
                // Other tokens, such as an object used as a value, throw.
                throw Newtonsoft.Json.JsonSerializationException.Create(reader, KeyComparisons.FormatWith(StringTable.DecodeString(2109239498), CultureInfo.InvariantCulture, dataValue));
        }
    }

    /// <summary>
    /// Determines whether this instance can convert the specified value type.
    /// </summary>
    /// <param name="valueType">Type of the value.</param>
    /// <returns>The 'System.Boolean'.</returns>
    public override bool CanConvert(System.Type valueType)
    {
        // Derived table types are accepted too and are created through Activator in ReadJson.
        return typeof(System.Data.DataTable).IsAssignableFrom(valueType);
    }
}
