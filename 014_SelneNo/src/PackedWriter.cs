/// <summary>
/// Serializes numbers and operators into a compact byte form that matches the compact font format
/// DICT encoding: every operand is written as its number bytes, followed by one operator byte, or
/// two when escaped. Integers pick the shortest of a 1-, 2-, 3- or 5-byte form by range. Reals are
/// turned into text and packed as 4-bit nibbles. All bytes go to the BigEndianWriter passed in, so
/// calls must be made in the order the output should appear.
/// </summary>
internal abstract class PackedWriter
{
    protected BigEndianWriter writer;

    public PackedWriter(BigEndianWriter output)
    {
        writer = output;
    }

    public void WriteInteger(long value, byte op, bool escaped)
    {
        WriteNumber(value);
        WriteOperator(op, escaped);
    }

    public void WriteReal(double value, byte op, bool escaped)
    {
        WriteNumber(value);
        WriteOperator(op, escaped);
    }

    public void WriteIntArray(int[] values, byte op, bool escaped)
    {
        // Each int goes to the long overload of WriteNumber, because int to long is the better
        // conversion, so array items use the integer forms, not the real form.
        foreach (int item in values)
        {
            WriteNumber(item);
        }

        WriteOperator(op, escaped);
    }

    public void WriteDoubleArray(double[] values, byte op, bool escaped)
    {
        foreach (double item in values)
        {
            WriteNumber(item);
        }

        WriteOperator(op, escaped);
    }

    /// <summary>
    /// Writes the first value as-is, then each later value as its difference from the one before;
    /// [10, 15, 12] becomes 10, 5, -3. An empty array throws IndexOutOfRangeException at values[0].
    /// </summary>
    public void WriteDeltaIntArray(int[] values, byte op, bool escaped)
    {
        int previous = values[0];
        WriteNumber(previous);
        for (int i = 1; i < values.Length; i++)
        {
            int item = values[i];
            WriteNumber(item - previous);
            previous = item;
        }

        WriteOperator(op, escaped);
    }

    public void WriteDeltaDoubleArray(double[] values, byte op, bool escaped)
    {
        double previous = values[0];
        WriteNumber(previous);
        for (int i = 1; i < values.Length; i++)
        {
            double item = values[i];
            WriteNumber(item - previous);
            previous = item;
        }

        WriteOperator(op, escaped);
    }

    public void WriteBool(bool value, byte op, bool escaped)
    {
        WriteInteger(value ? 1 : 0, op, escaped);
    }

    public void WriteSmallInt(ushort value, byte op, bool escaped)
    {
        WriteInteger(value, op, escaped);
    }

    public void WriteSmallInt(int value, byte op, bool escaped)
    {
        WriteInteger(value, op, escaped);
    }

    /// <summary>
    /// The escape byte 12 comes before the operator byte when escaped is true, making a two-byte
    /// operator.
    /// </summary>
    private void WriteOperator(byte op, bool escaped)
    {
        if (escaped)
        {
            writer.WriteByte(12);
        }

        writer.WriteByte(op);
    }

    /// <summary>
    /// Ranges are checked in order. Values -107..107 become one byte value+139, so 0 becomes 139.
    /// Values 108..1131 and -1131..-108 take two bytes. Anything in -32768..32767 takes 28 plus two
    /// bytes, and everything else takes 29 plus four bytes.
    /// </summary>
    private byte[] EncodeInteger(long value)
    {
        byte[] result = null;
        if (value > -1132 && value < -107)
        {
            result = new byte[2];
            EncodeNegative((int) value, out result[0], out result[1]);
        }
        else if (value > -108 && value < 108)
        {
            result = new byte[1];
            result[0] = (byte) (value + 139);
        }
        else if (value > 107 && value < 1132)
        {
            result = new byte[2];
            EncodePositive((int) value, out result[0], out result[1]);
        }
        else if ((value > -32769 && value < -1131) || (value > 1131 && value < 32768))
        {
            result = new byte[3];
            result[0] = 28;
            // Output is big-endian: 2000 is written as 28, 0x07, 0xD0.
            EncodeShort((int) value, out result[1], out result[2]);
        }
        else
        {
            result = new byte[5];
            result[0] = 29;
            // The out parameters are filled most significant byte first, so result[1] gets bits
            // 24-31.
            EncodeInt32((int) value, out result[1], out result[2], out result[3], out result[4]);
        }

        return result;
    }

