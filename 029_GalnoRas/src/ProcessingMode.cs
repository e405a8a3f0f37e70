/*
 * A three-valued struct over a byte that serves as a CSS font-weight value through ICssValue.
 * GetCssText and TryParse use the same three StringTable strings, with TryParse matching them
 * case-insensitively. Value 0 is both Default and default(ProcessingMode), and it is the only one
 * that IsDefault reports. Equality, hashing and the operators compare the byte alone.
 */
using System;

internal struct ProcessingMode : IEquatable<ProcessingMode>, ICssValue
{
  private readonly byte value;
  public static readonly ProcessingMode Default = new ProcessingMode((byte) 0);
  public static readonly ProcessingMode Alternate = new ProcessingMode((byte) 1);
  public static readonly ProcessingMode Fallback = new ProcessingMode((byte) 2);

  private ProcessingMode(byte value) => this.value = value;

  CssProperty ICssValue.GetProperty() => CssProperty.FontWeight;

  bool ICssValue.IsDefault() => (int) this.value == 0;

  string ICssValue.GetCssText()
  {
    switch (this.value)
    {
      case 0:
        return StringTable.Lookup(678474246);
      case 1:
        return StringTable.Lookup(678474472);
      case 2:
        return StringTable.Lookup(678501645);
      default:
        // The constructor is private, so only 0, 1 and 2 arise in practice; any other byte throws.
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), (object) this.value));
    }
  }

  public bool Equals(ProcessingMode other) => (int) this.value == (int) other.value;

  public override bool Equals(object obj)
  {
    return !Validation.IsNull(obj) && obj is ProcessingMode && this.Equals((ProcessingMode) obj);
  }

  /// <summary>
  /// Using the byte as the hash keeps it consistent with Equals.
  /// </summary>
  public override int GetHashCode() => (int) this.value;

  public static bool operator ==(ProcessingMode left, ProcessingMode right) => left.Equals(right);

  public static bool operator !=(ProcessingMode left, ProcessingMode right) => !left.Equals(right);

  public static bool TryParse(string text, out ProcessingMode mode)
  {
    if (string.Equals(StringTable.Lookup(678474246), text, StringComparison.OrdinalIgnoreCase))
    {
      mode = ProcessingMode.Default;
      return true;
    }
    if (string.Equals(StringTable.Lookup(678474472), text, StringComparison.OrdinalIgnoreCase))
    {
      mode = ProcessingMode.Alternate;
      return true;
    }
    if (string.Equals(StringTable.Lookup(678501645), text, StringComparison.OrdinalIgnoreCase))
    {
      mode = ProcessingMode.Fallback;
      return true;
    }
    // On failure mode is still set to Default, so callers must check the return value rather than
    // the output.
    mode = ProcessingMode.Default;
    return false;
  }
}
