/*
 * Matches a token against two compiled patterns from the string table and counts each success
 * through MatchCount; it reports kind Pattern with Priority precedence.
 */
using System.Text.RegularExpressions;

internal sealed class RegexPatternRule : TokenMatcherBase {
    readonly Regex matchPattern = new Regex(StringTable.GetString(1247791430), RegexOptions.Compiled);
    readonly Regex forcedPattern = new Regex(StringTable.GetString(1247791406), RegexOptions.Compiled);

    /// <summary>
    /// The forced pattern is tried first and ignores quoting; quoted text that only fits
    /// matchPattern returns false and is not counted.
    /// </summary>
    protected override bool TryMatchToken(TokenInput input) {
        if (forcedPattern.IsMatch(input.GetText())) {
            int count = MatchCount();

            MatchCount(count + 1);
            return true;
        }

        if (input.IsQuoted() || !matchPattern.IsMatch(input.GetText())) {
            return false;
        }

        {
            int count = MatchCount();

            MatchCount(count + 1);

            return true;
        }
    }

    protected override TokenKind Kind() {
        return TokenKind.Pattern;
    }

    protected override TokenMode Precedence() => TokenMode.Priority;
}
