/// <summary>
/// Holds an ordinal, a scale, an offset and a label. The constructor turns a null label into an
/// empty string, but SetLabel stores its value as given, so GetLabel can return null after it.
/// </summary>
[TagAttribute]
internal sealed class ScaleLabel
{
    private int ordinal;
    private float scale;
    private float offset;
    private string label;

    public ScaleLabel(int ordinal, float scale, float offset, string label)
    {
        this.ordinal = ordinal;
        this.scale = scale;
        this.offset = offset;
        this.label = label ?? string.Empty;
    }

    public int GetOrdinal()
    {
        return this.ordinal;
    }

    public void SetOrdinal(int value)
    {
        ordinal = value;
    }

    public float GetScale()
    {
        return this.scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public float GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(float value)
    {
        offset = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
