/*
 * Converts DataTable objects to and from JSON through the formatter settings. Reading accepts an
 * optional property name, used as the table name, followed by an array of row objects. ReadRow
 * fills one row per object and adds a column the first time its name appears, typing it from that
 * value via GetColumnType. Nested tables recurse through ReadRow, and other values go through the
 * settings' Deserialize.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

internal sealed class DataTableConverter : JsonConverterBase
{
    public DataTableConverter() {}

    public override void WriteJson(JsonWriter a, object b, FormatterSettingsBase c)
    {
        if (b == null)
        {
            a.WriteNull();

            return;
        }

        DataTable @as = (DataTable)b;

        object s;
        MemberSerializerBase x = c.GetContractResolver() as MemberSerializerBase;

        a.WriteStartObject();

        foreach (DataRow y in @as.Rows)
        {
            a.WriteStartArray();

            foreach (DataColumn o in y.Table.Columns)
            {
                s = y[o];

                // A cell is skipped only when NullValueHandling is Ignore and its value is null or
                // DBNull. Otherwise the column name is written, passed through the resolver when
                // that is a MemberSerializerBase, followed by the value.
                if (c.GetNullValueHandling() != NullValueHandling.Ignore || s != null && s != DBNull.Value)
                {
                    a.WritePropertyName(x != null ? x.ResolvePropertyName(o.ColumnName) : o.ColumnName);

                    c.Serialize(a, s);
                }
            }

            a.WriteEndObject();
        }

        a.WriteEndArray();
    }

    public override object ReadJson(JsonReader a, Type b, object c, FormatterSettingsBase g)
    {
        if (a.GetTokenType() == JsonToken.Null)
        {
            return null;
        }

        // An existing DataTable is filled in place; otherwise a plain DataTable is made, or, for a
        // subtype, an instance from Activator.CreateInstance.
        DataTable l = c as DataTable;

        if (l == null)
        {
            l = b == typeof(DataTable) ? new DataTable() : (DataTable)Activator.CreateInstance(b);
        }

        // A leading property name becomes TableName, and a null value after it returns the named
        // but empty table.
        if (a.GetTokenType() == JsonToken.PropertyName)
        {
            l.TableName = (string)a.GetValue();

            a.Read();

            if (a.GetTokenType() == JsonToken.Null)
            {
                return l;
            }
        }

        if (a.GetTokenType() != JsonToken.StartArray)
        {
            throw JsonSerializationException.Create(a, StringHelper.Format(StringTable.GetString(1523550186), CultureInfo.InvariantCulture, a.GetTokenType()));
        }

        a.Read();

        while (a.GetTokenType() != JsonToken.EndArray)
        {
            ReadRow(a, l, g);

            a.Read();
        }

        return l;
    }

    private static void ReadRow(JsonReader a, DataTable b, FormatterSettingsBase c)
    {
        DataRow l = b.NewRow();
        object by;

        a.Read();

        // Reads property/value pairs; the first token that is not a property name ends the row,
        // and the caller reads past it.
        while (a.GetTokenType() == JsonToken.PropertyName)
        {
            string n = (string)a.GetValue();

            a.Read();

            DataColumn g = b.Columns[n];

            // Columns are created only on first sight, so the first value seen fixes the column
            // type for all later rows.
            if (g == null)
            {
                Type y = GetColumnType(a);

                g = new DataColumn(n, y);

                b.Columns.Add(g);
            }

            if (g.DataType == typeof(DataTable))
            {
                // GetColumnType may already have read past StartArray, so this Read is conditional
                // and the first element is not skipped.
                if (a.GetTokenType() == JsonToken.StartArray)
                {
                    a.Read();
                }

                DataTable s = new DataTable();

                while (a.GetTokenType() != JsonToken.EndArray)
                {
                    ReadRow(a, s, c);
                    a.Read();
                }

                l[n] = s;
            }
            else if (g.DataType.IsArray && g.DataType != typeof(byte[]))
            {
                if (a.GetTokenType() == JsonToken.StartArray)
                {
                    a.Read();
                }

                List<object> o = new List<object>();

                while (a.GetTokenType() != JsonToken.EndArray)
                {
                    o.Add(a.GetValue());

                    a.Read();
                }

                Array x = Array.CreateInstance(g.DataType.GetElementType(), o.Count);

                ((ICollection)o).CopyTo(x, 0);

                l[n] = x;
            }
            else
            {
                // Null tokens and null deserialization results are both stored as DBNull.Value.
                if (a.GetValue() == null)
                {
                    by = DBNull.Value;
                }
                else
                {
                    by = c.Deserialize(a, g.DataType) ?? DBNull.Value;
                }

                object @as = by;

                l[n] = @as;
            }

            a.Read();
        }

        l.EndEdit();

        b.Rows.Add(l);
    }

    /// <summary>
    /// Infers a column type from the current token. Scalars take the reader's value type; null,
    /// undefined and end-of-array give string; an array of objects gives DataTable; any other array
    /// gives an array of the element type. Example: [] reads to EndArray and yields string[]. The
    /// StartArray case leaves the reader on the first element.
    /// </summary>
    private static Type GetColumnType(JsonReader a)
    {
        JsonToken b = a.GetTokenType();

        switch (b)
        {
            case JsonToken.Integer:
            case JsonToken.Float:
            case JsonToken.String:
            case JsonToken.Boolean:
            case JsonToken.Date:
            case JsonToken.Bytes:
                return a.GetValueType();

            case JsonToken.Null:
            case JsonToken.Undefined:
            case JsonToken.EndArray:
                return typeof(string);

            case JsonToken.StartArray:
                a.Read();

                if (a.GetTokenType() == JsonToken.StartObject)
                {
                    return typeof(DataTable);
                }
                else
                {
                    return GetColumnType(a).MakeArrayType();
                }
        }

        throw JsonSerializationException.Create(a, StringHelper.Format(StringTable.GetString(1523550084), CultureInfo.InvariantCulture, b));
    }

    public override bool CanConvert(Type a)
    {
        return typeof(DataTable).IsAssignableFrom(a);
    }
}
