/*
 * Immutable CSS text-indent value told apart by a kind byte: kind 0 holds a length, and kinds 1 to
 * 3 are the keywords inherit, initial and unset. The keyword constructors give the keywords the
 * unitless zero as their length. GetOutputValue maps the kind to its CSS text, and both
 * serialization methods pass that text with the property name to HtmlSerializer. Equality and
 * hashing combine kind and length, so two keywords compare equal only when their kinds match.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Diagnostics;
using System.IO;

internal struct TextIndentValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<TextIndentValue>
{
  public const string Name = "text-indent";
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly byte _kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Length _length;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly TextIndentValue Zero = new TextIndentValue((byte) 0);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly TextIndentValue Inherit = new TextIndentValue((byte) 1);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly TextIndentValue Initial = new TextIndentValue((byte) 2);
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly TextIndentValue Unset = new TextIndentValue((byte) 3);

  private TextIndentValue(byte kind)
  {
    this._kind = kind;
    this._length = Length.UnitlessZero;
  }

  private TextIndentValue(Length length)
  {
    this._kind = (byte) 0;
    this._length = length;
  }

  public string PropertyName()
  {
    return "text-indent";
  }

  public bool IsValid()
  {
    return true;
  }

  public CssValueKind GetValueKind()
  {
    return (CssValueKind) 35;
  }

  public bool IsDefault()
  {
    // Keyword kinds are never the default, even though they also carry the unitless zero.
    if ((int) this._kind == 0)
      return this._length.IsUnitlessZero;
    return false;
  }

  public bool IsGlobalKeyword()
  {
    if ((int) this._kind >= 1)
      return (int) this._kind <= 3;
    return false;
  }

  public bool IsLength()
  {
    return (int) this._kind == 0;
  }

  public Length GetLength()
  {
    if (this.IsLength())
      return this._length;
    throw new InvalidOperationException("Current value is not a length-defined");
  }

  public string GetOutputValue()
  {
    switch (this._kind)
    {
      case 0:
        return this._length.SerializeDefault();
      case 1:
        return "inherit";
      case 2:
        return "initial";
      case 3:
        return "unset";
      // The constructors here only produce kinds 0 to 3, so this branch throws on any other byte.
      default:
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object) this._kind));
    }
  }

  public string ToCssString(IStringAttributes attributes)
  {
    string name = "text-indent";
    string outputValue = this.GetOutputValue();
    string str = HtmlSerializer.FormatCssDeclaration(name, outputValue, attributes);
    return str;
  }

  public void WriteCss(IStringAttributes attributes, TextWriter writer)
  {
    string name = "text-indent";
    string outputValue = this.GetOutputValue();
    HtmlSerializer.WriteCssDeclaration(name, outputValue, attributes, writer);
  }

  public bool Equals(TextIndentValue other)
  {
    if ((int) this._kind == (int) other._kind)
      return this._length == other._length;
    return false;
  }

  bool IEquatable<IValueItem>.Equals(IValueItem other)
  {
    // Goes through the object overload, so any item that is not a TextIndentValue compares
    // unequal.
    return this.Equals((object) other);
  }

  public override bool Equals(object obj)
  {
    if (Validator.IsNull(obj))
      return false;
    if (obj is TextIndentValue other)
      return this.Equals(other);
    return false;
  }

  public override int GetHashCode()
  {
    int hashCode = ((int) this._kind).GetHashCode();
    // The kind, which hashes to its own value, is scaled by 397 before the XOR, so kind 1
    // contributes 397 and kind and length bits mix differently.
    int num = hashCode * 397;
    int lengthHash = this._length.GetHashCode();
    return num ^ lengthHash;
  }

  public static bool operator ==(TextIndentValue left, TextIndentValue right)
  {
    TextIndentValue other = right;
    return left.Equals(other);
  }

  public static bool operator !=(TextIndentValue left, TextIndentValue right)
  {
    TextIndentValue other = right;
    return !left.Equals(other);
  }

  public static TextIndentValue FromLength(Length value)
  {
    // A unitless length is accepted only when zero, as CSS needs units on nonzero lengths. A
    // unitless 5 throws, while a unitless 0 or 5px passes.
    if (value.UnitType == LengthUnitType.Unitless && !value.IsZero)
      throw new ArgumentOutOfRangeException(nameof (value), value, "If unitless type, only zero value is permitted");
    TextIndentValue result = new TextIndentValue(value);
    return result;
  }
}
