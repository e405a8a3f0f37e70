/// <summary>
/// Holds a float tagged as a float primitive, and formats it using the culture taken from
/// SizedStyleKey and a stored format string.
/// </summary>
internal sealed class ScaleValue : ItemBase
{
    private readonly float value;

    public ScaleValue(float value)
        : base(PrimitiveKind.Float)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return this.value;
    }

    public override string ToString()
    {
        System.Globalization.CultureInfo culture = SizedStyleKey.Culture;
        string format = StringDecoder.DecodeString(312638059);
        string result = string.Format(culture, format, this.value);
        return result;
    }
}
