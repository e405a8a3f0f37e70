/*
 * Describes a Regex for later matching. The constructor records the pattern text with the regex's
 * options written inline as a leading group, an anchored non-capturing variant of it, and a second
 * Regex built from that variant. It also sets four flags telling whether lookahead or lookbehind,
 * positive or negative, appear. BuildPattern produces both texts, reading option letters from a
 * lazily built static table shared by all instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal sealed class RegexPatternInfo
{
    #region Fields

    /// <summary>
    /// Matches an inline option group at the very start, such as "(?i)" or "(?-m)"; a pattern
    /// beginning with one gets no further prefix.
    /// </summary>
    private static readonly Regex OptionsWithUnderscores = new Regex("^\\(\\?[-ixmsn]+\\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private static Dictionary<RegexOptions, string> regexWithOptions;
    private string regularExpressionPattern;
    /// <summary>
    /// The same text wrapped as ^(?:...)$, from which regularExpressionWithoutCapturing is built.
    /// </summary>
    private string regularExpressionStringPattern;
    private Regex regularExpression;
    private Regex regularExpressionWithoutCapturing;
    private bool isPatternContainsLooBehind;
    private bool containsLookAhead;
    private bool patternContainsLookAround;
    private bool patternContainsNegativeLookAround;

    #endregion

    #region Internal static methods

    /// <summary>
    /// Create a pattern for regular expression object
    /// </summary>
    /// <param name="expr">The expression.</param>
    /// <param name="ignoreCapture">if set to <c>true</c> [ignore capture].</param>
    /// <returns></returns>
    internal static string BuildPattern(Regex expr, bool ignoreCapture)
    {
        // The test below runs on the text after wrapping, so an anchored pattern starts with
        // "^(?:" and gets the prefix even when the original text began with its own option group.
        var pattern = ignoreCapture ? string.Format("^(?:{0})$", expr.ToString()) : expr.ToString();
        // For example, "abc" with IgnoreCase and Multiline becomes "(?im)abc", or "(?im)^(?:abc)$"
        // when anchored. The letters follow the table's enumeration order.
        if (!OptionsWithUnderscores.IsMatch(pattern) && expr.Options != RegexOptions.None)
        {
            var returnData = new System.Text.StringBuilder("(?");
            foreach (var regexOptions in RegexPatternInfo.GetOptionLetters().Keys)
            {
                if ((expr.Options & regexOptions) != RegexOptions.None)
                    returnData.Append(RegexPatternInfo.GetOptionLetters()[regexOptions]);
            }
            // Options with no letter in the table, such as Compiled or RightToLeft, add nothing;
            // if only those are set, the bare "(?" is discarded.
            if (returnData.Length > 2)
            {
                returnData.AppendFormat("){0}", pattern);
                pattern = returnData.ToString();
            }
        }
        return pattern;
    }

    internal static Dictionary<RegexOptions, string> GetOptionLetters()
    {
        // The table is created on first use and kept for the lifetime of the process.
        if (regexWithOptions == null)
        {
            regexWithOptions = new Dictionary<RegexOptions, string>();
            regexWithOptions.Add(RegexOptions.IgnoreCase, "i");
            regexWithOptions.Add(RegexOptions.Multiline, "m");
            regexWithOptions.Add(RegexOptions.Singleline, "s");
            regexWithOptions.Add(RegexOptions.ExplicitCapture, "n");
            regexWithOptions.Add(RegexOptions.IgnorePatternWhitespace, "x");
        }
        return regexWithOptions;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RegexPatternInfo"/> class.
    /// </summary>
    /// <param name="regex">The regex.</param>
    internal RegexPatternInfo(Regex regex)
    {
        // The source Regex is kept as given; the texts below are derived from its ToString and
        // Options.
        this.regularExpression = regex;
        this.SetOriginalPattern(BuildPattern(regex, false));
        this.SetNormalizedPattern(RegexPatternInfo.BuildPattern(regex, true));
        // The normalized Regex is built without RegexOptions, so only the five options carried as
        // inline letters affect it.
        this.SetNormalizedRegex(new Regex(GetNormalizedPattern()));
        // Lookaround flags come from plain substring search of the original text, e.g. "a(?=b)"
        // sets lookahead and positive lookaround.
        this.SetHasLookbehind(this.GetOriginalPattern().Contains(@"(?<!") || this.GetOriginalPattern().Contains(@"(?<="));
        this.SetHasLookahead(this.GetOriginalPattern().Contains(@"(?!") || this.GetOriginalPattern().Contains(@"(?="));
        this.SetHasPositiveLookaround(this.GetOriginalPattern().Contains(@"(?<=") || this.GetOriginalPattern().Contains(@"(?="));
        this.SetHasNegativeLookaround(this.GetOriginalPattern().Contains(@"(?<!") || this.GetOriginalPattern().Contains(@"(?!"));
    }

    #endregion
    #region Internal methods

    internal Regex GetOriginalRegex()
    {
        return this.regularExpression;
    }

    private void SetOriginalRegex(Regex value)
    {
        this.regularExpression = value;
    }

    internal Regex GetNormalizedRegex()
    {
        return this.regularExpressionWithoutCapturing;
    }

    private void SetNormalizedRegex(Regex value)
    {
        this.regularExpressionWithoutCapturing = value;
    }

    internal string GetOriginalPattern()
    {
        return this.regularExpressionPattern;
    }

    private void SetOriginalPattern(string value)
    {
        this.regularExpressionPattern = value;
    }

    internal string GetNormalizedPattern()
    {
        return this.regularExpressionStringPattern;
    }

    private void SetNormalizedPattern(string value)
    {
        this.regularExpressionStringPattern = value;
    }

    internal bool RequiresAnchoring()
    {
        // Any lookaround, positive or negative, makes this true.
        return this.HasLookahead() || this.HasLookbehind();
    }

    internal bool HasLookahead()
    {
        return this.containsLookAhead;
    }

    private void SetHasLookahead(bool value)
    {
        this.containsLookAhead = value;
    }

    internal bool HasLookbehind()
    {
        return this.isPatternContainsLooBehind;
    }

    private void SetHasLookbehind(bool value)
    {
        this.isPatternContainsLooBehind = value;
    }

    internal bool HasPositiveLookaround()
    {
        return this.patternContainsLookAround;
    }

    private void SetHasPositiveLookaround(bool value)
    {
        this.patternContainsLookAround = value;
    }

    internal bool HasNegativeLookaround()
    {
        return this.patternContainsNegativeLookAround;
    }

    private void SetHasNegativeLookaround(bool value)
    {
        this.patternContainsNegativeLookAround = value;
    }

    #endregion
}
