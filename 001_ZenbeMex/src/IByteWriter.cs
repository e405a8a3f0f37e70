/// <summary>
/// Contract with two calls that each take a whole byte array: Write and Append.
/// </summary>
internal interface IByteWriter
{
    void Write(byte[] data);

    void Append(byte[] data);
}
