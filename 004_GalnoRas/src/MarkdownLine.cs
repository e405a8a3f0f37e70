/*
 * Classifies one line of Markdown text. Parse expands tabs, treats a line holding only a run of
 * backticks as a code fence, and otherwise lets ScanLine match the leading indent, the block-quote
 * markers and a list or heading marker into a LineScanState. Those results are copied into a
 * MarkdownLine, and a leading task box is then removed from the content. FromText wraps a line
 * without any parsing.
 */
using System;
using System.Text.RegularExpressions;

internal sealed partial class MarkdownLine
{
    private LineKind kind;

    /// <summary>
    /// Number of '&gt;' quote markers found before the content.
    /// </summary>
    private int level;

    /// <summary>
    /// Parse stores the count of whitespace characters after the quote markers here, not a heading
    /// level.
    /// </summary>
    private int headingLevel;

    private int indent;

    private string text;

    private string rawLine;

    /// <summary>
    /// Parse stores here the number of '#' in a heading marker, 1 for a '-' rule, or 2 for an '='
    /// rule.
    /// </summary>
    private int order;

    private string content;

    private bool isRule;

    private bool isCodeFence;

    /// <summary>
    /// True or false for a '[x]' or '[ ]' task box, and null when there is none.
    /// </summary>
    private bool? isChecked;

    public LineKind GetKind()
    {
        return kind;
    }

    private void SetKind(LineKind value)
    {
        kind = value;
    }

    public int GetLevel()
    {
        return level;
    }

    private void SetLevel(int value)
    {
        level = value;
    }

    public int GetHeadingLevel()
    {
        return headingLevel;
    }

    private void SetHeadingLevel(int value)
    {
        headingLevel = value;
    }

    public int GetIndent()
    {
        return indent;
    }

    private void SetIndent(int value)
    {
        indent = value;
    }

    public string GetText()
    {
        return text;
    }

    private void SetText(string value)
    {
        text = value;
    }

    public string GetRawLine()
    {
        return rawLine;
    }

    private void SetRawLine(string value)
    {
        rawLine = value;
    }

    public int GetOrder()
    {
        return order;
    }

    private void SetOrder(int value)
    {
        order = value;
    }

    public int GetListDepth()
    {
        if (!IsListItem()) {
            return 0;
        }

        // Every four columns of indent add one level: indent 0 gives depth 1, and indent 4 or 7
        // gives depth 2.
        return GetIndent() / 4 + 1;
    }

    public string GetContent()
    {
        return content;
    }

    private void SetContent(string value)
    {
        content = value;
    }

    public bool IsListItem()
    {
        if (GetKind() != LineKind.OrderedList) {
            return GetKind() == LineKind.UnorderedList;
        }

        return true;
    }

    public bool IsRule()
    {
        return isRule;
    }

    private void SetRule(bool value)
    {
        isRule = value;
    }

    public bool IsBlank()
    {
        if (GetText() == null) {
            return true;
        }

        return GetText().Trim().Length == 0;
    }

    public bool IsCodeFence()
    {
        return isCodeFence;
    }

    private void SetCodeFence(bool value)
    {
        isCodeFence = value;
    }

    public bool? GetChecked()
    {
        return isChecked;
    }

    private void SetChecked(bool? value)
    {
        isChecked = value;
    }

    public static MarkdownLine FromText(string line)
    {
        // Nothing is recognised here: the kind is None, the content is the whole line, and the
        // check state stays null.
        MarkdownLine result = new MarkdownLine();
        result.SetLevel(0);
        result.SetHeadingLevel(0);
        result.SetIndent(0);
        result.SetText(line);
        result.SetRawLine(line);
        result.SetKind(LineKind.None);
        result.SetOrder(0);
        result.SetContent(line);
        result.SetRule(false);
        return result;
    }

    public static MarkdownLine Parse(string line)
    {
        string text = new string(' ', 4);
        // Tabs become four spaces before matching, so indent values count expanded columns.
        string value = line.Replace("\t", text);
        Regex regex = new Regex("^\\s*\\`{3,}\\s*$");
        // Only a line holding nothing but backticks and whitespace counts as a fence. A fence
        // followed by a language tag, such as ```cs, falls through to normal scanning.
        if (regex.IsMatch(value)) {
            MarkdownLine fence = new MarkdownLine();
            fence.SetCodeFence(true);
            // The first backtick's position equals the count of leading whitespace. The raw line
            // and the content stay null on a fence.
            fence.SetIndent(value.IndexOf('`'));
            fence.SetText(value.Trim());
            return fence;
        }
        LineScanState state = ScanLine(value);
        MarkdownLine result = new MarkdownLine();
        result.SetLevel(state.GetQuoteLevel());
        result.SetHeadingLevel(state.GetQuoteIndent());
        result.SetIndent(state.GetIndent());
        result.SetText(state.GetText());
        result.SetRawLine(line);
        result.SetRule(state.IsRule());
        result.SetOrder(state.GetHeadingLevel());
        // When no marker set the content, the whole tab-expanded line is used, including its
        // indent and quote markers.
        result.SetContent((state.GetContent() == null) ? value : state.GetContent());
        result.SetKind(state.GetKind());
        string value2 = result.GetContent().ToUpperInvariant();
        // Comparing in upper case lets '[x]' count as checked. For example, content '[x] done'
        // sets checked to true and leaves ' done', keeping the space after the box.
        if (value2.StartsWith("[ ]") || value2.StartsWith("[X]")) {
            result.SetChecked(value2.StartsWith("[X]"));
            result.SetContent(result.GetContent().Substring(3));
        }
        else {
            result.SetChecked(null);
        }

        return result;
    }

