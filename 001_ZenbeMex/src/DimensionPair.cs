/// <summary>
/// Dimensions record whose payload is exactly two bytes, one for each value.
/// </summary>
internal sealed class DimensionPair : BinaryRecord5 {
    public DimensionPair(bool critical, bool constructed, byte[] data) : base(RecordKind2.Dimensions, critical, constructed, data) {
    }
    public DimensionPair(bool critical, int first, int second) : base(RecordKind2.Dimensions, critical, false, ToBytes(first, second)) {
    }
    private static byte[] ToBytes(int first, int second) {
        // Each int keeps only its low 8 bits, so 300 is stored and read back as 44.
        return new byte[]{(byte)first, (byte)second};
    }
    public int FirstValue() {
        // The mask makes the result read as 0 to 255.
        return Data[0] & 255;
    }
    public int SecondValue() {
        return Data[1] & 255;
    }
}
