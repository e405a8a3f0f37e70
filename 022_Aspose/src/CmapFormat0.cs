/*
 * Reads, looks up and writes a single-byte character map whose 256 one-byte glyph ids are indexed
 * directly by character code. ReadData must run first to fill glyphIds and languageCode, which
 * Lookup, ToBytes and GetMappedCodes then use.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.Generic;

internal sealed class CmapFormat0 : CharacterMap
{
    private byte[] glyphIds;
    private ushort languageCode;

    internal CmapFormat0(ushort platformID, ushort encodingID, ResourceBlockStore table)
        : base(platformID, encodingID, table)
    {
    }


    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "reader.ReadUInt16Raw")]
    internal override void ReadData(BigEndianReader2 reader)
    {
        // Read format
        reader.ReadUInt16Raw();
        // Read length
        this.languageCode = reader.ReadUInt16Raw();
        // Exactly 256 entries, one per byte code 0 to 255, so Lookup can index by the code itself.
        this.glyphIds = new byte[256];
        for (int i = 0; i < this.glyphIds.Length; i++)
        {
            this.glyphIds[i] = reader.ReadUInt8();
        }

        base.ReadData(reader);
    }

    public override uint Lookup(uint unicode)
    {
        // Codes above 255 have no entry and map to glyph 0; the lower bound test always holds for
        // a uint.
        if (unicode >= 0 && unicode <= 255)
        {
            return this.glyphIds[unicode];
        }
        else
        {
            return 0;
        }
    }

    internal override void ToBytes(out byte[] data, out uint length)
    {

        using (MemoryStream stream = new MemoryStream())
        {

            using (BigEndianWriter writer = new BigEndianWriter(stream, false))
            {
                // Write format
                writer.yhe((UInt16)0);
                // Write length
                writer.yhe((UInt16)262);
                // Write language code
                writer.yhe(this.languageCode);
                // Write data.
                writer.yhe(this.glyphIds);
            }

            length = (uint)stream.Length;
            data = new byte[length];
            // Rewinds before copying, since writing leaves the position at the end of the stream.
            stream.Position = 0;
            stream.Read(data, 0, data.Length);
        }
    }

    public override List<uint> GetMappedCodes()
    {
        // Have to scan single byte encoding and get index of glyph presented in it.
        List<uint> result = new List<uint>();
        for (int i = 0; i < this.glyphIds.Length; i++)
        {
            OffsetValue b = new OffsetValue(this.glyphIds[i]);
            if (b != (object)OffsetValue.GetZero())
            {
                result.Add((uint)i);
            }
        }

        return result;
    }
}
