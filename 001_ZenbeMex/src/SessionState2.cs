/// <summary>
/// Holds a byte source, a current byte and a position, left at their defaults.
/// </summary>
internal sealed class SessionState2
{
    private byte currentByte;
    private int position;
    private ByteSource source;
    public SessionState2() { }
}
