/*
 * Serializes an AttributeList as a presence flag, an Int32 pair count, and name and value strings
 * written by the registered string serializer; Deserialize reads the same layout back.
 */
using System.IO;

using Aspose.Rendering;

internal sealed class StringMapSerializer : ISerializer
{
    public StringMapSerializer()
    {
    }

    public void Serialize(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        // A null value writes only false, and Deserialize then returns null.
        if (value == null)
            return;
        ISerializer stringSerializer = SerializerRegistry2.ResolveSerializer(typeof(string));

        AttributeList attributes = (AttributeList)value;
        writer.Write(attributes.GetCount());
        foreach (NameValuePair pair in attributes)
        {
            stringSerializer.Serialize(pair.GetName(), writer);
            stringSerializer.Serialize(pair.GetValue(), writer);
        }
    }

    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
            return null;
        ISerializer stringSerializer = SerializerRegistry2.ResolveSerializer(typeof(string));

        // The rebuilt list has a null owner node, and a zero or negative count yields an empty
        // list.
        AttributeList attributes = new AttributeList((GarmenixNode)null);
        int count = reader.ReadInt32();
        while (count-- > 0)
        {
            string name = (string)stringSerializer.Deserialize(reader);
            string value = (string)stringSerializer.Deserialize(reader);
            attributes.Set(name, value);
        }
        return attributes;
    }
}
