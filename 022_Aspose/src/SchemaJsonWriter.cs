/*
 * Serializes a SchemaDefinition tree through a JsonWriter. WriteSchema records each schema in
 * collectionHolder, then emits its members between iue and iuk, skipping null values. Nested
 * schemas go through WriteReference, which writes a short form holding only kfq() when
 * collectionHolder.qua resolves that value, and otherwise recurses into WriteSchema. Lists are
 * bracketed by iuf and vsb.
 */
using System.Collections.Generic;

internal sealed partial class SchemaJsonWriter
{
    private readonly JsonWriter writer;

    private readonly ElementCollectionHolder collectionHolder;

    public SchemaJsonWriter(JsonWriter jsonWriter, ElementCollectionHolder holder)
    {
        ArgumentCheck.agsu(jsonWriter, StringTable.DecodeString(2109242384));
        writer = jsonWriter;
        collectionHolder = holder;
    }

    private void WriteReference(SchemaDefinition schema)
    {
        // Example: a child whose kfq() is non-null and found by qua gets only iue, one name, kfq()
        // passed to iuk, and a closing iuk(), in place of its full body.
        if (schema.kfq() != null && collectionHolder.qua(schema.kfq()) != null)
        {
            writer.iue();
            writer.iuc(StringTable.DecodeString(2109242857));
            writer.iuk(schema.kfq());
            writer.iuk();
            return;
        }

        WriteSchema(schema);
    }

    public void WriteSchema(SchemaDefinition schema)
    {
        ArgumentCheck.agsu(schema, StringTable.DecodeString(2109225598));
        // The Contains check keeps each schema in the holder's list once, even when it is written
        // more than once.
        if (!collectionHolder.GetItems().Contains(schema))
        {
            collectionHolder.GetItems().Add(schema);
        }

        writer.iue();
        WriteProperty(writer, StringTable.DecodeString(2109594303), schema.kfq());
        WriteProperty(writer, StringTable.DecodeString(2109225244), schema.kfr());
        WriteProperty(writer, StringTable.DecodeString(2109225224), schema.apne());
        WriteProperty(writer, StringTable.DecodeString(2109225088), schema.apml());
        WriteProperty(writer, StringTable.DecodeString(2109225076), schema.apmw());
        WriteProperty(writer, StringTable.DecodeString(2109225035), schema.kfs());
        WriteProperty(writer, StringTable.DecodeString(2109226175), schema.kft());

        // Nullable members are written only when they have a value.
        if (schema.apmm().HasValue)
        {
            WriteProperty(StringTable.DecodeString(2109665649), writer, schema.apmm().GetValueOrDefault());
        }

        // When apnk() is false, the name is followed by the false flag itself. When it is true,
        // the apna() schema is written instead, or nothing at all if that is null. The
        // apmz()/apmr() pair below follows the same rule.
        if (!schema.apnk())
        {
            writer.iuc(StringTable.DecodeString(2109225307));
            writer.iuc(schema.apnk());
        }
        else if (schema.apna() != null)
        {
            writer.iuc(StringTable.DecodeString(2109225307));
            WriteReference(schema.apna());
        }

        if (!schema.apmz())
        {
            writer.iuc(StringTable.DecodeString(2109225334));
            writer.iuc(schema.apmz());
        }
        else if (schema.apmr() != null)
        {
            writer.iuc(StringTable.DecodeString(2109225334));
            WriteReference(schema.apmr());
        }

        WriteProperty(writer, StringTable.DecodeString(2109225278), schema.apms());
        WriteProperty(writer, StringTable.DecodeString(2109225320), schema.apnb());
        // Placed here so its entry follows the apnb() property in the output.
        WriteItems(schema);
        WriteProperty(writer, StringTable.DecodeString(2109225122), schema.apmy());
        WriteProperty(writer, StringTable.DecodeString(2109225132), schema.apnf());
        WriteProperty(writer, StringTable.DecodeString(2109225182), schema.kfu());
        WriteProperty(writer, StringTable.DecodeString(2109225201), schema.kfv());
        WriteProperty(writer, StringTable.DecodeString(2109224984), schema.apmn());
        WriteProperty(writer, StringTable.DecodeString(2109225192), schema.apmx());
        WriteProperty(writer, StringTable.DecodeString(2109225019), schema.apng());
        WriteProperty(writer, StringTable.DecodeString(2109224968), schema.apnj());
        WriteProperty(writer, StringTable.DecodeString(2109225002), schema.apmo());
        WriteProperty(writer, StringTable.DecodeString(2109225063), schema.apnn());
        WriteProperty(writer, StringTable.DecodeString(2109239982), schema.apni());

        if (schema.apmt() != null)
        {
            writer.iuc(StringTable.DecodeString(2109226896));
            writer.iuf();
            // Each apmt() item writes itself through lic with no converters.
            foreach (var item in schema.apmt())
            {
                item.lic(writer, new JsonConverterBase[0]);
            }

            writer.vsb();
        }

        if (schema.apmu() != null)
        {
            writer.iuc(StringTable.DecodeString(2109721908));
            schema.apmu().lic(writer, new JsonConverterBase[0]);
        }

        if (schema.apnc().HasValue)
        {
            WriteProperty(StringTable.DecodeString(2109225048), writer, schema.apnc().GetValueOrDefault());
        }

        if (schema.apnd() != null && schema.apnd().Count > 0)
        {
            writer.iuc(StringTable.DecodeString(2109226911));
            // A single apnd() schema is written bare, and two or more are bracketed as a list; an
            // empty list writes nothing.
            if (schema.apnd().Count == 1)
            {
                WriteReference(schema.apnd()[0]);
            }
            else
            {
                writer.iuf();
                foreach (var child in schema.apnd())
                {
                    WriteReference(child);
                }

                writer.vsb();
            }
        }

        writer.iuk();
    }

    /// <summary>
    /// Each key is followed by its schema through WriteReference; an empty dictionary still gives
    /// an empty iue/iuk pair, while null writes nothing.
    /// </summary>
    private void WriteProperty(JsonWriter jsonWriter, string name, IDictionary<string, SchemaDefinition> value)
    {
        if (value != null)
        {
            jsonWriter.iuc(name);
            jsonWriter.iue();
            using (var enumerator = value.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var entry = enumerator.Current;
                    jsonWriter.iuc(entry.Key);
                    WriteReference(entry.Value);
                }
            }

            jsonWriter.iuk();
        }
    }

    private void WriteItems(SchemaDefinition schema)
    {
        // No output at all when there is no apmp() list and apmq() is false.
        if (schema.apmp() == null && !schema.apmq())
        {
            return;
        }
        writer.iuc(StringTable.DecodeString(2109225263));
        // Without apmq(), only the first apmp() schema is written, or an empty iue/iuk pair when
        // the list is empty; later items are left out.
        if (!schema.apmq())
        {
            if (schema.apmp() != null && schema.apmp().Count > 0)
            {
                WriteReference(schema.apmp()[0]);
            }
            else
            {
                writer.iue();
                writer.iuk();
            }

            return;
        }

        // With apmq(), every apmp() schema is written inside iuf/vsb, and a null list still gives
        // the empty brackets.
        writer.iuf();
        if (schema.apmp() != null)
        {
            foreach (var item in schema.apmp())
            {
                WriteReference(item);
            }
        }

        writer.vsb();
    }

    private void WriteProperty(JsonWriter jsonWriter, string name, object value)
    {
        // Null values are left out entirely, name included.
        if (value != null)
        {
            jsonWriter.iuc(name);
            jsonWriter.iuh(value);
        }
    }
}
