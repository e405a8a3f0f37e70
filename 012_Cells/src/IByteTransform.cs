/// <summary>
/// Paired byte-array Encode and Decode operations.
/// </summary>
internal interface IByteTransform
{
    byte[] Encode(byte[] data);
    byte[] Decode(byte[] data);
}
