/// <summary>
/// Each instance allocates its own 4,194,304-byte (4 MiB) array up front.
/// </summary>
internal class StreamBuffer2
{
    internal byte[] Data = new byte[4194304];
}
