/// <summary>
/// Dimension writer that ignores the clip flag, so nothing is written for it.
/// </summary>
internal sealed class NullHandler : DimensionRecordWriter
{
    protected override void WriteClipFlag(bool value)
    {
    }
}
