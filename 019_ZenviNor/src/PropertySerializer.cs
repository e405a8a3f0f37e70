/*
 * Serializes an object by writing the values of a fixed list of reflected properties, in the order
 * AddProperty received them, and reads them back in that same order. Write emits a presence flag,
 * a count of deferred properties, one 64-bit length slot per deferred property, and then the
 * values. It then seeks back to fill in the slots. Read uses those lengths to skip deferred
 * values, registering their positions on the object from ReaderFactory3 instead of reading them.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

internal sealed class PropertySerializer : IBinarySerializer {
    private readonly System.Type targetType;
    private readonly System.Collections.Generic.List<PropertySerializer.PropertyEntry> entries;
    
 
    public PropertySerializer(System.Type type)
    {
        targetType = type;
        entries = new System.Collections.Generic.List<PropertySerializer.PropertyEntry>();
    }
    
 
    public void AddProperty(
        System.Reflection.PropertyInfo p)
    {
        var entry = new PropertyEntry();
        entry.SetProperty(p);
        // The deferred flag decides whether Write records the value's length and whether Read
        // skips the value.
        entry.SetDeferred(PropertyProxyEmitter.IsProxyableProperty(p));
        entries.Add(entry);
    }
    
 
    public void Write(
        object value, 
        System.IO.BinaryWriter writer) {
        writer.Write(value != null);
        if (value == null) {
            return;
        }
        var num = 0;
        foreach (var entry in entries) {
            if (entry.IsDeferred()) {
                num++;
            }
        }

        // pos points at the count, just after the presence byte, so the length slots begin at pos
        // + 4, past the 4-byte int.
        var pos = writer.BaseStream.Position;
        writer.Write(num);

        if (num > 0) {
            for (int i = 0; i < num; i++) {
                writer.Write((long)0);
            }
        }

        // num is reused as the index into the lengths array. For example, two deferred values of
        // 12 and 30 bytes store 12 and 30, which are later patched in at pos + 4 and pos + 12.
        var array = new long[num];
        num = 0;
        foreach (var entry in entries) {
            var propertyValue = entry.GetProperty().GetValue(value, null);
            var propertyType = entry.GetProperty().PropertyType;
            if (entry.IsDeferred()) {
                var position = writer.BaseStream.Position;
                TypedValueSerializer.WriteValue(propertyValue, propertyType, writer);
                array[num++] = writer.BaseStream.Position - position;
                continue;
            }

            // Non-deferred properties without a setter are not written, which matches Read,
            // because Read only reads values it can set.
            if (entry.GetProperty().CanWrite) {
                TypedValueSerializer.WriteValue(propertyValue, propertyType, writer);
            }
        }

        var position2 = writer.BaseStream.Position;
        if (num > 0) {
            // Patching needs a seekable stream; the write position is restored afterwards so that
            // later data follows the values.
            writer.BaseStream.Position = pos + 4L;
            for (int j = 0; j < num; j++) {
                writer.Write(array[j]);
            }
            writer.BaseStream.Position = position2;
        }
    }
    
 
    public object Read(
        System.IO.BinaryReader reader) {
        if (!reader.ReadBoolean()) {
            return null;
        }
        var num = reader.ReadInt32();
        var array = new long[num];
        for (int i = 0; i < num; i++) {
            array[i] = reader.ReadInt64();
        }
        var result = ReaderFactory3.CreateReader(targetType, reader);
        num = 0;
        foreach (var entry in entries) {
            var propertyType = entry.GetProperty().PropertyType;
            if (entry.IsDeferred()) {
                var pos = reader.BaseStream.Position;
                result.RegisterDeferred(entry.GetProperty().Name, reader.BaseStream.Position, propertyType);
                // Jumping ahead by the stored length leaves the stream at the next value without
                // reading the deferred one.
                reader.BaseStream.Position = pos + array[num++];
                continue;
            }

            if (entry.GetProperty().CanWrite) {
                var value = TypedValueSerializer.ReadValue(propertyType, reader);
                entry.GetProperty().SetValue(result, value, null);
            }
        }

        return result;
    }

    private sealed class PropertyEntry {
        private System.Reflection.PropertyInfo property;
        private bool deferred;

        public System.Reflection.PropertyInfo GetProperty() {
            return property;
        }

        public void SetProperty(System.Reflection.PropertyInfo value) {
            property = value;
        }

        public bool IsDeferred() {
            return deferred;
        }

        public void SetDeferred(bool value) {
            deferred = value;
        }
    }
}
