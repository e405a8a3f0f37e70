/*
 * Holds a chunk's format, flags and raw payload, read from a binary stream or built from bytes,
 * and writes it back with a fixed header and a length field.
 */
using System.IO;

internal sealed class DataChunk : ChunkBase
{
    private readonly int format;
    private readonly int flags;
    private readonly byte[] payload;
        
    internal DataChunk(BinaryReader d)
    {
        format = d.ReadInt32();
        flags = d.ReadInt32();

        var e = d.ReadInt32();
        d.ReadInt32();
        d.ReadInt32();

        // The length field counts the payload plus the two skipped 4-byte ints, so a stored 108
        // yields 100 payload bytes.
        payload = d.ReadBytes(e - 8);
    }

    internal DataChunk(byte[] d)
    {
        payload = d;
    }

    internal override void Save(BinaryWriter d)
    {
        d.Write(1281);
        d.Write(5);
        OleEmbedding.WriteOptionalString(d, StringTable2.Lookup(-2076620282));

        d.Write(0);
        d.Write(0);
        d.Write(payload.Length + 8);
        d.Write(0);
        d.Write(0);
        d.Write(payload);
    }

    internal int GetFormat()
    {
        return format;
    }
        
    internal int GetFlags()
    {
        return flags;
    }
    
    internal byte[] GetPayload()
    {
        return payload;
    }
}
