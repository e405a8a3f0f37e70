/// <summary>
/// Reports a single boolean flag through one parameterless query.
/// </summary>
internal interface IHasFlag
{
    bool IsFlagged();
}
