/// <summary>
/// Class explains structure of chunk tEXt
/// </summary>
internal sealed class TextChunkReader : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.Text;
    }

    protected override Chunk ReadChunkData(BigEndianStream reader, int remainLength)
    {
        FontNameRecord2 textInfo = new FontNameRecord2();
        byte[] buff = new byte[remainLength];
        reader.Read(buff, 0, buff.Length);

        int index = 0;
        // Finds the first zero byte separating name from value; with no zero, index stops at
        // buff.Length, so the whole buffer becomes the name and the value is empty.
        for (index = 0; index < buff.Length; index++)
        {
            if (0 == buff[index])
            {
                break;
            }
        }

        if (remainLength == 0)
        {
            textInfo.SetName(string.Empty);
            textInfo.SetValue(string.Empty);
        }
        else
        {
            textInfo.SetName(System.Text.Encoding.UTF8.GetString(buff, 0, index));
            // The value skips the separator: for 10 bytes with the zero at 4, it decodes bytes 5
            // to 9, a length of 10-4-1=5.
            textInfo.SetValue(index < buff.Length
                ? System.Text.Encoding.UTF8.GetString(buff, index + 1, buff.Length - index - 1)
                : string.Empty);
        }

        return textInfo;
    }
}