    /// <summary>
    /// Zero is written as the two bytes 30 and 0x0F. Otherwise the number is formatted as text, and
    /// each character is mapped to a nibble by GetNibble; characters that map to -1 are skipped.
    /// Nibbles are packed two to a byte starting at buffer[1], and the sequence ends with an 0xF
    /// nibble. For text "-2.5" the nibbles are e,2,a,5, so buffer becomes 30, 0xE2, 0xA5, 0xFF and
    /// length is 4.
    /// </summary>
    private byte[] EncodeReal(double value, out int length)
    {
        byte[] buffer = null;
        length = 0;
        if (value == 0)
        {
            byte[] zero = new byte[2];
            buffer = zero;
            buffer[0] = 30;
            buffer[1] = 15;
            length = 2;
            return buffer;
        }

        int nibbleIndex, end, textLength;
        byte high;
        int position;
        sbyte nibble;
        string text = value.ToString(StringDecoder.DecodeString(312713223));
        textLength = text.Length;
        // Each character yields at most one nibble, so half the text length plus the lead byte and
        // one terminator byte is always enough room.
        int size = textLength / 2 + 2;
        end = 0;
        buffer = new byte[size];
        buffer[0] = 30;
        char[] chars = text.ToCharArray();
        nibbleIndex = 1;
        high = 0;
        for (position = 0; position < textLength; position++)
        {
            nibble = GetNibble(chars, textLength, ref position);
            if (nibble != -1)
            {
                if (nibbleIndex % 2 == 1)
                {
                    high = (byte) nibble;
                }
                else
                {
                    byte low = (byte) nibble;
                    int combined = (high << 4) | low;
                    buffer[nibbleIndex / 2] = (byte) combined;
                }

                nibbleIndex++;
            }
        }

        // nibbleIndex starts at 1, so an odd value means every pair is complete and a whole 0xFF
        // byte ends the number; an even value means a high nibble is pending and gets 0xF as its
        // low half.
        if (nibbleIndex % 2 == 1)
        {
            end = (nibbleIndex / 2) + 1;
            buffer[end] = 255;
        }
        else
        {
            int last = (high << 4) | 15;
            end = nibbleIndex / 2;
            buffer[end] = (byte) last;
        }

        // The caller writes only length bytes, so any unused tail of the buffer is never output.
        length = end + 1;
        return buffer;
    }

    private void WriteNumber(long value)
    {
        byte[] bytes = EncodeInteger(value);
        writer.WriteBytes(bytes);
    }

    private void WriteNumber(double value)
    {
        int length;
        byte[] bytes = EncodeReal(value, out length);
        writer.WriteBytes(bytes, 0, length);
    }

    /// <summary>
    /// Four lead bytes cover 256 values each from 108 upward; 500 gives lead 248 and second byte
    /// 500-108-256 = 136.
    /// </summary>
    private void EncodePositive(int value, out byte first, out byte second)
    {
        if (value > 107 && value < 364)
        {
            first = 247;
        }
        else if (value > 363 && value < 620)
        {
            first = 248;
        }
        else if (value > 619 && value < 876)
        {
            first = 249;
        }
        else
        {
            first = 250;
        }

        int rest = value - 108 - ((first - 247) * 256);
        second = (byte) rest;
    }

    /// <summary>
    /// Mirrors EncodePositive for negatives; -500 gives lead 252 and second byte -256-108+500 =
    /// 136.
    /// </summary>
    private void EncodeNegative(int value, out byte first, out byte second)
    {
        if (value < -107 && value > -364)
        {
            first = 251;
        }
        else if (value < -363 && value > -620)
        {
            first = 252;
        }
        else if (value < -619 && value > -876)
        {
            first = 253;
        }
        else
        {
            first = 254;
        }

        int rest = (-(first - 251) * 256) - 108 - value;
        second = (byte) rest;
    }

    private void EncodeShort(int value, out byte high, out byte low)
    {
        low = (byte) value;
        int part = (value >> 8) & 255;
        high = (byte) part;
    }

    private void EncodeInt32(int value, out byte b3, out byte b2, out byte b1, out byte b0)
    {
        b0 = (byte) value;
        int part = (value >> 8) & 255;
        b1 = (byte) part;
        part = (value >> 16) & 255;
        b2 = (byte) part;
        part = (value >> 24) & 255;
        b3 = (byte) part;
    }

    /// <summary>
    /// Maps digits to 0-9, '.' or ',' to 10, "E+" to 11, "E-" to 12 and '-' to 14. For E it
    /// advances position past the sign so the caller's loop skips it.
    /// </summary>
    private sbyte GetNibble(char[] chars, int length, ref int position)
    {
        char current = chars[position];
        if (current > 47 && current < 58)
        {
            return (sbyte) (current - 48);
        }

        if (current == 44 || current == 46)
        {
            return 10;
        }

        if (current == 69)
        {
            // An E as the last character has no sign to read, so it yields nothing.
            if (position + 1 == length)
            {
                return -1;
            }

            position++;
            if (chars[position] == 43)
            {
                return 11;
            }

            if (chars[position] == 45)
            {
                return 12;
            }

            return -1;
        }

        if (current == 45)
        {
            return 14;
        }

        return -1;
    }
}
