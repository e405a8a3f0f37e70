/// <summary>
/// A brush record that passes its buffer, index and count unchanged to BrushRecordBase.
/// </summary>
internal sealed class PresetBrushRecord : BrushRecordBase
{
    public PresetBrushRecord(PixelBuffer3 buffer, int index, int count) : base(buffer, index, count)
    {
    }
}
