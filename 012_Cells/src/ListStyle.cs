/// <summary>
/// Supplies a key and transforms byte arrays.
/// </summary>
internal interface ListStyle
{
    byte[] GetKey();
    byte[] Transform(byte[] data);
}
