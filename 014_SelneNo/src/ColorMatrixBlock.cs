/// <summary>
/// Reads a colour lookup table block with a 3x3 matrix, input curves, a grid table and output curves.
/// </summary>
internal class ColorMatrixBlock : ChannelSetBase
{
    /// <summary>
    /// Holds nine values read as 16-bit fixed point in Render. It is null until Render runs, and
    /// SetUnknownData hands it to GetCurveData.
    /// </summary>
    private float[] matrix;

    public ColorMatrixBlock()
    {
    }

    public override void Render(BigEndianReader2 reader)
    {
        // Fields are read strictly in stream order, so moving any read shifts every later field.
        // The magic is read first so Reset can reject the block before anything else is consumed.
        Source = (HeaderMagic)reader.ReadUInt32();
        Reset();
        Depth = reader.ReadUInt32();
        firstSize = reader.ReadByte();
        secondSize = reader.ReadByte();
        byte gridPoints = reader.ReadByte();
        // One byte is read and discarded so the matrix starts at the next position.
        reader.ReadByte();
        matrix = reader.ReadFixed16(9);
        // Both table sizes come from ReadTableSize, which here returns a fixed 256 without
        // reading. An override may read them instead. Input curves use the first size and output
        // curves the second.
        ushort inputEntries = ReadTableSize(reader);
        ushort outputEntries = ReadTableSize(reader);
        ReadCurves(GetThirdChannels(), reader, inputEntries);
        GetPrimaryTable(gridPoints, GetLayerCount()).Read(reader);
        ReadCurves(GetFirstChannels(), reader, outputEntries);
    }

    public override void SetUnknownData(ColorSpaceKind input, ColorSpaceKind output)
    {
        GetCurveData(matrix);
        base.SetUnknownData(input, output);
    }

    protected override void Reset()
    {
        if (Source != HeaderMagic.Mft1)
        {
            throw new RecordParseException();
        }
    }

    protected virtual ushort ReadTableSize(BigEndianReader2 reader)
    {
        return 256;
    }

    protected virtual float[] ReadFloats(BigEndianReader2 reader, ushort count)
    {
        return reader.ReadNormalizedBytes(count);
    }

    private void ReadCurves(InvertibleCurve[] curves, BigEndianReader2 reader, ushort count)
    {
        // Each slot gets a new curve from BlockCodec for Curv, cast to InvertibleCurve, and is
        // then filled with count samples read through ReadFloats.
        for (byte i = 0; i < curves.Length; i++)
        {
            curves[i] = (InvertibleCurve)BlockCodec.Create(HeaderMagic.Curv);
            curves[i].SetSamples(ReadFloats(reader, count));
        }
    }

    protected virtual byte GetLayerCount()
    {
        return 1;
    }
}
