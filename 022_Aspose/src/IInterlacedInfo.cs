/// <summary>
/// Contract exposing a single read-only IsInterlaced boolean property to callers.
/// </summary>
internal interface IInterlacedInfo
{
    bool IsInterlaced
    {
        get;
    }
}
