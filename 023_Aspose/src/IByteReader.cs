/// <summary>
/// Contract for reading bytes into a supplied buffer; both overloads return an int.
/// </summary>
internal interface IByteReader
{
    int Read(byte[] buffer, int count);
    int Read(byte[] buffer);
}
