/// <summary>
/// Serialized line metrics. Field defaults apply when the default constructor is used.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ScaleMetrics
{
    [Serialized]
    private float fontSize = 12;
    [Serialized]
    private float scale = 1;
    [Serialized]
    private float unitSize = 8;
    [Serialized]
    private float lineHeight = 14;

    [DefaultConstructor]
    private ScaleMetrics()
    {
    }

    public ScaleMetrics(float lineHeight)
    {
        // The value passed is the font size, as in FontMetrics; the line height follows from it.
        // With a size of 12 this gives 1 / (8 / 12) * 12 = 18.
        this.fontSize = lineHeight;
        this.lineHeight = scale / (unitSize / fontSize) * fontSize;
    }
}
