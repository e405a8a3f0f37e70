/// <summary>
/// Passes style and flag changes to the target writer.
/// </summary>
internal class BinaryWriterAdapter : BinaryValueWriter
{
    public override void OnStyleChanged(bool changed, byte style)
    {
        GetTarget().WriteShort((short)style);
    }

    public override void OnEnabledChanged(bool enabled)
    {
        GetTarget().WriteFlag(enabled);
    }

    public override void OnLockChanged(bool locked)
    {
    }
}
