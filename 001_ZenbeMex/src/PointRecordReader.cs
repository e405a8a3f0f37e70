/// <summary>
/// Scans a binary input for a fixed signature, checks a record id, skips a zero-terminated name,
/// and reads two 16.16 fixed-point numbers into a PointF. Each failed step returns the caller's
/// default and leaves the input wherever reading stopped.
/// </summary>
internal static class PointRecordReader
{
    internal static System.Drawing.PointF ReadPoint(BinaryInput input, System.Drawing.PointF defaultValue)
    {
        if (!FindSignature(input))
        {
            return defaultValue;
        }
        if (input.ReadUInt16() != 1005)
        {
            return defaultValue;
        }
        if (!SkipName(input))
        {
            return defaultValue;
        }
        input.ReadInt32();
        short value = input.ReadInt16();
        // The fraction is read signed and cast to ushort, so 0x8000 gives 32768. With whole part
        // 2, ToFixed turns that into 2.5.
        int fraction = (ushort)input.ReadInt16();
        float horizontal = ToFixed(value, fraction);
        input.ReadInt16();
        input.ReadInt16();
        short value2 = input.ReadInt16();
        int fraction2 = (ushort)input.ReadInt16();
        float vertical = ToFixed(value2, fraction2);
        input.ReadInt16();
        input.ReadInt16();
        return new System.Drawing.PointF(horizontal, vertical);
    }

    private static float ToFixed(int whole, int fraction)
    {
        return (float)whole + (float)fraction / 65536f;
    }

    /// <summary>
    /// The first byte is skipped unconditionally. Returns false if the input ends before a zero
    /// byte is found.
    /// </summary>
    private static bool SkipName(BinaryInput input)
    {
        input.ReadByte();
        while (!input.IsAtEnd())
        {
            byte b = input.ReadByte();
            if (b == 0)
            {
                return true;
            }
        }
        return false;
    }

    private static bool FindSignature(BinaryInput input)
    {
        ByteRing ring = new ByteRing();
        bool result = false;
        while (!input.IsAtEnd())
        {
            byte b = input.ReadByte();
            ring.Push(b);
            // The single-byte test is a cheap filter that runs before the full ring comparison.
            if (b == 77 && ring.ToInt32() == 943868237)
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
