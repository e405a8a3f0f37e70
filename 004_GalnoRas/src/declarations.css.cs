using System;
using System.IO;

/// <summary>
/// Represents a declaration of the <code>font-style</code> property.
/// </summary>
internal struct FontStyleValue : IEquatable<FontStyleValue>, IValueItem, ICssValue, IEquatable<IValueItem> {

  /// <summary>
  /// Specifies the name of this declaration's property.
  /// </summary>
  public const string Name = "font-style";

  /// <summary>
  /// 0 means _value holds a concrete style; 1, 2 and 3 mean inherit, initial and unset, and then
  /// _value is just Normal and ignored.
  /// </summary>
  readonly byte _behavior;

  readonly GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle _value;

  FontStyleValue(byte behavior, GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle value)
  {
    this._behavior = behavior;
    this._value = value;
  }

  /// <summary>
  /// Represents a declaration with <code>inherit</code> value for the property.
  /// </summary>
  public static readonly FontStyleValue Inherit = new FontStyleValue(1, GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle.Normal);

  /// <summary>
  /// Represents a declaration with <code>initial</code> value for the property.
  /// </summary>
  public static readonly FontStyleValue Initial = new FontStyleValue(2, GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle.Normal);

  /// <summary>
  /// Represents a declaration with <code>unset</code> value for the property.
  /// </summary>
  public static readonly FontStyleValue Unset = new FontStyleValue(3, GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle.Normal);

  public string PropertyName
  {
    get { return Name; }
  }

  public bool IsValid
  {
    get { return true; }
  }

  public CssValueKind Kind
  {
    get { return CssValueKind.Normal; }
  }

  /// <summary>
  /// Only a concrete value can count as initial; the global Initial keyword reports false here.
  /// </summary>
  public bool IsInitialValue
  {
    get
    {
      if (_behavior == 0)
      {
        return _value.IsInitial;
      }

      return false;
    }
  }

  /// <summary>
  /// True for the inherit, initial and unset keywords.
  /// </summary>
  public bool IsGlobal
  {
    get { return _behavior >= 1; }
  }

  public string ValueText
  {
    get
    {
      // Any other byte throws. Only 0 to 3 are created in this struct.
      switch (_behavior)
      {
        case 0: return _value.Value;
        case 1: return "inherit";
        case 2: return "initial";
        case 3: return "unset";
        default:
          throw new InvalidOperationException(string.Format(
            "Unexpected value '{0}' has occurred", this._behavior));
      }
    }
  }

  /// <summary>
  /// Gets the corresponding value this declaration holds.
  /// </summary>
  /// <remarks>
  /// Throws <code>System.InvalidOperationException</code> if the value of this
  /// declaration is in global state.
  /// </remarks>
  /// <exception cref="System.InvalidOperationException"></exception>
  public GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle GetFontStyle()
  {
    if (this._behavior == 0)
    {
      return this._value;
    }

    throw new InvalidOperationException("This declaration is in global state");
  }

  /// <summary>
  /// Gets the style sheet representation of this declaration.
  /// </summary>
  /// <param name="attributes">The formatting attributes.</param>
  public string ToCssString(IStringAttributes attributes)
  {
    const string name = Name;
    var value = ValueText;
    return HtmlSerializer.FormatCssDeclaration(name, value, attributes);
  }

  /// <summary>
  /// Writes the style sheet representation of this declaration.
  /// </summary>
  /// <param name="attributes">The formatting attributes.</param>
  /// <param name="writer">
  /// The writer to write the style sheet representation with.
  /// </param>
  public void WriteCss(IStringAttributes attributes, TextWriter writer)
  {
    const string name = Name;
    var value = ValueText;
    HtmlSerializer.WriteCssDeclaration(name, value, attributes, writer);
  }

  /// <summary>
  /// Determines whether the specified object is equal to the current object.
  /// </summary>
  /// <param name="other">The other value to test.</param>
  public bool Equals(FontStyleValue other)
  {
    // Global values all carry Normal, so comparing _behavior is what tells them apart.
    return this._behavior == other._behavior && this._value == other._value;
  }

  /// <summary>
  /// Boxes and defers to Equals(object), so any IValueItem that is not a FontStyleValue compares
  /// unequal.
  /// </summary>
  bool IEquatable<IValueItem>.Equals(IValueItem other)
  {
    return this.Equals((object)other);
  }

  /// <summary>
  /// Determines whether the specified object is equal to the current object.
  /// </summary>
  /// <param name="obj">The object to test.</param>
  public override bool Equals(object obj)
  {
    if (obj == null)
    {
      return false;
    }

    return obj is FontStyleValue && this.Equals((FontStyleValue)obj);
  }
  /// <returns>An integer value identifying the value.</returns>
  public override int GetHashCode()
  {
    // Hashes only _behavior. Equal values always share it, so this stays consistent with Equals,
    // though all concrete styles hash alike.
    return this._behavior.GetHashCode();
  }

  /// <summary>
  /// Compares two values to determine equality.
  /// </summary>
  /// <param name="first">First value to compare.</param>
  /// <param name="second">Second value for comparison.</param>
  /// <returns>
  /// True when both values are equal, otherwise false is returned.
  /// </returns>
  public static bool operator ==(FontStyleValue first, FontStyleValue second)
  {
    return first.Equals(second);
  }

  /// <summary>
  /// Compares two values to determine non-equality.
  /// </summary>
  /// <param name="first">First value to compare.</param>
  /// <param name="second">Second value for comparison.</param>
  /// <returns>
  /// True when first value is not equal to the second, otherwise false.
  /// </returns>
  public static bool operator !=(FontStyleValue first, FontStyleValue second)
  {
    return !(first.Equals(second));
  }

  /// <summary>
  /// Creates a <code>FontStyleValue</code> declaration that holds
  /// a specific property value.
  /// </summary>
  /// <param name="value">
  /// The property value to reside in the declaration.
  /// </param>
  public static FontStyleValue FromFontStyle(GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle value)
  {
    // Behavior 0 marks a concrete value rather than a global keyword.
    return new FontStyleValue(0, value);
  }

  /// <summary>
  /// Tries to create a declaration from a keyword.
  /// </summary>
  /// <param name="keyword">
  /// The input string holding a keyword to be converted.
  /// </param>
  public static FontStyleValue? TryFromKeyword(string keyword)
  {
    GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle value;

    // Null is returned when FontStyle.TryParse rejects the keyword.
    if (GalnoRas.Editor.HtmlCss.Css.Properties.FontStyle.TryParse(keyword, out value))
    {
      return new FontStyleValue(0, value);
    }

    return null;
  }
}
