/*
 * Writes an object as a presence boolean, then a 64-bit length and the JSON bytes produced by
 * JsonHelper. ReadObject reverses this layout for a type the caller supplies. Null is stored as a
 * single false flag and read back as null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

internal abstract class ObjectSerializer2
{
    public void WriteObject(object o, BinaryWriter writer)
    {
        // The flag is written first so readers can skip the length and payload for null.
        writer.Write(o != null);
        if (o == null)
        {
            return;
        }

        byte[] content;
        using (var ms = new MemoryStream())
        {
            JsonHelper.SerializeToStream(o, ms);
            content = ms.ToArray();
        }

        writer.Write((long)content.Length);
        writer.Write(content);
    }

public object ReadObject(BinaryReader reader, Type type)
    {
        object result = null;

        if (!reader.ReadBoolean())
        {
            return null;
        }

        long size = reader.ReadInt64();
        // Lengths outside 0..int.MaxValue are rejected because ReadBytes takes an int. Seekable
        // streams also cap the length to the bytes that remain.
        if (size < 0 || size > int.MaxValue)
        {
            throw new InvalidDataException();
        }

        Stream stream = reader.BaseStream;
        if (stream.CanSeek)
        {
            long remaining = Math.Max(0L, stream.Length - stream.Position);
            if (size > remaining)
            {
                size = remaining;
            }
        }

        byte[] content = reader.ReadBytes((int)size);
        using (var ms = new MemoryStream(content))
        {
            result = JsonHelper.DeserializeFromStream(ms, type);
        }

        return result;
    }
    protected void RegisterSurrogate<T>(ISerializationSurrogate surrogate)
    {
    }
}
