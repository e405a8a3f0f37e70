/// <summary>
/// Holds an immutable float tagged as PrimitiveKind.PenWidth and formats it as text with a decoded
/// format string, using the culture in SizedStyleKey.Culture.
/// </summary>
internal sealed class ScalarValue : ItemBase
{
    private readonly float value;
    public ScalarValue(float width) : base(PrimitiveKind.PenWidth)
    {
        value = width;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return string.Format(SizedStyleKey.Culture, StringDecoder.DecodeString(312638329), GetValue());
    }
}
