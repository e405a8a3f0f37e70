/// <summary>
/// On close, writes the tail data, lets the base close and then completes the object.
/// Initialization sets up the tail before the base does, and strings are written as Unicode text.
/// </summary>
internal sealed class ObjectTailWriter : AlignedDimensionHandler
{
    public override void Close()
    {
        this.WriteTailData();
        base.Close();
        this.CompleteObject();
    }

    public override void WriteString(string text) => this.WriteUnicodeText(text);

    protected override void OnInitialize()
    {
        this.InitializeTail();
        base.OnInitialize();
    }
}
