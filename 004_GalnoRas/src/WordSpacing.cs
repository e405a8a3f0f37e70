using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>Represents css 'word-spacing' property value.</summary>
internal struct WordSpacing : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<WordSpacing>
{
  public const string Name = "word-spacing";
  /// <summary>
  /// The kind values are 0 normal, 1 length, 2 inherit, 3 initial and 4 unset. Serialization throws
  /// for any other value.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Length length;

  /// <summary>
  /// Keyword values store UnitlessZero, so two keywords of the same kind compare and hash equal.
  /// </summary>
  private WordSpacing(byte ordinal)
  {
    this.kind = ordinal;
    this.length = Length.UnitlessZero;
  }

  private WordSpacing(Length length)
  {
    // This constructor always sets kind 1. FromLength is the public route to it and rejects
    // undefined lengths.
    this.kind = (byte) 1;
    this.length = length;
  }

  /// <summary>Represents the 'normal' value.</summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly WordSpacing Normal = new WordSpacing((byte) 0);
  /// <summary>Represents the 'inherit' value.</summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly WordSpacing Inherit = new WordSpacing((byte) 2);
  /// <summary>Represents the 'initial' value.</summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly WordSpacing Initial = new WordSpacing((byte) 3);
  /// <summary>Represents the 'unset' value.</summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly WordSpacing Unset = new WordSpacing((byte) 4);

  [SpecialName]
  public string PropertyName() => "word-spacing";

  [SpecialName]
  public bool IsValid() => true;

  [SpecialName]
  public CssValueKind __nfb9d046310cca442fefa2fb4() => CssValueKind.Spacing;

  [SpecialName]
  public bool __n9b037eefa6ad24a08c8fa0b7()
  {
    return this.kind == 0;
  }

  [SpecialName]
  public bool __n791e4493dbad0d69066f52db()
  {
    // Kinds 2 to 4 are the CSS-wide keywords inherit, initial and unset.
    return this.kind >= 2 && this.kind <= 4;
  }

  /// <summary>
  /// Determines whether this property value is length defined.
  /// </summary>
  /// <returns><b>true</b> if this instance is length defined; otherwise, <b>false</b>.</returns>
  public bool IsLength()
  {
    return this.kind == (byte) 1;
  }

  /// <summary>
  /// Gets the length defined this property value instance.
  /// </summary>
  /// <returns>The length defined property value.</returns>
  /// <exception cref="T:System.InvalidOperationException">Current instance is not length defined</exception>
  public Length GetLength()
  {
    if (this.IsLength())
      return this.length;
    throw new InvalidOperationException("Current value is not a length-defined");
  }

  [SpecialName]
  public string __n8b160fd812a032edac2bc60a()
  {
    switch (this.kind)
    {
      case 0:
        return "normal";
      case 1:
        return this.length.SerializeDefault();
      case 2:
        return "inherit";
      case 3:
        return "initial";
      case 4:
        return "unset";
      default:
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this.kind));
    }
  }

  public string ToCssString(IStringAttributes attributes)
  {
    return HtmlSerializer.FormatCssDeclaration("word-spacing", this.__n8b160fd812a032edac2bc60a(), attributes);
  }

  public void WriteCss(
    IStringAttributes attributes,
    TextWriter writer)
  {
    HtmlSerializer.WriteCssDeclaration("word-spacing", this.__n8b160fd812a032edac2bc60a(), attributes, writer);
  }

  /// <summary>
  /// Determines whether the specified <see cref="WordSpacing" /> is equal to this instance.
  /// </summary>
  /// <param name="other">The other.</param>
  /// <returns>
  /// Returns <b>true</b> when the specified object is equal to current value; otherwise <b>false</b>.
  /// </returns>
  public bool Equals(WordSpacing other)
  {
    // Both kind and length must match. Keyword values all carry UnitlessZero, so in effect they
    // compare by kind alone.
    return this.kind == other.kind && this.length == other.length;
  }

  bool IEquatable<IValueItem>.Equals(IValueItem other)
  {
    // Equals(object) accepts only a boxed WordSpacing, so any other IValueItem compares unequal.
    return this.Equals((object) other);
  }

  /// <summary>
  /// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
  /// </summary>
  /// <param name="obj"> The object to compare with the current object. </param>
  /// <returns>
  ///   <b>true </b>if the specified <see langword="Object" /> is equal to the current <see langword="Object" />; otherwise, <b>false</b>.
  /// </returns>
  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    if (obj is WordSpacing)
      return this.Equals((WordSpacing) obj);
    return false;
  }

  /// <summary>Serves as a hash function for a particular type.</summary>
  /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
  public override int GetHashCode()
  {
    byte kind = this.kind;
    // The kind is spread by 397 before the length hash is XORed in. For example, kind 1 gives 397
    // ^ lengthHash.
    int num = kind.GetHashCode() * 397;
    Length length = this.length;
    int hashCode = length.GetHashCode();
    return num ^ hashCode;
  }

  /// <summary>Implements the operator =.</summary>
  /// <param name="first">The first.</param>
  /// <param name="second">The second.</param>
  /// <returns>The result of the operator.</returns>
  public static bool operator ==(WordSpacing first, WordSpacing second) => first.Equals(second);

  /// <summary>Implements the operator !=.</summary>
  /// <param name="first">The first.</param>
  /// <param name="second">The second.</param>
  /// <returns>The result of the operator.</returns>
  public static bool operator !=(WordSpacing first, WordSpacing second) => !first.Equals(second);

  /// <summary>Creates a property value from the specified length.</summary>
  /// <param name="length">The length.</param>
  /// <returns>The length defined property value.</returns>
  /// <exception cref="T:System.ArgumentOutOfRangeException">length - length argument cannot be undefined in this method</exception>
  public static WordSpacing FromLength(Length length)
  {
    // Rejecting Undefined guarantees that a length-kind value always has a unit to serialize.
    if (length.UnitType == LengthType.Undefined)
      throw new ArgumentOutOfRangeException(nameof (length));
    return new WordSpacing(length);
  }
}
