/// <summary>
/// Record filled from a binary stream as two unsigned 64-bit values followed by a double, read in
/// that order.
/// </summary>
internal struct CoordinateRecord3 {
    public ulong id;
    public ulong parent;
    public double weight;
    public CoordinateRecord3 ReadFrom(System.IO.BinaryReader reader) {
        id = reader.ReadUInt64();
        parent = reader.ReadUInt64();
        weight = reader.ReadDouble();
        return this;
    }
}
