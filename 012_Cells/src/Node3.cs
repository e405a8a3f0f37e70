/// <summary>
/// IHasHeader extension that also returns the next IHasHeader through GetNext.
/// </summary>
internal interface Node3 : IHasHeader
{
    IHasHeader GetNext();
}
