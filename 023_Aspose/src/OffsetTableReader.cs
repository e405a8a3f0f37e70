/// <summary>
/// Reads a LutBToA chunk from a big-endian stream. It records the start position, then reads and
/// checks the signature. Next come a 32-bit value and two single bytes, and two more bytes are
/// skipped. Five offsets follow, and each nonzero one is a seek to a section to read. Three
/// sections are curve sets read into the arrays returned by c(), v() and d(). One section is twelve
/// fixed-point values passed to d(...). The last section is read through d(0, 0).d(source).
/// </summary>
internal class OffsetTableReader : HeaderBase
{
    public override void ReadTables(BinaryStreamReader source)
    {
        var start = source.GetPosition();
        eco = (ChunkId)source.ReadUInt32Be();
        ValidateSignature();
        ecp = source.ReadUInt32Be();
        hiq = source.ReadUInt8();
        hir = source.ReadUInt8();
        source.ReadUInt16Be();
        var offsets = source.ReadUInt32s(5);
        // Offsets are counted from the chunk start, and an offset of zero means that section is
        // absent and is skipped.
        if (offsets[0] != 0U)
        {
            source.SetPosition(start + offsets[0]);
            ReadEntries(c(), source);
        }

        if (offsets[1] != 0U)
        {
            source.SetPosition(start + offsets[1]);
            d(source.ReadFixedPoint16s(12));
        }

        if (offsets[2] != 0U)
        {
            source.SetPosition(start + offsets[2]);
            ReadEntries(v(), source);
        }

        if (offsets[3] != 0U)
        {
            source.SetPosition(start + offsets[3]);
            d(0, 0).d(source);
        }

        if (offsets[4] == 0U)
        {
            return;
        }

        source.SetPosition(start + offsets[4]);
        ReadEntries(d(), source);
    }

    protected override void ValidateSignature()
    {
        if (eco != ChunkId.LutBToA)
        {
            throw new ChunkFormatException2();
        }
    }

    private static void ReadEntries(BisectionSolver[] dest, BinaryStreamReader source)
    {
        for (byte index = 0; index < dest.Length; index = (byte)(index + 1))
        {
            var pos = source.GetPosition();
            // The type tag is only peeked. The position is restored so that each curve's own
            // ReadTables reads its tag again. Any tag other than the two curve kinds throws.
            var type = (ChunkId)source.ReadUInt32Be();
            source.SetPosition(pos);
            switch (type)
            {
                case ChunkId.Curve:
                case ChunkId.ParametricCurve:
                    dest[index] = (BisectionSolver)ChunkBase.d(type);
                    dest[index].ReadTables(source);
                    break;
                default:
                    throw new System.NotSupportedException("Box type is not supported.");
            }
        }
    }
}
