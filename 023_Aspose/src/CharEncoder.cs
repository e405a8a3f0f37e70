internal sealed partial class CharEncoder
{
    public static byte[] EncodeChar(char value)
    {
        // Codes below 128 become one byte of the same value.
        if (value < 128)
        {
            return new byte[] { (byte)value };
        }
        ushort code;
        if (doubleByteCodes.TryGetValue(value, out code))
        {
            // Table codes are emitted high byte first, so code 0x8140 yields 0x81 then 0x40.
            return new byte[] { (byte)(code >> 8), (byte)code };
        }
        // Characters with no table entry become two zero bytes.
        return new byte[2];
    }

    private static readonly System.Collections.Generic.Dictionary<char, ushort> doubleByteCodes = null;
}
