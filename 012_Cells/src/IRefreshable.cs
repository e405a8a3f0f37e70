/// <summary>
/// Contract with a single parameterless Refresh method that returns nothing.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
