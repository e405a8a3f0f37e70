/// <summary>
/// Reads a lookup-table transform record with one-byte table entries.
/// </summary>
internal class TransformRecord : PixelProcessor2
{
    private float[] matrix;

    /// <summary>
    /// Reads the record from the specified reader.
    /// </summary>
    /// <param name="bufferedStream">The reader positioned at the record.</param>
    public override void ProcessRecord(BigEndianReader3 bufferedStream)
    {
        // The signature is read first so that ResetState can reject a record type other than Mft1
        // before any more bytes are consumed.
        this.source = (BoxType3)bufferedStream.ReadUInt32();

        this.ResetState();

        this.offset = bufferedStream.ReadUInt32();
        this.inputChannelCount = bufferedStream.ReadByte();
        this.outputChannelCount = bufferedStream.ReadByte();

        var gridPointCount = bufferedStream.ReadByte();

        // This byte is read and discarded so that the matrix starts at the right position.
        bufferedStream.ReadByte();

        // The nine fixed-point values are kept until SetDataTypes passes them to GetColorMatrix.
        this.matrix = bufferedStream.ReadFixedPoint(9);

        // Here both counts are 256 and no bytes are read. An override of ReadCount may consume
        // bytes, so these two calls must stay in this order.
        var inputEntryCount = this.ReadCount(bufferedStream);
        var outputEntryCount = this.ReadCount(bufferedStream);

        // The stream order is input tables, then the grid table, then output tables. Reordering
        // these calls misreads the record.
        this.ReadTables(this.GetThirdBuffers(), bufferedStream, inputEntryCount);
        this.GetLookupTable(gridPointCount, this.GetFlag()).Import(bufferedStream);
        this.ReadTables(this.GetFirstBuffers(), bufferedStream, outputEntryCount);
    }

    /// <summary>
    /// Applies the matrix and sets the data types.
    /// </summary>
    public override void SetDataTypes(ColorSpaceSignature input, ColorSpaceSignature output)
    {
        // ProcessRecord must run first, or matrix is still null here.
        this.GetColorMatrix(this.matrix);

        base.SetDataTypes(input, output);
    }

    /// <summary>
    /// Checks that the record type is the expected one.
    /// </summary>
    protected override void ResetState()
    {
        if (this.source != BoxType3.Mft1)
        {
            throw new InvalidBoxException();
        }
    }

    /// <summary>
    /// Returns the number of entries in each table.
    /// </summary>
    protected virtual ushort ReadCount(BigEndianReader3 bufferedStream) => 256;

    /// <summary>
    /// Reads the entries of one table.
    /// </summary>
    protected virtual float[] ReadFloats(BigEndianReader3 bufferedStream, ushort length)
    {
        // Reads length entries, each one byte wide, as GetFlag reports.
        return bufferedStream.ReadNormalizedBytes(length);
    }

    private void ReadTables(CurveSolver[] tables, BigEndianReader3 bufferedStream, ushort length)
    {
        for (byte arrayIndex = 0; arrayIndex < tables.Length; arrayIndex++)
        {
            tables[arrayIndex] = (CurveSolver)(object)ObjectRecord.Create(BoxType3.Curv);

            tables[arrayIndex].SetCurveValues(this.ReadFloats(bufferedStream, length));
        }
    }

    /// <summary>
    /// Returns the size in bytes of a table entry.
    /// </summary>
    protected virtual byte GetFlag()
    {
        return 1;
    }
}
