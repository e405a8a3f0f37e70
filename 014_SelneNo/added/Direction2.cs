/// <summary>
/// A direction: forward or backward (reversed).
/// </summary>
internal enum Direction2
{
    Backward,
    Evbera,
    Forward,
    Reversed
}
