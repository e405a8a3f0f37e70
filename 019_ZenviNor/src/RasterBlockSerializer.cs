/*
 * Reads and writes one block of shape geometry. The layout is a packed target handle, a 32-bit
 * point count, 16-bit style flags and a zero 16-bit word. Then come points in a format picked by
 * flag bits, one flag byte per point, and optional padding to a 4-byte boundary. WriteBlock emits
 * the same layout ReadBlock parses, choosing formats by the same 2048, 16384 and 4096 bits.
 */
using System.IO;
using ZenviNor;

internal static class RasterBlockSerializer
{
    public static ShapeGeometry3 ReadBlock(BinaryReader reader, bool padding, int leftInSection)
    {
        ShapeGeometry3 style = new ShapeGeometry3();
        style.SetTarget(PackedHandleSerializer.ReadPackedHandle(reader));
        var patternLength = reader.ReadInt32();
        ShapeStyleFlags typeFlags = (ShapeStyleFlags)reader.ReadInt16();
        style.SetStyle(typeFlags);
        reader.ReadInt16(); //unused
        // The loop body runs at most once because it ends in break. A negative count skips it and
        // returns the style with only target and flags set.
        while (patternLength >= 0)
        {
            if (((short)typeFlags & 2048) > 0)
            {
                // Bit 2048 wins over 16384. Each branch checks count times bytes per point (2, 4
                // or 8) plus 12 against leftInSection, using long so large counts can't overflow,
                // and returns the partial style if the data won't fit. For example, 10 points at 2
                // bytes need 32, so 30 left returns early.
                if ((long)patternLength * 2 + 12 > leftInSection)
                    return style;
                style.SetPoints(PointCodec.ReadPoints(patternLength, reader));
            }
            else
                if (((short)typeFlags & 16384) > 0)
            {
                if ((long)patternLength * 4 + 12 > leftInSection)
                    return style;
                style.SetPoints(PointFStreams.ReadPoints(patternLength, reader));
            }
            else
            {
                if ((long)patternLength * 8 + 12 > leftInSection)
                    return style;
                style.SetPoints(PointFIO.ReadPointFArray(patternLength, reader));
            }

            FlagsBase[] mapping;
            // Bit 4096 selects StatusFlags, otherwise PackedFlags41. Either way one byte is read
            // per point.
            if (((short)typeFlags & 4096) > 0)
            {
                mapping = new StatusFlags[patternLength];
                for (var i = 0; i < mapping.Length; i++)
                {
                    StatusFlags index = new StatusFlags();
                    index.SetFlags(reader.ReadByte());
                    mapping[i] = index;
                }
            }
            else
            {
                mapping = new PackedFlags41[patternLength];
                for (var i = 0; i < mapping.Length; i++)
                {
                    PackedFlags41 index = new PackedFlags41();
                    index.SetPacked(reader.ReadByte());
                    mapping[i] = index;
                }
            }

            if (padding)
            {
                // Skips to the next multiple of 4: position 13 leaves remainder 1, so 3 bytes are
                // skipped to reach 16.
                var alignPosition = (int)(reader.BaseStream.Position % 4);
                if (alignPosition > 0)
                {
                    reader.BaseStream.Seek(4 - alignPosition, SeekOrigin.Current);
                }
            }

            style.SetSegments(mapping);
            break;
        }

        return style;
    }

    public static void WriteBlock(ShapeGeometry3 style, BinaryWriter writer, bool padding)
    {
        // A style with no points writes nothing at all, not even the header.
        if (style.GetPoints() == null)
            return;

        PackedHandleSerializer.WritePackedHandle(style.GetTarget(), writer);
        writer.Write(style.GetPoints().Length);
        writer.Write((short)style.GetStyle());

        writer.Write((short)0); //unused

        var typeFlags = style.GetStyle();

        if (((short)typeFlags & 2048) > 0)
            PointCodec.WritePoints(style.GetPoints(), writer);
        else
            if (((short)typeFlags & 16384) > 0)
            PointFStreams.WritePoints(style.GetPoints(), writer);
        else
            PointFIO.WritePointFArray(style.GetPoints(), writer);

        // Expects segments built as StatusFlags[] when bit 4096 is set and as PackedFlags41[]
        // otherwise, matching ReadBlock.
        if (((short)typeFlags & 4096) > 0)
        {
            StatusFlags[] mapping = style.GetSegments() as StatusFlags[];
            for (var i = 0; i < mapping.Length; i++)
            {
                writer.Write((byte)mapping[i].GetFlags());
            }
        }
        else
        {
            PackedFlags41[] mapping = style.GetSegments() as PackedFlags41[];
            for (var i = 0; i < mapping.Length; i++)
            {
                writer.Write((byte)mapping[i].GetPacked());
            }
        }

        if (padding)
        {
            var alignPosition = (int)(writer.BaseStream.Position % 4);

            if (alignPosition > 0)
                writer.Write(new byte[4 - alignPosition]);
        }
    }
}
