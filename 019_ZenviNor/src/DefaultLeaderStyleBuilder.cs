/// <summary>
/// Fills the hooks of MLeaderObject2 with fixed leader-style output. The write begins with the
/// small int 2 and skips arrowheads. After the blocks, the text, top and bottom attachment
/// directions of Leader are written. Each written node gets two handle entries with code 5, index 0
/// and handle 0. Close initializes the data list before the base close and syncs context state
/// after it. OnInitialize runs OnUpdate before the base.
/// </summary>
internal class DefaultLeaderStyleBuilder : MLeaderObject2
{
    public override void Close()
    {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    protected override void OnNodeWritten()
    {
        var first = new HandleEntry();
        first.SetCode(5);
        first.SetIndex(0);
        first.SetHandle(0L);
        handleEntries.Add(first);
        var second = new HandleEntry();
        second.SetCode(5);
        second.SetIndex(0);
        second.SetHandle(0L);
        handleEntries.Add(second);
    }

    protected override void OnBeginWrite()
    {
        WriteSmallInt(2);
    }

    protected override void WriteArrowheads()
    {
    }

    protected override void OnBlocksWritten()
    {
        WriteSmallInt(Leader.TextAttachmentDirection);
        WriteSmallInt(Leader.TopTextAttachmentDirection);
        WriteSmallInt(Leader.BottomTextAttachmentDirection);
    }

    public override void WriteString(string value)
    {
        AddStringValue(value);
    }

    protected override void OnInitialize()
    {
        OnUpdate();
        base.OnInitialize();
    }
}
