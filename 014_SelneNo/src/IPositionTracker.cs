/// <summary>
/// Reports a long position and tries to seek to a new one, returning whether the seek succeeded.
/// </summary>
[Tag]
internal interface IPositionTracker
{
    long GetPosition();
    bool TrySeek(long position);
}
