/// <summary>
/// Decodes one run per TryReadChunk call. A header from 0 to 127 means header + 1 literal bytes
/// follow. A header from 129 to 255 means the next byte is repeated 257 - header times, so 254
/// gives 3 copies. Header 128 or end of stream returns false. A literal run cut short also returns
/// false, leaving a partly filled chunk.
/// </summary>
internal sealed class RunLengthDecoder : ByteReaderBase
{
    public override bool TryReadChunk(out byte[] chunk)
    {
        chunk = null;
        int header = GetStream().ReadByte();
        if (header < 0 || header == 128)
        {
            return false;
        }

        byte count = (byte)header;
        if (count <= 127)
        {
            return ReadLiteral(count + 1, out chunk);
        }

        header = GetStream().ReadByte();
        if (header < 0)
        {
            return false;
        }

        int repeatCount = 257 - count;
        chunk = Repeat(repeatCount, (byte)header);
        return true;
    }

    private bool ReadLiteral(int length, out byte[] data)
    {
        data = new byte[length];
        for (int i = 0; i < length; i++)
        {
            int value = GetStream().ReadByte();
            if (value < 0)
            {
                return false;
            }

            data[i] = (byte)value;
        }

        return true;
    }

    private static byte[] Repeat(int length, byte value)
    {
        byte[] data = new byte[length];
        for (int i = 0; i < length; i++)
        {
            data[i] = value;
        }

        return data;
    }
}
