internal sealed partial class FileSelector2 {
    internal SelectorBase Target;
    private bool option;
    /// <summary>
    /// Null or empty criteria skip parsing and leave Target null, which ToString then dereferences;
    /// SetOption runs in either case.
    /// </summary>
    public FileSelector2(string criteria, bool option) {
        if (!string.IsNullOrEmpty(criteria)) {
            Target = ParseCriterion(criteria);
        }
        SetOption(option);
    }
    public override string ToString() {
        return "FileSelector(" + Target.ToString() + ")";
    }
    /// <summary>
    /// Regex fragments that test single-quote parity around a position: the Odd pair match when an
    /// odd number of quotes precede it, or follow it up to the end of input, as inside a quoted
    /// span; the Even pair match an even count. In "a 'b' c", the position at b has one quote
    /// before it, so it is odd.
    /// </summary>
    private static class QuotePatterns {
        public static readonly string OddQuoteLookbehind;
        public static readonly string OddQuoteLookahead;
        public static readonly string EvenQuoteLookbehind;
        public static readonly string EvenQuoteLookahead;
        static QuotePatterns() {
            OddQuoteLookbehind = "(?<=(?:[^']*'[^']*')*'[^']*)";
            OddQuoteLookahead = "(?=[^']*'(?:[^']*'[^']*')*[^']*$)";
            EvenQuoteLookbehind = "(?<=(?:[^']*'[^']*')*[^']*)";
            EvenQuoteLookahead = "(?=(?:[^']*'[^']*')*[^']*$)";
        }
    }
    internal enum WhichTime : int {
        atime = 0,
        mtime = 1,
        ctime = 2,
    }
    internal enum LogicalConjunction : int {
        NONE = 0,
        AND = 1,
        OR = 2,
        XOR = 3,
    }
    internal enum ComparisonOperator : int {
        /// <summary>
        /// Each Description attribute holds the operator's symbol text; GreaterThanOrEqualTo, for
        /// example, carries "&gt;=".
        /// </summary>
        [System.ComponentModel.Description(">")]
        GreaterThan = 0,
        [System.ComponentModel.Description(">=")]
        GreaterThanOrEqualTo = 1,
        [System.ComponentModel.Description("<")]
        LesserThan = 2,
        [System.ComponentModel.Description("<=")]
        LesserThanOrEqualTo = 3,
        [System.ComponentModel.Description("=")]
        EqualTo = 4,
        [System.ComponentModel.Description("!=")]
        NotEqualTo = 5,
    }
}
