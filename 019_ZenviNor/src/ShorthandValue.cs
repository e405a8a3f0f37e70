/*
 * Turns a list value into tokens for output text, mapping quote markers to opening and closing
 * strings taken from a quotes list. Nesting depth lives in the static CssStyle counter, not in the
 * instance, so it carries across every ShorthandValue built, and the order of construction decides
 * which quote pair each level gets. Two sentinel values skip tokenising and leave the token list
 * null. ToCss joins the GetText of each token.
 */
using System.Collections.Generic;

internal sealed class ShorthandValue : TypedWrapper
{
  private bool isInherit;
  private bool isUnset;
  private global::System.Collections.Generic.List<ShorthandValue.ShorthandToken> tokens;

  private ShorthandValue(CodedValue value, CodedValue quotes)
  :
    base(value)
  {
    // When quotes is fjst, the list holds two empty TextIdentifiers, one for opening and one for
    // closing.
    NodeList quoteList = null;
    if ((object) StyleCatalog.Primitives2.fjst == (object) quotes)
      quoteList = new NodeList(new CodedValue[2]
      {
        new TextIdentifier(string.Empty),
        new TextIdentifier(string.Empty)
      });
    else if (quotes is NodeList)
      quoteList = (NodeList) quotes;
    // For fjst isInherit is set and for fjsu isUnset is set; both leave tokens null, and ToCss
    // returns an empty string before touching it.
    if ((object) StyleCatalog.Primitives2.fjst == (object) value)
    {
      this.isInherit = true;
    }
    else
    {
      if ((object) StyleCatalog.Primitives2.fjsu == (object) value)
      {
        this.isUnset = true;
        return;
      }
      this.tokens = new global::System.Collections.Generic.List<ShorthandValue.ShorthandToken>();
      foreach (CodedValue item in (NodeList) value)
      {
        if ((object) StyleCatalog.Primitives2.fkbv == (object) item)
        {
          IList<ShorthandValue.ShorthandToken> tokenList = this.GetTokens();
          // The quote string is picked with the depth before the increment, so the outermost open
          // quote uses pair 0.
          int depth = CssStyle.GetDepth();
          CssStyle.SetDepth(depth + 1);
          tokenList.Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.OpenQuote, this.GetFirstValue(quoteList, depth)));
        }
        else if ((object) StyleCatalog.Primitives2.fkbw == (object) item)
        {
          // At depth zero a close quote carries no text and the depth stays at zero, so it never
          // goes negative.
          if (CssStyle.GetDepth() != 0)
          {
            IList<ShorthandValue.ShorthandToken> tokenList = this.GetTokens();
            int depth = CssStyle.GetDepth() - 1;
            CssStyle.SetDepth(depth);
            tokenList.Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.CloseQuote, this.GetSecondValue(quoteList, depth)));
          }
          else
            this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.CloseQuote));
        }
        else if ((object) StyleCatalog.Primitives2.fkbx == (object) item)
        {
          // No-open and no-close quotes move the depth like real quotes but carry no text, so
          // later quotes still pick the right pair.
          CssStyle.SetDepth(CssStyle.GetDepth() + 1);
          this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.NoOpenQuote));
        }
        else if ((object) StyleCatalog.Primitives2.fkby == (object) item)
        {
          if (CssStyle.GetDepth() != 0)
            CssStyle.SetDepth(CssStyle.GetDepth() - 1);
          this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.NoCloseQuote));
        }
        else
        {
          // Other items are sorted by code: 21 string, 22 URI, 24 identifier, 25 attribute; any
          // other code is dropped with no token.
          switch (((KeyedPropertyBase) item).GetCode2())
          {
            case 21:
              this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.String, item));
              continue;
            case 22:
              this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.Uri, item));
              continue;
            case 24:
              this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.Identifier, item));
              continue;
            case 25:
              this.GetTokens().Add(ShorthandValue.ShorthandToken.Create(ShorthandValue.TokenKind.Attribute, item));
              continue;
            default:
              continue;
          }
        }
      }
    }
  }

  internal static ShorthandValue Create(CodedValue value, CodedValue quotes)
  {
    return new ShorthandValue(value, quotes);
  }

  /// <summary>
  /// Opening entries sit at even indexes, and a depth beyond the list reuses the last pair. With
  /// four entries, depth 0 gives index 0, depth 1 gives index 2, and depth 2 (since 4 &gt;= 4)
  /// falls back to index 2.
  /// </summary>
  internal string GetFirstValue(NodeList list, int depth)
  {
    return depth * 2 >= list.GetCount() ? list[list.GetCount() - 2].BuildName() : list[depth * 2].BuildName();
  }

  /// <summary>
  /// Closing entries use the odd indexes: with four entries, depth 1 gives index 3, and depth 2
  /// (since 5 &gt;= 4) also gives index 3.
  /// </summary>
  internal string GetSecondValue(NodeList list, int depth)
  {
    return (depth * 2) + 1 >= list.GetCount() ? list[list.GetCount() - 1].BuildName() : list[(depth * 2) + 1].BuildName();
  }

  public bool IsInherit()
  {
    return this.isInherit;
  }

  public bool IsUnset()
  {
    return this.isUnset;
  }

  public IList<ShorthandValue.ShorthandToken> GetTokens()
  {
    return this.tokens;
  }

  /// <summary>
  /// Tokens whose GetText is null, such as URI or no-quote tokens, add nothing, because
  /// StringBuilder.Append ignores a null string.
  /// </summary>
  public string ToCss()
  {
    if (this.IsInherit() || this.IsUnset())
      return string.Empty;
    global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
    for (int index = 0; index < this.tokens.Count; ++index)
      stringBuilder.Append(this.tokens[index].GetText());
    return stringBuilder.ToString();
  }

  public enum TokenKind
  {
    String = 0,
    Uri = 1,
    Attribute = 2,
    Identifier = 3,
    OpenQuote = 4,
    CloseQuote = 5,
    NoOpenQuote = 6,
    NoCloseQuote = 7,
  }

  /// <summary>
  /// Carries one token: quote tokens hold ready-made text, and the others hold the source value
  /// that GetText renders when asked.
  /// </summary>
  public sealed class ShorthandToken
  {
    private ShorthandValue.TokenKind kind;
    private CodedValue value;
    private string text;
    private static readonly global::System.Text.RegularExpressions.Regex hexEscapeRegex = new global::System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-923505194), global::System.Text.RegularExpressions.RegexOptions.Compiled);
    private static readonly global::System.Text.RegularExpressions.Regex escapeRegex = new global::System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-923582375), global::System.Text.RegularExpressions.RegexOptions.Compiled);

    private ShorthandToken(ShorthandValue.TokenKind kind)
    {
      this.kind = kind;
    }

    private ShorthandToken(ShorthandValue.TokenKind kind, string text)
    {
      this.kind = kind;
      this.text = text;
    }

    private ShorthandToken(ShorthandValue.TokenKind kind, CodedValue value)
    {
      this.kind = kind;
      this.value = value;
    }

    internal static ShorthandValue.ShorthandToken Create(ShorthandValue.TokenKind kind)
    {
      return new ShorthandValue.ShorthandToken(kind);
    }

    internal static ShorthandValue.ShorthandToken Create(ShorthandValue.TokenKind kind, string text)
    {
      return new ShorthandValue.ShorthandToken(kind, text);
    }

    internal static ShorthandValue.ShorthandToken Create(ShorthandValue.TokenKind kind, CodedValue value)
    {
      return new ShorthandValue.ShorthandToken(kind, value);
    }

    /// <summary>
    /// Parses the match text after its first character as hex and returns that single character;
    /// for 41 the result is the character with code 0x41. Text that fails to parse yields an empty
    /// string.
    /// </summary>
    private static string ReplaceHexEscape(global::System.Text.RegularExpressions.Match match)
    {
      int result;
      return int.TryParse(match.Value.Substring(1), global::System.Globalization.NumberStyles.HexNumber, (global::System.IFormatProvider) StyleResolver.ewet, out result) ? new string((char) result, 1) : string.Empty;
    }

    public ShorthandValue.TokenKind GetKind()
    {
      return this.kind;
    }

    public CodedValue GetValue()
    {
      return this.value;
    }

    public string GetText()
    {
      // Identifier and attribute tokens return the value's string unchanged.
      if (ShorthandValue.TokenKind.Identifier == this.kind || ShorthandValue.TokenKind.Attribute == this.kind)
        return ((KeyedPropertyBase) this.GetValue()).GetStringValue();
      if (ShorthandValue.TokenKind.String == this.kind)
      {
        string s1 = ((KeyedPropertyBase) this.GetValue()).GetStringValue();
        // The hex pass and removal run only when a backslash is present; the second pattern is
        // applied to every string.
        if (s1.IndexOf('\\') != -1)
          s1 = ShorthandValue.ShorthandToken.hexEscapeRegex.Replace(s1, new global::System.Text.RegularExpressions.MatchEvaluator(ShorthandValue.ShorthandToken.ReplaceHexEscape)).Replace(ResourceStrings2.GetString(-923277056), string.Empty);
        return ShorthandValue.ShorthandToken.escapeRegex.Replace(s1, ResourceStrings2.GetString(-923334665));
      }
      if (ShorthandValue.TokenKind.OpenQuote == this.kind)
        return this.text;
      // URI and no-quote kinds return null here.
      return ShorthandValue.TokenKind.CloseQuote == this.kind ? this.text : (string) null;
    }
  }
}
