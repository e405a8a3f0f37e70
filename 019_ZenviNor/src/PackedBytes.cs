/// <summary>
/// Keeps bits 16–23 and 24–31 of an integer as two bytes; for 0x12345678, mid is 0x34 and high is
/// 0x12.
/// </summary>
internal sealed class PackedBytes
{
    private byte midByte;
    private byte highByte;
    public PackedBytes(int value) { Unpack(value); }
    public byte GetMidByte() { return midByte; }
    public byte GetHighByte() { return highByte; }
    private void Unpack(int value) { midByte = (byte)((value & 16711680) >> 16); highByte = (byte)((value & 4278190080L) >> 24); }
}
