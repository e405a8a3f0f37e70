/// <summary>
/// A ComputedValue for the top-left radius with three shared kinds, 1 to 3, each carrying an empty
/// range, while FromKind builds a fresh kind 0 value around a caller's range. Every equality path,
/// including both operators, goes through ComputedValue.ValuesEqual, so typed, object and ITextNode
/// comparisons agree.
/// </summary>
internal sealed class BorderTopLeftRadius : ComputedValue, System.IEquatable<BorderTopLeftRadius>
{
    public const string Name = "border-top-left-radius";

    public BorderTopLeftRadius()
    {
    }

    private BorderTopLeftRadius(byte kind, ValueRange range)
      : base(kind, range)
    {
    }

    public static readonly BorderTopLeftRadius Primary = new BorderTopLeftRadius((byte) 1, ValueRange.Empty);
    public static readonly BorderTopLeftRadius Secondary = new BorderTopLeftRadius((byte) 2, ValueRange.Empty);
    public static readonly BorderTopLeftRadius Tertiary = new BorderTopLeftRadius((byte) 3, ValueRange.Empty);

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetCssName()
    {
        return StringTable.Lookup(678579647);
    }

    public bool Equals(BorderTopLeftRadius other)
    {
        return ComputedValue.ValuesEqual((ComputedValue) this, (ComputedValue) other);
    }

    public override bool Equals(object other)
    {
        return ComputedValue.ValuesEqual((ComputedValue) this, other);
    }

    protected override bool EqualsBase(ComputedValue other)
    {
        return ComputedValue.ValuesEqual((ComputedValue) this, other);
    }

    public override bool Equals(ITextNode other)
    {
        return ComputedValue.ValuesEqual((ComputedValue) this, (object) other);
    }

    public override int GetHashCode()
    {
        // Multiplies the base hash by 333; in the default unchecked context an overflow wraps
        // instead of throwing.
        return 333 * base.GetHashCode();
    }

    public static bool operator ==(BorderTopLeftRadius left, BorderTopLeftRadius right)
    {
        return ComputedValue.ValuesEqual((ComputedValue) left, (ComputedValue) right);
    }

    public static bool operator !=(BorderTopLeftRadius left, BorderTopLeftRadius right)
    {
        return !ComputedValue.ValuesEqual((ComputedValue) left, (ComputedValue) right);
    }

    /// <summary>
    /// Kind 0 is used only by this factory, while the shared instances take kinds 1 to 3.
    /// </summary>
    public static BorderTopLeftRadius FromKind(ValueRange range)
    {
        return new BorderTopLeftRadius((byte) 0, range);
    }
}
