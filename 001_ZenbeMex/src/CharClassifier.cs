/// <summary>
/// Static predicates that classify a single UTF-16 character or an integer code point, by inclusive
/// Unicode ranges, by short lists of characters, or by the category that BidiClassifier.chat
/// reports. A range test compares bounds directly, so a value outside every listed range returns
/// false. IsHebrewOrDigit and IsNumericSymbol combine the smaller tests. No member keeps state, so
/// callers can use them in any order.
/// </summary>
internal static class CharClassifier
{
  /// <summary>
  /// Accepts any Unicode decimal digit, such as Arabic-Indic digits, whereas IsAsciiDigit below
  /// accepts only '0' through '9'.
  /// </summary>
  public static bool IsDigit(char c) => char.IsDigit(c);

  public static bool IsAsciiDigit(char c) => c >= '0' && c <= '9';

  /// <summary>
  /// True only for the Neutral and Whitespace categories; every other category gives false,
  /// including those IsRtlOrWeak accepts.
  /// </summary>
  public static bool IsNeutral(char c)
  {
    switch (BidiClassifier.chat(c))
    {
      case CharCategory.Neutral:
      case CharCategory.Whitespace:
        return true;
      default:
        return false;
    }
  }

  public static bool IsRtlOrWeak(char c)
  {
    switch (BidiClassifier.chat(c))
    {
      case CharCategory.RightToLeft:
      case CharCategory.RightToLeftArabic:
      case CharCategory.ArabicNumber:
      case CharCategory.NonSpacingMark:
      case CharCategory.BoundaryNeutral:
        return true;
      default:
        return false;
    }
  }

  public static bool IsMathOperator(char c) => c >= '\u2200' && c <= '\u22FF';

  public static bool IsHebrewOrDigit(char c) => CharClassifier.IsHebrewBlock(c) || CharClassifier.IsDigitCode((int) c);

  public static bool IsHebrewBlock(char c) => c >= '\u0590' && c <= '\u05FF' || c >= '\uFB1D' && c <= '\uFB4F';

  public static bool IsDigitCode(int code) => UnicodeHelper2.IsArabicRange(code);

  /// <summary>
  /// Separators count whatever the flag says, and operators count only when includeOperators is
  /// true: ',' gives true either way, while '%' gives true only with the flag.
  /// </summary>
  public static bool IsNumericSymbol(char c, bool includeOperators) => CharClassifier.IsLatinSeparator(c) || CharClassifier.IsArabicSeparator(c) || includeOperators && CharClassifier.IsNumericOperator(c);

  private static bool IsLatinSeparator(char c)
  {
    switch (c)
    {
      case ',':
      case '.':
      case ':':
        return true;
      default:
        return false;
    }
  }

  public static bool IsArabicSeparator(char c)
  {
    switch (c)
    {
      case '،':
      case '٫':
      case '٬':
        return true;
      default:
        return false;
    }
  }

  public static bool IsNumericOperator(char c)
  {
    switch (c)
    {
      case '%':
      case '+':
      case '-':
      case '/':
        return true;
      default:
        return false;
    }
  }

  public static bool IsCjkCharCode(int code) => code >= 11904 && code <= 42191 || code >= 43360 && code <= 43391 || code >= 44032 && code <= 55295 || code >= 63744 && code <= 64255 || code >= 65072 && code <= 65103 || code >= 65280 && code <= 65519;

  public static bool IsCjk(char c) => CharClassifier.IsCjkCharCode((int) c);

  public static bool IsJapanese(char c) => c >= '\u4E00' && c <= '\u9FFF' || c >= '\u3040' && c <= '\u30FF' || c >= '！' && c <= '～' || c >= '　' && c <= '〿';

  /// <summary>
  /// Both ranges lie inside ranges that IsCjkCharCode accepts, so IsCjk also reports any char this
  /// returns true for.
  /// </summary>
  public static bool IsHangul(char c) => c >= 43360 && c <= 43391 || c >= 44032 && c <= 55215;

  /// <summary>
  /// Takes an int because every range starts above 65535, which a char cannot hold; callers must
  /// pass a whole code point, not a surrogate.
  /// </summary>
  public static bool IsCjkExtension(int code) => code >= 131072 && code <= 173791 || code >= 173824 && code <= 177983 || code >= 177984 && code <= 178207 || code >= 178208 && code <= 183983 || code >= 194560 && code <= 195103;

  public static bool IsThai(char c) => c >= '\u0E00' && c <= '\u0E7F';

  public static bool IsIndic(char c) => c >= 2304 && c <= 2431 || c >= 43232 && c <= 43263 || c >= 7376 && c <= 7423;

  public static bool IsBengali(char c) => c >= 2432 && c <= 2559;
}
