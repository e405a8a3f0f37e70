/// <summary>
/// After a disposal check, writes a 16-bit value to the stream high byte first, so 0x1234 becomes
/// 0x12 then 0x34.
/// </summary>
internal sealed class BigEndianStreamWriter : SelneNo.StreamContainer
{
    public void WriteUInt16BigEndian(ushort value)
    {
        VerifyNotDisposed();
        Stream.WriteByte((byte)(value >> 8));
        Stream.WriteByte((byte)((0xff) & value));
    }
}
