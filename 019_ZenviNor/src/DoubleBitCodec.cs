/// <summary>
/// Reads and writes doubles with a two-bit prefix: 1,0 stands for 0.0, 0,1 for 1.0, and 0,0 for a
/// full 8-byte value that follows. ReadDouble and WriteDouble use the same mapping.
/// </summary>
internal sealed class DoubleBitCodec : CadObjectBase2 {
    public double ReadDouble() {
        double result = 0d;
        bool first = bitBuffer[bitPosition++];
        bool second = bitBuffer[bitPosition++];
        // Example: the prefix 0,0 reads 8 bytes from the current offset, then advances bitPosition
        // by 64 bits past the prefix.
        if (!first && !second) {
            int size = 8;
            byte[] bytes = ByteConverter.ReadBytesFromBits(bitBuffer, GetOffset(), size);
            bitPosition += size * 8;
            result = ByteConverter.ReadDoubleAt(bytes, 0);
        } else if (!first && second) {
            result = 1d;
        } else if (first && !second) {
            result = 0d;
        } else {
            // The prefix 1,1 has no meaning here and raises a read error.
            throw new ZenviNor.CadExceptions.StreamReadException(ResourceStrings2.GetString(-923297308));
        }
        return result;
    }
    public void WriteDouble(double value) {
        int size = 8;
        if (value == 0d) {
            GetOwner().WriteBits(new bool[]{true, false});
            return;
        }
        if (value == 1d) {
            GetOwner().WriteBits(new bool[]{false, true});
            return;
        }
        // A new two-element array holds two false bits, which form the 0,0 prefix for a full
        // value.
        GetOwner().WriteBits(new bool[2]);
        BitBuffer valueBits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(System.BitConverter.GetBytes(value), false), 0L, size), false);
        for (long bit = 0L; bit < valueBits.GetBitLength(); bit++) {
            GetOwner().WriteBit(valueBits[bit]);
        }
    }
    public void WriteDoubles(double[] values) {
        foreach (double value in values) {
            WriteDouble(value);
        }
    }
}
