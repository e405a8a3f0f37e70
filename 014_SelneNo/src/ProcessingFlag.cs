/// <summary>
/// Holds one boolean flag that callers read and set; it starts false.
/// </summary>
internal sealed class ProcessingFlag
{
    private bool _flagged;

    internal bool IsFlagged()
    {
        return _flagged;
    }

    internal void SetFlagged(bool flagged)
    {
        _flagged = flagged;
    }
}
