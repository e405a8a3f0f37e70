/// <summary>
/// Single Complete call; what completing means is left to the implementer.
/// </summary>
internal interface ICompletable
{
    void Complete();
}
