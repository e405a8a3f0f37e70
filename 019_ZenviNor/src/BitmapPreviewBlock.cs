/// <summary>
/// Reads and writes a bitmap preview block. It reads one bit after the flags, then counts a run of
/// nonzero bytes into dfob and reads a text value into dfoa. It then reads a length-prefixed byte
/// array and stores it as the table object's BitmapPreviewData.
/// </summary>
internal class BitmapPreviewBlock : BlockRecord3
{
    protected override void ReadAfterFlags()
    {
        ReadBit();
    }

    /// <summary>
    /// Reads the bitmap preview data.
    /// </summary>
    protected override void __nd5a5e03b52c0091d9dfed8bc()
    {
        // Each nonzero byte before a zero byte adds one to dfob. The scan also stops once fewer
        // than eight bits would remain.
        while (GetPosition() < GetStream().GetBitLength() - 8L)
        {
            if (ReadByteValue() == 0)
            {
                break;
            }
            dfob++;
        }
        dfoa = ReadText();
        int length = ReadInt();
        long num = (long)length * 8L;
        // The byte count is converted to bits before the check, so a length of 10 needs 80 bits
        // left. Negative lengths are rejected as well.
        if (length < 0 || num > GetStream().GetBitLength() - GetPosition())
        {
            throw new System.IO.InvalidDataException("Bitmap preview length exceeds the available data.");
        }
        GetTableObject().BitmapPreviewData = ByteConverter.ReadBytesFromBits(GetStream(), GetPosition(), length);
        SetPosition(GetPosition() + num);
    }

    /// <summary>
    /// Encodes this instance.
    /// </summary>
    protected override void WriteAfterFlags()
    {
        reader.ccui(false);
    }

    protected override void WriteAfterXRef()
    {
        // Writes dfob minus one ones and then a closing zero. With a dfob of 0 or 1, only the zero
        // is written.
        for (int i = 0; i < dfob - 1; i++)
        {
            reader.ccul(1);
        }
        reader.ccul(0);
        WriteText(dfoa);
        reader.__nad87f27a3909a6a8f8c55e35(0);
    }

}
