/// <summary>
/// Value writer: single writes for bytes, unsigned and signed integers, floats, doubles and
/// strings, combined uint writes, an out read of unsigned values, and BeginWrite and EndWrite
/// calls.
/// </summary>
internal interface IValueWriter
{
    void WriteByte(byte value);
    void WriteUInt16(
        ushort value);
    void WriteUInt32(
        uint value);
    void WriteUInt64(
        ulong value);
    void WriteInt32(
        int value);
    void WriteSingle(
        float value);
    void WriteDouble(
        double value);
    void WriteString(
        string value);
    void WriteUInt32Pair(
        uint first,
        uint second);

    void WriteUInt32UInt16(
        uint first,
        ushort second);

    void WriteUInt32Byte(
        uint first,
        byte second);

    void ReadValue(out IUnsignedValues values);
    void BeginWrite();
    void EndWrite();
}
