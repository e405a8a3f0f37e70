/*
 * Parses a LutBToA-tagged block from a big-endian stream: a header with the tag, a cache key, two
 * one-byte lengths and five offsets, then optional sub-blocks. Each nonzero offset is measured
 * from where the block began, and the reader jumps there to fill, in order, the tertiary curves, a
 * 12-value fixed-point matrix, the secondary curves, a table and the primary curves.
 */
using System;

internal class PropertyBlockReader2 : PixelDataBase
{
    public override void Process(BinaryStreamReader6 reader)
    {
        long fileoffset = reader.GetPosition();
        source = (ColorSpaceTag2)(int)reader.ReadBigEndianUInt32();
        Initialize();
        cacheKey = reader.ReadBigEndianUInt32();
        primaryLength = reader.ReadByte();
        secondaryLength = reader.ReadByte();

        // Skips a 16-bit field that is not kept.
        reader.ReadBigEndianUInt16();

        uint[] dbOffsets = reader.ReadUInt32Array(5);

        if (dbOffsets[0] != 0)
        {
            reader.SetPosition(fileoffset + dbOffsets[0]);
            ReadDataBlocks(GetTertiaryItems(), reader);
        }

        if (dbOffsets[1] != 0)
        {
            reader.SetPosition(fileoffset + dbOffsets[1]);
            GetCachedMatrix(reader.ReadFixedPointFloats(12));
        }

        if (dbOffsets[2] != 0)
        {
            reader.SetPosition(fileoffset + dbOffsets[2]);
            ReadDataBlocks(GetSecondaryItems(), reader);
        }

        if (dbOffsets[3] != 0)
        {
            reader.SetPosition(fileoffset + dbOffsets[3]);
            GetCachedTable(0, 0).Read(reader);
        }

        if (dbOffsets[4] != 0)
        {
            reader.SetPosition(fileoffset + dbOffsets[4]);
            ReadDataBlocks(GetPrimaryItems(), reader);
        }
    }

    protected override void Initialize()
    {
        if (source != ColorSpaceTag2.LutBToA)
        {
            throw new InvalidFormatException();
        }
    }

    /// <summary>
    /// For each slot, the parser peeks at the tag and then rewinds, so the created decoder reads
    /// the tag itself. Only curve and parametric-curve tags are accepted; any other tag throws.
    /// </summary>
    private static void ReadDataBlocks(RootFinder[] datablocks, BinaryStreamReader6 reader)
    {
        for (byte i = 0; i < datablocks.Length; i++)
        {
            long offset = reader.GetPosition();
            ColorSpaceTag2 ver = (ColorSpaceTag2)(int)reader.ReadBigEndianUInt32();
            reader.SetPosition(offset);
            if (ver != ColorSpaceTag2.Curve && ver != ColorSpaceTag2.ParametricCurve)
            {
                throw new NotSupportedException(ResourceStrings2.GetString(-923702106));
            }
            datablocks[i] = (RootFinder)DecoderBase.Create(ver);
            datablocks[i].Process(reader);
        }
    }
}
