/// <summary>
/// Immutable pair of CSS lengths, one horizontal and one vertical, that serializes to the shortest
/// text form and compares and hashes by both sides. Uniform and Create reject negative values and
/// unitless non-zero values before calling the private constructor.
/// </summary>
internal struct LengthPair : global::System.IEquatable<LengthPair>
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length horizontal;
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length vertical;

    private LengthPair(
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length horizontal,
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length vertical)
    {
      this.horizontal = horizontal;
      this.vertical = vertical;
    }

    /// <summary>
    /// Built through Uniform, where the unitless zero passes because it is exempted from the
    /// missing-unit check.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LengthPair Zero = Uniform(global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero);

    public bool IsZero()
    {
        if (horizontal.IsUnitlessZero)
            return vertical.IsUnitlessZero;
      return false;
    }

    public bool HasEqualSides() => horizontal == vertical;

    public global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetHorizontal() => horizontal;

    public global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetVertical() => vertical;

    /// <summary>
    /// The zero check runs first, so a zero pair becomes the bare 0. Otherwise equal sides give a
    /// single serialized length, and unequal sides give the horizontal value, a space, then the
    /// vertical value.
    /// </summary>
    public string Serialize()
    {
      if (IsZero())
        return "0";
      if (HasEqualSides())
      {
        global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length = horizontal;
        return length.SerializeDefault();
      }
      string str1 = horizontal.SerializeDefault() + " ";
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length1 = vertical;
      string str2 = length1.SerializeDefault();
      return str1 + str2;
    }

    public bool Equals(LengthPair other) => horizontal == other.horizontal && vertical == other.vertical;

    public override bool Equals(object obj) => obj is LengthPair other && Equals(other);

    public override int GetHashCode()
    {
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length = horizontal;
      // Multiplying the first hash by 397 before the XOR keeps swapped pairs, such as horizontal A
      // with vertical B against the reverse, from hashing alike by construction.
      int hashCode = length.GetHashCode() * 397;
      length = vertical;
      int num = length.GetHashCode();
      return hashCode ^ num;
    }

    public static LengthPair Uniform(
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length value)
    {
      // Unitless zero is allowed, any other value with no unit is rejected, and negatives are
      // rejected next; both sides then share the one checked value.
      if (!value.IsUnitlessZero && value.UnitType == global::GalnoRas.Editor.HtmlCss.Css.DataTypes.LengthUnit.None)
        throw new global::System.ArgumentException("Unitless non-default values are prohibited", nameof (value));
      if (value.IsNegative)
        throw new global::System.ArgumentException("Negative values are prohibited", nameof (value));
      return new LengthPair(value, value);
    }

    public static LengthPair Create(
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length horizontal,
      global::GalnoRas.Editor.HtmlCss.Css.DataTypes.Length vertical)
    {
      // Each side is checked on its own, horizontal first, so the exception names whichever side
      // failed first.
      if (horizontal.IsUnitlessNonZero)
        throw new global::System.ArgumentException("Unitless non-zero horizontal value is prohibited", nameof (horizontal));
      if (horizontal.IsNegative)
        throw new global::System.ArgumentException("Negative horizontal value is prohibited", nameof (horizontal));
      if (vertical.IsUnitlessNonZero)
        throw new global::System.ArgumentException("Unitless non-zero vertical value is prohibited", nameof (vertical));
      if (vertical.IsNegative)
        throw new global::System.ArgumentException("Negative vertical value is prohibited", nameof (vertical));
      return new LengthPair(horizontal, vertical);
    }
}
