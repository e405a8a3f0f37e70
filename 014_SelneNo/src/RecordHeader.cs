/// <summary>
/// Record header with a four-character signature.
/// </summary>
internal sealed class RecordHeader
{
    #region Fields

    /// <summary>
    /// The signature and size sit behind accessors, while the other two values are fields open
    /// within the assembly; all four are read and written in the same fixed order.
    /// </summary>
    private string m_signature;
    internal int AdditionalInformation;
    private int m_size;
    internal int mediaDataLength;

    #endregion Fields

    #region Construtors

    /// <summary>
    /// Initializes a new instance of the <see cref="RecordHeader"/> class.
    /// </summary>
    /// <param name="reader"> binary reader for reading below values </param>
    public RecordHeader(BigEndianReader4 reader)
    {
        // Reads four characters and then three 32-bit integers, in the same order that WriteTo
        // emits them.
        this.SetSignature(new string(reader.ReadChars(4)));
        this.AdditionalInformation = reader.ReadInt32();
        this.SetSize(reader.ReadInt32());
        this.mediaDataLength = reader.ReadInt32();
    }

    #endregion Construtors

    #region Properties

    /// <summary>
    /// Gets the signature.
    /// </summary>
    public string GetSignature()
    {
        return this.m_signature;
    }

    public void SetSignature(string value)
    {
        this.m_signature = value;
    }

    public int GetSize()
    {
        return this.m_size;
    }

    public void SetSize(int value)
    {
        this.m_size = value;
    }

    #endregion

    #region Methods

    internal void WriteTo(EndianBinaryWriter writer)
    {
        // Each character is cast to one byte, which keeps only its low eight bits. The number of
        // bytes written equals the signature length, which is not checked against four.
        for (int i = 0; i < this.GetSignature().Length; i++)
        {
            writer.WriteByte((byte)this.GetSignature()[i]);
        }

        writer.WriteInt32(this.AdditionalInformation);
        writer.WriteInt32(this.GetSize());
        writer.WriteInt32(this.mediaDataLength);
    }

    /// <summary>
    /// Sums the data as 32-bit words with the first byte in the high position. The int additions
    /// wrap when they overflow. Any 1 to 3 trailing bytes form a last word padded with zeros. For
    /// example, bytes 01 02 03 04 05 give 0x01020304 + 0x05000000 = 0x06020304, and a count of 0
    /// gives 0.
    /// </summary>
    internal static int ComputeChecksum(byte[] data, int offset, int count)
    {
        int result = 0;
        int i4 = offset;
        int end = offset + count;
        int i, u32Value;
        byte u8Value0, u8Value1, u8Value2, u8Value3;
        int numIter = count / 4; // Process 4 bytes per iteration
        for (i = 0; i < numIter; ++i)
        {
            u8Value0 = data[i4++];
            u8Value1 = data[i4++];
            u8Value2 = data[i4++];
            u8Value3 = data[i4++];
            u32Value = u8Value3 | (u8Value2 << 8) | (u8Value1 << 16) | (u8Value0 << 24);
            result += u32Value;
        }
        // When count is a multiple of four, all three tail bytes are zero, so the extra word added
        // below does not change the sum.
        if (i4 < end)
            u8Value0 = data[i4++];
        else u8Value0 = 0;
        if (i4 < end)
            u8Value1 = data[i4++];
        else u8Value1 = 0;
        if (i4 < end)
            u8Value2 = data[i4];
        else u8Value2 = 0;
        // At most three bytes can remain after the loop, so the lowest byte of the tail word is
        // always zero.
        u8Value3 = 0; // This byte in the sequence is always 0
        u32Value = u8Value3 | (u8Value2 << 8) | (u8Value1 << 16) | (u8Value0 << 24);
        result += u32Value;
        return result;
    }

    #endregion Methods
}
