/// <summary>
/// PageFlush block whose Run moves the source position to the settings' page index, then flushes
/// that position.
/// </summary>
internal sealed class PageFlushOperation : BlockBase
{
    public PageFlushOperation(BlockSource source)
        : base(LayoutKind.PageFlush, source, 0)
    {
    }

    internal override void Run()
    {
        GetSource().GetPosition().MoveTo(GetSource().GetSettings().GetPageIndex());
        GetSource().GetPosition().Flush();
    }
}
