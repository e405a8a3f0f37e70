/*
 * Token that turns its name into unescaped text, caching the result, and carries a PatternParser
 * state as its owner. The static helpers unwrap a WrapperNode to the token inside and return that
 * text, either whole or without leading characters; any other value throws InvalidCastException.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class EscapedTextToken:IndexedRecord2 {

  /// <summary>
  /// Built once and shared by every token; each match is passed to DecodeHexEscape.
  /// </summary>
  static Regex escapePattern = new Regex(StringTable.GetString(1522944518));

  PatternParser.ParserState owner;
  string unescapedText;

  public EscapedTextToken(IGridIndex source, int kind, int begin, int end, int line):base(source, kind, begin, end, line) {
  }

  public EscapedTextToken(int kind, PatternParser.ParserState state) : base(kind) {
    owner = new PatternParser.ParserState(state);
  }

  public EscapedTextToken(int kind, PatternParser.ParserState state, int columnValue, int rowValue):base(kind) {
    owner = new PatternParser.ParserState(state);
    column = columnValue;
    row = rowValue;
  }
  public string GetUnescapedText() {
    // Computed on the first call only. While the name is null the result stays null, so the
    // helpers below that call Substring on it throw NullReferenceException.
    if (unescapedText == null && GetName() != null)  {
      string text = GetName();
      if (text.IndexOf('\\') != - 1)  {
        text = escapePattern.Replace(text, new MatchEvaluator(DecodeHexEscape));
      } 
      
      // Backslashes still present after hex decoding cause a second StringTable entry to be
      // removed from the text.
      if (text.IndexOf('\\') != - 1)  {
        text = text.Replace(StringTable.GetString(1522944738), string.Empty);
      } 

      unescapedText = text;
    } 

    return unescapedText;
  }

  /// <summary>
  /// Unlike the constructors, which wrap the state in a new ParserState, this stores the given
  /// instance itself and returns this for chaining.
  /// </summary>
  public EscapedTextToken WithOwner(PatternParser.ParserState state) {
    owner = state;
    return this;
  }

  public PatternParser.ParserState GetOwner() {
    return owner;
  }

  public static string ExtractQuotedContent(IVariantArray value) {
    string text = ((EscapedTextToken) ((WrapperNode) value).GetWrapped()).GetUnescapedText();
    return text.Substring(1, text.Length - 1);
  }

  public static string ExtractCommandArgument(string value) {
    // Drops the first four characters; a value shorter than four throws
    // ArgumentOutOfRangeException.
    string argument = value.Substring(4);
    if (argument.Length > 0)  {
      if (argument[0] == '\'' || argument[0] == '"')  {
        argument = argument.Substring(1, argument.Length - 1);
      } 

    } 

    return argument;
  }

  public static string ExtractQuotedBody(IVariantArray value) {
    string text = ((EscapedTextToken) ((WrapperNode) value).GetWrapped()).GetUnescapedText();
    return text.Substring(1, text.Length - 1);
  }

  public static string GetValueAfterPrefix(IVariantArray value) {
    return ((EscapedTextToken) ((WrapperNode) value).GetWrapped()).GetUnescapedText().Substring(1);
  }

  public static string GetValueAfterMarker(IVariantArray value) {
    return ((EscapedTextToken) ((WrapperNode) value).GetWrapped()).GetUnescapedText().Substring(1);
  }

  public static string GetRawText(IVariantArray value) {
    return ((EscapedTextToken) ((WrapperNode) value).GetWrapped()).GetUnescapedText();
  }

  public override string ToString() {
    StringBuilder builder = new StringBuilder();
    builder.Append('/').Append(owner).Append('/').Append(base.ToString());
    return builder.ToString();
  }

  static string DecodeHexEscape(Match match) {
    int code;
    // Everything after the match's first character is parsed as hex, so a match ending in 41 gives
    // char 65, 'A'. Text that does not parse yields an empty string.
    if (int.TryParse(match.Value.Substring(1), NumberStyles.HexNumber, StyleResolver.couj, out code))  {
      return new string(((char) code), 1);
    } 

    return string.Empty;
  }

}
