/*
 * Base for serializers whose writes pass through a null check and whose reads must start on a
 * property-name token. Both checks report through Diagnostics2 before handing off to the
 * subclass's adps or adpr. BuildNode gives subclasses a schema node for a value or key, using the
 * context flags to choose the node's description and shape.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for serializers that check values before writing and expect a property name before reading.
/// </summary>
/// <typeparam name="T0">The type that this serializer supports.</typeparam>
internal abstract class SerializerBase<T0> : ElementReader2<T0>
{
    protected SerializerBase()
    {
    }

    public sealed override void WriteValue(ValueWriter writer, [tmq] T0 value, SerializationContext context)
    {
        // A null value is reported through awnq; if that call returns, the value is still passed
        // on to adps.
        if ((object)value == null)
        {
            Diagnostics2.awnq(StringTable2.Lookup(-2076847359));
        }

        adps(writer, value, context, false);
    }

    public sealed override T0 ReadValue(ref Reader2 reader, Type type, SerializationContext context)
    {
        // Any other token kind is reported through awnw with that kind before adpr is called.
        if (reader.duyf() != ValueKind2.PropertyName)
        {
            Diagnostics2.awnw(reader.duyf());
        }

        return adpr(ref reader, type, context);
    }

    private protected static ConfigNode BuildNode(SchemaType type, SchemaContext context, bool isKey)
    {
        string name = null;
        // Inside a list or set, the description is chosen by kind: one name for maps, another for
        // keys and a third otherwise, and the Collection flag is added.
        if ((context & (SchemaContext.List | SchemaContext.Set)) != 0)
        {
            name = type == SchemaType.Map ? StringTable2.Lookup(-2077879933) : (isKey ? StringTable2.Lookup(-2077879937) : StringTable2.Lookup(-2077879974));
            type |= SchemaType.Collection;
        }

        // Only a key in a keyed context gets the two-child form: a node carrying the type and
        // name, then a node listing three fixed values.
        if (isKey && (context & SchemaContext.Keyed) != 0)
        {
            ConfigNode result = new ConfigNode();
            List<ConfigNode> children = new List<ConfigNode>(2);
            ConfigNode keyNode = new ConfigNode();
            keyNode.SetFlags(type);
            keyNode.SetDescription(name);
            children.Add(keyNode);
            ConfigNode valuesNode = new ConfigNode();
            valuesNode.SetItems(new DataArray(default(DebugFlag?))
            {
                (DataValue)StringTable2.Lookup(-2076735506),
                (DataValue)StringTable2.Lookup(-2076735557),
                (DataValue)StringTable2.Lookup(-2076735661)
            });
            children.Add(valuesNode);
            result.SetAttributes(children);
            return result;
        }

        // Example: a Map type in a List context with isKey false gives one node flagged Map |
        // Collection with the map description.
        ConfigNode node = new ConfigNode();
        node.SetFlags(type);
        node.SetDescription(name);
        return node;
    }
}
