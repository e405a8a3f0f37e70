/*
 * Immutable float tagged with the SetTextContrast kind. ToString uses the invariant culture, so
 * 1.5 prints as 1.5, never 1,5.
 */
using System.Globalization;

internal sealed class SizeValue : ResourceHolder
{
    private readonly float value;

    public SizeValue(float value) : base(ValueKind2.SetTextContrast)
    {
        this.value = value;
    }

    public float GetValue()
    {
        return value;
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "SetTextContrast, gammaValue: {0}", value);
    }
}
