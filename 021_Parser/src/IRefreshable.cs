/// <summary>
/// Contract for objects that expose a single parameterless Refresh operation.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
