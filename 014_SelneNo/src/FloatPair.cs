/// <summary>
/// Holds an immutable pair of horizontal and vertical floats tagged with value kind 5. The
/// one-argument constructor uses the same number for both, and ToString formats them with the
/// CssMeasure.dayp provider.
/// </summary>
internal sealed class FloatPair : ResourceHolder
{
    private readonly float horizontal;
    private readonly float vertical;

    public FloatPair(float horizontal, float vertical)
      : base((ValueKind2) 5)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
    }

    public FloatPair(float value)
      : this(value, value)
    {
    }

    public float GetHorizontal()
    {
        return this.horizontal;
    }

    public float GetVertical()
    {
        return this.vertical;
    }

    public override string ToString()
    {
        return string.Format((System.IFormatProvider) CssMeasure.dayp, StringTable.GetString(1523000934), (object) this.GetHorizontal(), (object) this.GetVertical());
    }
}
