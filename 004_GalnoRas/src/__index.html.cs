/// <summary>
/// Represents the CSS word-wrap property as a one-byte keyword code, where codes 0–1 are the
/// property's own keywords and 2–4 are the global keywords. Keyword maps the code to its text. Both
/// serialization methods pass that text with the property name to HtmlSerializer. Equality and
/// hashing compare only the code.
/// </summary>
internal struct WordWrapValue : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<WordWrapValue> {
    public const string Name = "word-wrap";

#pragma warning disable  1591
    /// <summary>
    /// Holds 0 normal, 1 break-word, 2 inherit, 3 initial or 4 unset. A default(WordWrapValue) has
    /// code 0 and so equals Normal.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte
    code;

    // constructors
    private WordWrapValue(byte code) {
      this.code = code;
    }

    // enum
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WordWrapValue
    Normal =
        new WordWrapValue(0),
    BreakWord =
        new WordWrapValue(1),
    Inherit =
        new WordWrapValue(2),
    Initial =
        new WordWrapValue(3),
    Unset =
        new WordWrapValue(4);
#pragma warning restore  1591

    public string PropertyName { get { return WordWrapValue.Name; } }

    // methods
    public bool IsValid { get { return true; } }

    public CssValueKind Kind { get { return CssValueKind.Keyword; } }

    /// <summary>
    /// True for Normal and for an uninitialized default value, because both carry code 0.
    /// </summary>
    public bool IsDefault {
      get { return this.code == (byte)0; }
    }

    public bool IsGlobalKeyword {
      get { return this.code >= (byte)2 && this.code <= (byte)4; }
    }

    public string Keyword {
      get {
        switch (this.code) {
          case (byte)0: return "normal";
          case (byte)1: return "break-word";
          case (byte)2: return "inherit";
          case (byte)3: return "initial";
          case (byte)4: return "unset";
          // The static fields use only codes 0–4. Any other code throws here, so ToCssString and
          // WriteCss would throw as well.
          default: throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.code));
        }
      }
    }

    public string ToCssString(IStringAttributes attributes) => HtmlSerializer.FormatCssDeclaration(WordWrapValue.Name, this.Keyword, attributes);

    public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer) => HtmlSerializer.WriteCssDeclaration(WordWrapValue.Name, this.Keyword, attributes, writer);

    public bool Equals(WordWrapValue other) { return this.code == other.code; }

    /// <summary>
    /// Boxes the interface value and goes through Equals(object). Only a WordWrapValue with the
    /// same code compares equal, and any other IValueItem compares unequal.
    /// </summary>
    bool System.IEquatable<IValueItem>.Equals(IValueItem other) { return this.Equals((object)other); }

    public override bool Equals(object obj) {
      if (Validator.IsNull(obj)) return false;
      if (obj is WordWrapValue) return this.Equals((WordWrapValue)obj);
      return false;
    }

    public override int GetHashCode() { return this.code.GetHashCode(); }

    public static bool operator ==(WordWrapValue left, WordWrapValue right) {
        return left.Equals(right);
    }

    /// <summary>Compares another enum value to this value.</summary>
    public static bool operator !=(WordWrapValue left, WordWrapValue right) {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches only normal and break-word, ignoring case. Global keywords such as inherit, unknown
    /// text and null all return null.
    /// </summary>
    public static WordWrapValue? TryFromKeyword(string value) {
      if ("normal".Equals(value, System.StringComparison.OrdinalIgnoreCase)) return Normal;
      if ("break-word".Equals(value, System.StringComparison.OrdinalIgnoreCase)) return BreakWord;
      return null;
    }
}
