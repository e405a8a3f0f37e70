/*
 * Wraps a CSS margin-left length as a value object. Shared static presets cover common values, two
 * factory methods wrap other lengths, and equality, inequality and hashing all route through the
 * AreEqual and AreEqualObjects helpers instead of comparing references directly.
 */
using System;
using System.Diagnostics;

internal sealed partial class LeftMarginValue : CssValue6, IEquatable<LeftMarginValue>
{
  public const string Name = "margin-left";
  /// <summary>
  /// Presets are built from small byte values and from CssLength.Full, and are hidden from debugger
  /// views.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly LeftMarginValue Zero = new LeftMarginValue((byte)0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly LeftMarginValue Initial = new LeftMarginValue(CssLength.Full);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly LeftMarginValue One = new LeftMarginValue((byte)1);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly LeftMarginValue Two = new LeftMarginValue((byte)2);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly LeftMarginValue Three = new LeftMarginValue((byte)3);

  /// <summary>
  /// Returns the property name constant rather than any version number.
  /// </summary>
  public override string Version
  {
    get
    {
      return Name;
    }
  }
  public bool Equals(LeftMarginValue other)
  {
    return AreEqual(this, other);
  }
  public override bool Equals(object obj)
  {
    return AreEqualObjects(this, obj);
  }

  public override int GetHashCode()
  {
    // Multiplying the base hash by 777 wraps on overflow unless checked arithmetic is enabled.
    return 777 * base.GetHashCode();
  }
  public static bool operator ==(LeftMarginValue v1, LeftMarginValue v2)
  {
    return AreEqual(v1, v2);
  }
  public static bool operator !=(LeftMarginValue v1, LeftMarginValue v2)
  {
    return !AreEqual(v1, v2);
  }
  /// <summary>
  /// FromTerm converts the term through CssLength.CreateMargin first, while FromValue wraps the
  /// length as given.
  /// </summary>
  public static LeftMarginValue FromTerm(CssLength2 value)
  {
    return new LeftMarginValue(CssLength.CreateMargin(value));
  }
  public static LeftMarginValue FromValue(CssLength value)
  {
    return new LeftMarginValue(value);
  }
}
