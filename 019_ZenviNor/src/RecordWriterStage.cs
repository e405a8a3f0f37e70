/// <summary>
/// Casts each incoming packet to UintKeyObject and hands it, with the context, to the subclass's
/// WriteEntry.
/// </summary>
internal abstract class RecordWriterStage : StrategyBase
{
    protected abstract void WriteEntry(UintKeyObject regApp, RenderState11 context);

    protected override void ApplyCore(PacketHeader3 obj, RenderState11 context)
    {
        UintKeyObject regApp = (UintKeyObject)obj;
        WriteEntry(regApp, context);
    }
}
