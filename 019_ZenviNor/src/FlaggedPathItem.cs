/// <summary>
/// A token item owned by a document reader whose closed flag is set once, from the is2D constructor
/// argument. It reports that it supports selection, and its reset does nothing.
/// </summary>
internal sealed class FlaggedPathItem : TokenReaderBase2
{
    private bool isClosed;

    internal FlaggedPathItem(
        DocumentReader3 owner,
        bool is2D)
        : base(owner)
    { SetClosed(is2D); }

    internal override bool SupportsSelection()
    { return true; }

    internal bool IsClosed()
    { return isClosed; }

    private void SetClosed(bool value)
    { isClosed = value; }

    public override void ResetState()
    {
    }
}