    private static LineScanState ScanLine(string line)
    {
        LineScanState state = new LineScanState(line);
        // Every group is optional, so the pattern matches at the start of any line, possibly with
        // zero length. Quote markers may be separated by up to five whitespace characters.
        Regex regex = new Regex("^(?<indent>\\s*)(?<quote>(\\>(\\s{0,5}\\>)*){0,1})(?<quoteindent>\\s*)((?<ordered>[0-9]{1,}\\.\\s+)|(?<unordered>[\\-\\+\\*]\\s+)|(?<heading>\\#{1,}\\s*)){0,1}");
        Regex quoteMarker = new Regex("\\>");
        Regex headingMarker = new Regex("\\#");
        Regex closingHeading = new Regex("\\s\\#+\\s*$");
        Regex ruleLine = new Regex("(^\\-{1,}\\s*$)|(^\\={1,}\\s*$)");
        Match match = regex.Match(state.GetText());
        if (match == null || !match.Success) {
            return state;
        }

        Group group = match.Groups["quote"];
        Group group2 = match.Groups["indent"];
        Group group3 = match.Groups["quoteindent"];
        Group group4 = match.Groups["heading"];
        Group group5 = match.Groups["ordered"];
        Group group6 = match.Groups["unordered"];
        state.SetPrefixLength(group2.Length + group.Length + group3.Length);
        state.SetIndent(group2.Value.Length);
        state.SetQuoteIndent(group3.Value.Length);
        state.SetQuoteLevel(quoteMarker.Matches(group.Value).Count);
        // Text keeps only what follows the indent and quote prefix; any list or heading marker is
        // still in it.
        state.SetText(state.GetText().Substring(state.GetPrefixLength()));
        if (group4.Success) {
            state.SetKind(LineKind.Heading);
            state.SetHeadingLevel(headingMarker.Matches(group4.Value).Count);
            Match closing = closingHeading.Match(state.GetText());
            int length = group4.Length;
            // For '## Title ##', the marker '## ' and the closing ' ##' are 3 characters each,
            // leaving length 5 for 'Title'. For '# #' the two matches overlap, and Math.Max keeps
            // the length at 0.
            int length2 = Math.Max(0, state.GetText().Length - length - closing.Length);
            state.SetContent(state.GetText().Substring(length, length2));
        }

        if (group5.Success) {
            state.SetKind(LineKind.OrderedList);
            // For example, '12. item' gives content 'item'; the number itself is not kept.
            state.SetContent(state.GetText().Substring(group5.Length));
        }

        if (group6.Success) {
            state.SetKind(LineKind.UnorderedList);
            state.SetContent(state.GetText().Substring(group6.Length));
        }

        // This check runs last, on the text after the prefix, so it overrides content set above.
        // '---' or '===' becomes a rule with content '-' or '='. The text '- ' matches both the
        // list marker and this rule, so it stays UnorderedList but is also marked as a rule.
        if (ruleLine.IsMatch(state.GetText())) {
            state.SetRule(true);
            state.SetContent(state.GetText().Substring(0, 1));
            state.SetHeadingLevel((state.GetContent() == "=") ? 2 : 1);
        }

        return state;
    }

    private sealed partial class LineScanState
    {
        /// <summary>
        /// Combined length of the indent, the quote markers and the whitespace after them, all
        /// removed from the text.
        /// </summary>
        private int prefixLength;

        private int quoteLevel;

        private int quoteIndent;

        private int indent;

        private int headingLevel;

        private bool isRule;

        private LineKind kind;

        private string text;

        private string content;

        /// <summary>
        /// Starts with nothing recognised; a null line is scanned as empty text.
        /// </summary>
        public LineScanState(string line)
        {
            SetPrefixLength(0);
            SetQuoteLevel(0);
            SetQuoteIndent(0);
            SetIndent(0);
            SetHeadingLevel(0);
            SetRule(false);
            SetContent(null);
            SetKind(LineKind.None);
            SetContent(null);
            SetText(line ?? string.Empty);
        }
    }
}
