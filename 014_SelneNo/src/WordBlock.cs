using System.IO;

internal sealed class WordBlock : DataBlock4
{
    /// <summary>
    /// The raw data.
    /// </summary>
    internal byte[] RawData;
    /// <summary>
    /// The 16-bit values read from the raw data.
    /// </summary>
    private short[] bits;
    /// <summary>
    /// Initializes a new instance of the <see cref="WordBlock" /> class.
    /// </summary>
    internal WordBlock(FontFile file, TrueTypeFont font)
        : base(file, font)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WordBlock" /> class.
    /// </summary>
    internal WordBlock(LayoutContext context, uint type, uint offset, uint length)
        : base(context, type, offset, length)
    {
    }

    public static string GetTag()
    {
        return StringTable.GetString(1522882846);
    }

    /// <summary>
    /// Calls Load before returning, so the words are read from the block on first access.
    /// </summary>
    public short[] GetWords()
    {
        Load();

        return this.bits;
    }

    /// <summary>
    /// Reads the fields.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal override void ReadFields(BigEndianReader5 reader)
    {
        base.ReadFields(reader);
    }

    /// <summary>
    /// Reads the block data.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        reader.Seek(GetDataStart());
        // The data length is read from the block header and cast to int, so the whole payload is
        // held in memory as one array.
        RawData = reader.ReadBytes((int)GetDataLength());
        using (var dataReader = new BigEndianReader5(new ByteArrayStreamSource(RawData)))
        {
            // An odd byte count drops the trailing byte: 7 bytes give 3 words, and the loop stops
            // once fewer than two bytes remain.
            this.bits = new short[RawData.Length / 2];
            int i = 0;
            // Values are read big-endian, two bytes per word, in file order.
            while (dataReader.GetPosition() < RawData.Length - 1)
                this.bits[i++] = dataReader.ReadShortValue();
        }
    }

    /// <summary>
    /// An index past the end yields 0 rather than throwing; a negative index still throws.
    /// </summary>
    internal short GetWord(int channalindex)
    {
        if (channalindex < this.GetWords().Length)
            return this.GetWords()[channalindex];
        return 0;
    }

    /// <summary>
    /// Writes past the end are ignored silently and the array never grows.
    /// </summary>
    internal void SetWord(int channalindex, short value)
    {
        if (channalindex < this.GetWords().Length)
            this.GetWords()[channalindex] = value;
    }

    /// <summary>
    /// Gets the block data.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] resourceBytes, out uint resSize, out uint resType)
    {
        // When stream-backed, the stored raw bytes are written back instead of the words, so
        // SetWord changes do not reach this output.
        if (IsStreamBacked())
        {
            using (var buffer = new MemoryStream())
            using (var mainStream = new ByteSink(buffer, true))
            {
                // A block that was never read has null RawData, and only padding is written.
                if (RawData != null) mainStream.WriteBytes(RawData);
                PadAndFinish(mainStream, buffer, out resourceBytes, out resSize, out resType);
            }
        }
        else
            base.ReadDecompressedData(out resourceBytes, out resSize, out resType);
    }
}
