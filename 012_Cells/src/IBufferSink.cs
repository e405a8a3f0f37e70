/// <summary>
/// Tries to seek to an offset and reports the current offset.
/// </summary>
internal interface IBufferSink
{
    bool TrySeek(int offset);
    int Offset();
}
