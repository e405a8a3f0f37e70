/// <summary>
/// Single-method contract that turns one byte array into another.
/// </summary>
internal interface BlockDecoder
{
    byte[] Decode(byte[] data);
}
