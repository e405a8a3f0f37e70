/// <summary>
/// Reports through one boolean whether the implementer is ready.
/// </summary>
internal interface IReadyState
{
    bool IsReady();
}
