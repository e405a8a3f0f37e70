/*
 * Counts blocks of lines bounded by two compiled string-table patterns, remembering between calls
 * whether it is inside a block. Outside a block, a line matching the start pattern opens one.
 * Inside, a line matching the end pattern, or efdf() being true, closes it. Each close returns
 * true; every other call returns false.
 */
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

internal sealed class PatternLineMatcher : TokenMatcherBase
{
  /// <summary>
  /// Persists across calls, so one instance must see lines in order.
  /// </summary>
  private bool _insideBlock;
  private readonly Regex _startPattern = new Regex(StringTable.cgza(1247791520), RegexOptions.Compiled);
  private readonly Regex _endPattern = new Regex(StringTable.cgza(1247791476), RegexOptions.Compiled);

  public PatternLineMatcher()
  {
  }

  protected override bool TryMatchToken(TokenInput input)
  {
    if (this._insideBlock)
    {
      if (this._endPattern.IsMatch(input.efdd()) || input.efdf())
      {
        // The counter grows once per closed block. This branch clears the block state on close.
        int num = this.dujb();
        this.dujb(num + 1);
        this._insideBlock = false;
        return true;
      }
    }
    else
    {
      // Reassigned for every line seen outside a block; when efdf() is already true on the opening
      // line, the block opens and closes in the same call.
      this._insideBlock = this._startPattern.IsMatch(input.efdd());
      if (this._insideBlock && input.efdf())
      {
        int num = this.dujb();
        this.dujb(num + 1);
        this._insideBlock = false;
        return true;
      }
    }
    return false;
  }

  [SpecialName]
  protected override TokenKind TokenKind() => (TokenKind) 3;

  [SpecialName]
  protected override TokenMode TokenMode() => (TokenMode) 1;
}
