/// <summary>
/// Types of CSS tokens.
/// </summary>
internal enum CssTokenType
{
    IdentToken,
    FunctionToken,
    AtKeywordToken,
    HashToken,
    StringToken,
    BadStringToken,
    UrlToken,
    BadUrlToken,
    DelimToken,
    NumberToken,
    PercentageToken,
    DimensionToken,
    UnicodeRangeToken,
    /// <summary>
    /// Stands for the ~= attribute-selector operator; the next four stand for |=, ^=, $= and *=.
    /// </summary>
    IncludeMatchToken,
    DashMatchToken,
    PrefixMatchToken,
    SuffixMatchToken,
    SubstringMatchToken,
    /// <summary>
    /// Stands for the two-character || combinator.
    /// </summary>
    ColumnToken,
    WhitespaceToken,
    /// <summary>
    /// CdoToken is the &lt;!-- sequence and CdcToken the --&gt; sequence.
    /// </summary>
    CdoToken,
    CdcToken,
    ColonToken,
    SemicolonToken,
    CommaToken,
    OpeningSquareBracketToken,
    ClosingSquareBracketToken,
    OpeningRoundBracketToken,
    ClosingRoundBracketToken,
    OpeningCurlyBracketToken,
    ClosingCurlyBracketToken,
    /// <summary>
    /// Marks the end of input and, being last, has the highest value.
    /// </summary>
    EofToken
}
