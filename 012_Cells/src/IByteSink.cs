/// <summary>
/// Contract with two methods, Push and Pull, each taking a byte array.
/// </summary>
internal interface IByteSink
{
    void Push(byte[] value);

    void Pull(byte[] value);
}
