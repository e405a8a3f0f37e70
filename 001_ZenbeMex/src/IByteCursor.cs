/// <summary>
/// Extends IByteBuffer2 with a Position query, so a cursor can stand wherever a buffer is expected.
/// </summary>
internal interface IByteCursor : IByteBuffer2
{
    int Position();
}
