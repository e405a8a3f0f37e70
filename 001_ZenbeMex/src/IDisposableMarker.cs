/// <summary>
/// Single Release call; what is released is left to the implementer.
/// </summary>
internal interface IDisposableMarker
{
    void Release();
}
