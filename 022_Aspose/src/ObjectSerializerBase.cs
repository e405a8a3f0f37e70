/*
 * Writes and reads objects that may be null as a presence flag, then a 64-bit length, then the
 * bytes produced by StreamSerializer. A null value writes only false, and ReadObject returns null
 * on false without reading further.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

internal abstract class ObjectSerializerBase
{
    protected ObjectSerializerBase()
    {
    }

    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }
        using (MemoryStream memoryStream = new MemoryStream())
        {
            StreamSerializer.WriteObject(value, memoryStream);
            byte[] array = memoryStream.ToArray();
            // The count is written as an Int64 to match ReadInt64 in ReadObject, which casts it
            // back to int before reading that many bytes.
            writer.Write((long)((int)array.Length));
            writer.Write(array);
        }
    }

    public object ReadObject(BinaryReader reader, Type type)
    {
        object result;
        bool hasValue = reader.ReadBoolean();
        object loaded = null;
        if (!hasValue)
        {
            return null;
        }
        long length = reader.ReadInt64();
        MemoryStream memoryStream = new MemoryStream(reader.ReadBytes((int)length));
        try
        {
            loaded = StreamSerializer.ReadObjectAs(memoryStream, type);
            result = loaded;
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
        return result;
    }

    protected void RegisterSurrogate<T>(ISerializationSurrogate surrogate)
    {
    }
}
