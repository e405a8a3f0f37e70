/// <summary>
/// Decodes a big-endian stream of variable-length deltas into 16-bit values, each stored high byte
/// first. Every decoded delta is added to a running sum.
/// </summary>
internal sealed class DeltaDecoder2
{
    public DeltaDecoder2()
    {
    }

    public static byte[] DecodeDeltas(byte[] data)
    {
        short value;
        byte lead;
        BigEndianReader5 reader = new BigEndianReader5(data);
        int index;
        // The leading count from atyd gives the number of 16-bit values, so the output holds twice
        // as many bytes.
        byte[] result = new byte[reader.atyd() * 2];
        short previous = 0;
        for (index = 0; index < result.Length; index += 2)
        {
            lead = reader.atyf();
            // Worked cases: lead 248 with next byte 10 gives 10 + 1*238 = 248, lead 239 with next
            // byte 10 gives -10, and lead 238 reads atye instead.
            if (lead < 238)
            {
                value = lead;
            }
            else if (lead >= 248 && lead <= 255)
            {
                value = reader.atyf();
                value = (short)(value + (lead - 248 + 1) * 238);
            }
            else if (lead >= 239 && lead <= 247)
            {
                value = reader.atyf();
                value = (short)(-(value + (lead - 239) * 238));
            }
            else
            {
                value = reader.atye();
            }

            // The sum is kept in short, so it wraps silently past 32767.
            value += previous;
            previous = value;
            result[index] = (byte)(value >> 8);
            result[index + 1] = (byte)value;
        }

        return result;
    }
}
