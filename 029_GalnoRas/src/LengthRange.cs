/*
 * Holds an immutable pair of CSS lengths as one value, written as a single length when both ends
 * are equal and as start, separator and end otherwise. Instances come from Of or Between, which
 * reject lengths for which dti() or dtg() holds and any percent unit. Empty is the default struct
 * with both ends left at their default.
 */
using System;

internal struct LengthRange : ICssValue, IEquatable<LengthRange>
{
  private readonly CssLength2 start;
  private readonly CssLength2 end;
  public static readonly LengthRange Empty;

  private LengthRange(CssLength2 start, CssLength2 end)
  {
    this.start = start;
    this.end = end;
  }

  public CssProperty GetProperty() => CssProperty.Left;

  public bool IsUnset()
  {
    // Unset only when both ends report dta(); if only one does, the range is still written out as
    // text.
    return !this.start.dta() ? false : this.end.dta();
  }

  public bool IsSinglePoint() => this.start == this.end;

  public CssLength2 Start() => this.start;

  public CssLength2 End() => this.end;

  public string GetCssText()
  {
    return this.IsUnset() ? StringTable.Lookup(678440062) : (!this.IsSinglePoint() ? this.start.ToString() + StringTable.Lookup(678437205) + this.end.ToString() : this.start.ToString());
  }

  public override string ToString() => this.GetCssText();

  public bool Equals(LengthRange other)
  {
    return this.start == other.start && this.end == other.end;
  }

  public override bool Equals(object obj)
  {
    return !Validation.IsNull(obj) && obj is LengthRange other && this.Equals(other);
  }

  public override int GetHashCode()
  {
    // Multiplying the start hash by 397 makes the hash depend on order, so swapped ends usually
    // hash differently.
    return this.start.GetHashCode() * 397 ^ this.end.GetHashCode();
  }

  public static bool operator ==(LengthRange left, LengthRange right) => left.Equals(right);

  public static bool operator !=(LengthRange left, LengthRange right) => !left.Equals(right);

  public static LengthRange Of(CssLength2 length) => LengthRange.Between(length, length);

  /// <summary>
  /// Each rule is checked on start and then on end, in the order dti, dtg, percent, so an end
  /// failing dti() is reported before a start failing dtg().
  /// </summary>
  public static LengthRange Between(CssLength2 start, CssLength2 end)
  {
    if (start.dti())
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678563326), (object) start, StringTable.Lookup(678563275));
    if (end.dti())
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678563126), (object) end, StringTable.Lookup(678563075));
    if (start.dtg())
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678563144), (object) start, StringTable.Lookup(678563141));
    if (end.dtg())
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678562953), (object) end, StringTable.Lookup(678562950));
    if (start.ltj() == CssLength2.Unit.Percent)
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678563060), (object) start, StringTable.Lookup(678563009));
    if (end.ltj() == CssLength2.Unit.Percent)
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678562827), (object) end, StringTable.Lookup(678562816));
    return new LengthRange(start, end);
  }
}
