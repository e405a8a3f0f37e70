/*
 * Decodes a LeafRef from a BinaryReader: three 32-bit fields, then a bounds record read by
 * ByteQuadReader, then two more 32-bit fields, the second being a count c() of trailing uints.
 */
using System.IO;

/// <summary>
/// Reads <see cref="LeafRef"/> records.
/// </summary>
internal sealed class LeafRefReader : HeaderReaderBase2
{
    public LeafRefReader()
    {
        // empty
    }

    internal override Record2 ReadRecord(BinaryReader reader)
    {
        var result = new LeafRef();

        result.oRiFd((RecordKind2)reader.ReadUInt32());
        result.d(reader.ReadUInt32());
        // The style fills a 32-bit slot; only its low 16 bits survive the ushort cast.
        result.d((BrushStyle)(ushort)reader.ReadUInt32());
        result.oRiFd((BoundsRecord)new ByteQuadReader().ReadEntry(reader));
        result.v(reader.ReadUInt32());
        result.c(reader.ReadUInt32());
        if (result.c() > 0)
        {
            var stream = reader.BaseStream;
            // On seekable streams, a count larger than the remaining whole uints fails before the
            // array is allocated.
            if (stream.CanSeek && result.c() > (stream.Length - stream.Position) / sizeof(uint))
            {
                throw new EndOfStreamException();
            }

            result.d(new uint[result.c()]);
            for (var index = 0; index < result.c(); index++)
            {
                result.jsp()[index] = reader.ReadUInt32();
            }
        }

        return result;
    }
}
