/*
 * Converts NamedResource entries to and from one byte array in which entries are simply
 * concatenated. Each entry is written through BinaryIoHelper as a signature, a 16-bit id, a
 * length-prefixed name and a byte array. Serialize wraps a single resource in a one-element array,
 * and Deserialize reads entries until the stream ends.
 */
using System.IO;
using System.Collections.Generic;

internal static class EntrySerializer
{
    internal static byte[] SerializeAll(IEnumerable<NamedResource> resources)
    {
        if (resources == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522755408));
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            try
            {
                foreach (NamedResource current in resources)
                {
                    WriteEntry(binaryWriter, current);
                }
                return memoryStream.ToArray();
            }
            finally
            {
                if (binaryWriter != null)
                    binaryWriter.Dispose();
            }
        }
    }

    internal static byte[] Serialize(NamedResource resource)
    {
        if (resource == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522755397));
        return SerializeAll(new NamedResource[] { resource });
    }

    /// <summary>
    /// There is no entry count, so an empty array yields an empty list and reading stops only at
    /// the end of the data.
    /// </summary>
    internal static System.Collections.Generic.List<NamedResource> Deserialize(byte[] data)
    {
        if (data == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522755406));
        MemoryStream memoryStream = new MemoryStream(data);
        List<NamedResource> result;
        try
        {
            BinaryReader binaryReader = new BinaryReader(memoryStream);
            try
            {
                result = ReadAll(binaryReader);
            }
            finally
            {
                if (binaryReader != null)
                    binaryReader.Dispose();
            }
        }
        finally
        {
            if (memoryStream != null)
                memoryStream.Dispose();
        }
        return result;
    }

    private static void WriteEntry(BinaryWriter writer, NamedResource resource)
    {
        BinaryIoHelper.WriteSignature(writer);
        BinaryIoHelper.WriteInt16(writer, resource.GetId());
        BinaryIoHelper.WritePascalString(writer, resource.GetName());
        BinaryIoHelper.WriteByteArray(writer, resource.GetData());
    }

    private static List<NamedResource> ReadAll(BinaryReader reader)
    {
        List<NamedResource> list = new List<NamedResource>();
        // Reading stops only when the position reaches the stream length, so any trailing bytes
        // must form whole entries.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            list.Add(ReadEntry(reader));
        }
        return list;
    }

    private static NamedResource ReadEntry(BinaryReader reader)
    {
        // Fields are read back in the order WriteEntry writes them, with the signature consumed
        // first.
        BinaryIoHelper.ReadSignature(reader);
        return new NamedResource(BinaryIoHelper.ReadInt16(reader), BinaryIoHelper.ReadPascalString(reader), BinaryIoHelper.ReadByteArray(reader));
    }
}
