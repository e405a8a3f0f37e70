using System;

internal static class VarIntCodec
{
    /// <summary>
    /// Serializes a variable length field using 7 bits per byte and most significant bit as the last byte flag.
    /// </summary>
    public static byte[] EncodeVarInt(int value)
    {
        ByteSink result = new ByteSink();
        do
        {
            result.aoam((byte) ((value & 0x7F)));
            value >>= 7;

        } while (value > 0);

        // Set the last bit in the previous byte to indicate this value is complete.
        result[0] |= 0x80;

        result.aoan();

        return result.aoaq();
    }

    /// <summary>
    /// Gets a variable length value from the passed stream using 7 bits per byte and most significant bit as the last byte flag.
    /// </summary>
    public static long DecodeVarIntFromStream(BinaryInput input)
    {
        long value = 0;
        while (input.fkqg.Position < input.fkqg.Length)
        {
            byte byteValue = input.emri();
            value += byteValue & 0x7F;
            if ((byteValue & 0x80) != 0)
                break;

            value <<= 7;
        }

        return value;
    }

    /// <summary>
    /// Gets a variable length value from the passed byte array using 7 bits per byte and most significant bit as the last byte flag.
    /// Array is read from offset down to zero. As we are going down in the array the last part of the value is read first,
    /// and it is the least significant part of the value.
    /// </summary>
    public static long DecodeVarIntFromBytes(byte[] bytes, int offset)
    {
        long value = 0;
        int i = 0;
        for (; offset >= 0; offset--)
        {
            // No need to check for preceding shifts as from right to left shift will just be zero.
            value += (bytes[offset] & 0x7F) << (7 * i);

            // The 0x80 flag bit marks the first byte of the value, so stop once it is reached.
            if ((bytes[offset] & 0x80) != 0)
                break;

            i++;
        }

        return value;
    }
}
