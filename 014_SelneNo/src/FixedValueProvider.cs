/// <summary>
/// Returns the same TextStyleSettings for every index and maps every index to frame 0.
/// </summary>
internal sealed class FixedValueProvider : FrameMap
{
    private TextStyleSettings value;

    public FixedValueProvider(TextStyleSettings value)
    {
        this.value = value;
    }

    public override TextStyleSettings GetFrame(int index)
    {
        return value;
    }

    public override int GetFrameIndex(int index)
    {
        return 0;
    }
}
