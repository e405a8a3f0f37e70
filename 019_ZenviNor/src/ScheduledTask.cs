/// <summary>
/// Reads its header through ReadCount; writes it as one 64-bit zero.
/// </summary>
internal sealed class ScheduledTask : CadViewTableHandler
{
    protected override void OnLoadHeader()
    {
        this.ReadCount();
    }

    protected override void OnWriteHeader()
    {
        this.reader.WriteInt64(0L);
    }
}
