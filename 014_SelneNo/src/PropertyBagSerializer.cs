/*
 * Writes and reads an object as a presence flag followed by its registered properties, in
 * registration order. Properties marked for a length prefix at registration are written as usual,
 * but their byte lengths go into a table placed ahead of the values; that table is reserved with
 * zeros and patched once all values are written. On reading, each prefixed property is passed to
 * the created record writer with its stream position and then skipped by its recorded length,
 * while other writable properties are deserialized and assigned. Both sides must register the same
 * properties in the same order.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Serializes the registered properties of an object.
/// </summary>
internal sealed class PropertyBagSerializer : ISerializer
{
    private readonly System.Type targetType;

    private readonly List<PropertyEntry> entries;

    public PropertyBagSerializer(System.Type type)
    {
        targetType = type;
        entries = new List<PropertyEntry>();
    }

    /// <summary>
    /// Adds the specified property.
    /// </summary>
    /// <param name="property">The property.</param>
    public void AddProperty(PropertyInfo property)
    {
        var info = new PropertyEntry();
        info.SetPropertyInfo(property);
        info.SetLengthPrefix(DynamicProxyBuilder.IsProxiedProperty(property));
        entries.Add(info);
    }

    /// <summary>
    /// Saves the specified object.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="writer">The binary writer.</param>
    public void Serialize(object obj, BinaryWriter writer)
    {
        // A lone false flag stands for null.
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }
        var count = 0;
        foreach (var item in entries)
        {
            if (item.HasLengthPrefix())
            {
                count++;
            }
        }
        var baseStream = writer.BaseStream;
        var position = baseStream.Position;
        // The layout is a bool, an int32 count, count int64 lengths and then the values; for
        // example, two prefixed properties reserve 4 + 16 bytes after the flag.
        writer.Write(count);
        if (count > 0)
        {
            var index = 0;
            while (index < count)
            {
                writer.Write(0L);
                index++;
            }
        }
        var lengths = new long[count];
        count = 0;
        foreach (var item2 in entries)
        {
            var value = item2.GetPropertyInfo().GetValue(obj, null);
            var propertyType = item2.GetPropertyInfo().PropertyType;
            if (item2.HasLengthPrefix())
            {
                var startPosition = baseStream.Position;
                TypedObjectSerializer.Serialize(value, propertyType, writer);
                lengths[count++] = baseStream.Position - startPosition;
            }
            else if (item2.GetPropertyInfo().CanWrite)
            {
                // Non-prefixed read-only properties are neither written nor read, which keeps both
                // sides aligned.
                TypedObjectSerializer.Serialize(value, propertyType, writer);
            }
        }
        var endPosition = baseStream.Position;
        if (count > 0)
        {
            // Adding 4 skips the int32 count to reach the first reserved length, which requires a
            // seekable stream.
            baseStream.Position = position + 4;
            for (var i = 0; i < count; i++)
            {
                writer.Write(lengths[i]);
            }
            // Restores the end position so that later writes follow the values.
            baseStream.Position = endPosition;
        }
    }

    /// <summary>
    /// Reads data from stream
    /// </summary>
    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        var count = reader.ReadInt32();
        var remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        // Rejects counts that cannot fit in the remaining bytes; for example, 16 bytes left allow
        // at most 2 lengths.
        if (count < 0 || count > remaining / sizeof(long))
        {
            throw new InvalidDataException("The number of length entries is out of range.");
        }
        var lengths = new long[count];
        for (var i = 0; i < count; i++)
        {
            lengths[i] = reader.ReadInt64();
        }
        IRecordWriter obj = ReaderFactory3.CreateReader(targetType, reader);
        count = 0;
        foreach (var item in entries)
        {
            var propertyType = item.GetPropertyInfo().PropertyType;
            if (item.HasLengthPrefix())
            {
                var position = reader.BaseStream.Position;
                obj.WriteRecord(item.GetPropertyInfo().Name, reader.BaseStream.Position, propertyType);
                // Jumping by the recorded length leaves the reader after the value, whatever
                // WriteRecord consumed.
                reader.BaseStream.Position = position + lengths[count++];
            }
            else if (item.GetPropertyInfo().CanWrite)
            {
                var value = TypedObjectSerializer.Deserialize(propertyType, reader);
                item.GetPropertyInfo().SetValue(obj, value, null);
            }
        }
        return obj;
    }

    private sealed class PropertyEntry
    {
        private PropertyInfo propertyInfo;

        private bool lengthPrefix;

        public PropertyInfo GetPropertyInfo() => propertyInfo;

        public void SetPropertyInfo(PropertyInfo value)
        {
            propertyInfo = value;
        }

        public bool HasLengthPrefix() => lengthPrefix;

        public void SetLengthPrefix(bool value)
        {
            lengthPrefix = value;
        }
    }
}
