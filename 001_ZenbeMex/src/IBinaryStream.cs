/// <summary>
/// Combines numeric reading and writing with positioned byte access, chunk writes and flushing.
/// </summary>
internal interface IBinaryStream : INumericReader, INumericWriter {
    int GetPosition();
    void Flush();
    int GetLength();
    void SetPosition(int position);
    byte ReadByte2();
    void WriteChunk(byte[] buffer, int offset, int count);
    void WriteByte(byte value);
}
