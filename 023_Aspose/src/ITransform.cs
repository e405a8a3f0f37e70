/// <summary>
/// Contract turning a slice of a byte array, given by offset and count, into a byte array.
/// </summary>
internal interface ITransform
{
    byte[] Transform(byte[] data, int offset, int count);
}
