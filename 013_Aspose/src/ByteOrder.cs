/// <summary>
/// Lists two byte orders, each stored as its 16-bit marker value.
/// </summary>
internal enum ByteOrder : ushort
{
    BigEndian = 0x4D4D,
    LittleEndian = 0x4949,
}
