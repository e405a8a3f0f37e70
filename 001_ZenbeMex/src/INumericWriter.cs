/// <summary>
/// Writes 32- and 64-bit integers, markers, floats and doubles; it also has ReadInt32 and Rewind.
/// </summary>
internal interface INumericWriter {
    int ReadInt32();
    void WriteInt32(int value);
    void WriteUInt32(int value);
    void WriteMarker(int value);
    void WriteInt64(long value);
    void WriteSingle(float value);
    void WriteDouble(double value);
    void Rewind();
}
