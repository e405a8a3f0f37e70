using System;
using System.Text;
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Tables;

internal static class MarkdownHelpers
{
    /// <summary>
    /// Entries whose backslash forms EscapeMarkdownChars turns back into the bare entry.
    /// </summary>
    private static readonly string[] markdownEscapes;
    private static readonly char[] emphasisDelimiters;
    /// <summary>
    /// markerStrings and codeStrings use the same StringTable2 keys as entries of markdownEscapes.
    /// Text escaped by EscapeMarkers or EscapeCodeChars therefore produces forms that
    /// EscapeMarkdownChars reverses.
    /// </summary>
    private static readonly string[] markerStrings;
    private static readonly string[] codeStrings;
    internal static readonly string placeholderChar;
    /// <summary>
    /// Filled once by the static constructor from the tag list below, and not changed elsewhere in
    /// this class.
    /// </summary>
    internal static readonly UniqueSet<string> blockTags;

    static MarkdownHelpers()
    {
        markdownEscapes = new string[]
        {
            StringTable2.Lookup(-2076845273), StringTable2.Lookup(-2076844885), StringTable2.Lookup(-2076729402),
            StringTable2.Lookup(-2076875419), StringTable2.Lookup(-2076818439), StringTable2.Lookup(-2076847916),
            StringTable2.Lookup(-2076928784), StringTable2.Lookup(-2076206648), StringTable2.Lookup(-2076729364),
            StringTable2.Lookup(-2076895508), StringTable2.Lookup(-2076729808), StringTable2.Lookup(-2076957806),
            StringTable2.Lookup(-2076818860), StringTable2.Lookup(-2076896335), StringTable2.Lookup(-2076847908),
            StringTable2.Lookup(-2076961153), StringTable2.Lookup(-2076934812), StringTable2.Lookup(-2076784759),
            StringTable2.Lookup(-2076729846), StringTable2.Lookup(-2076729817), StringTable2.Lookup(-2076897284),
            StringTable2.Lookup(-2076896382), StringTable2.Lookup(-2076873935), StringTable2.Lookup(-2076913782),
            StringTable2.Lookup(-2076874239), StringTable2.Lookup(-2076716280), StringTable2.Lookup(-2076913842),
            StringTable2.Lookup(-2076844192), StringTable2.Lookup(-2076844136), StringTable2.Lookup(-2076718641),
            StringTable2.Lookup(-2076769271)
        };
        emphasisDelimiters = new char[] { '*', '_' };
        markerStrings = new string[]
        {
            StringTable2.Lookup(-2076844192), StringTable2.Lookup(-2076844136),
            StringTable2.Lookup(-2076913782), StringTable2.Lookup(-2076874239)
        };
        codeStrings = new string[] { StringTable2.Lookup(-2076716280), StringTable2.Lookup(-2076913842) };
        placeholderChar = '\uE00D'.ToString();
        blockTags = new UniqueSet<string>();

        foreach (string tag in new string[]
            {
                StringTable2.Lookup(-2076875024), StringTable2.Lookup(-2076910653), StringTable2.Lookup(-2076873805),
                StringTable2.Lookup(-2076798992), StringTable2.Lookup(-2076936386), StringTable2.Lookup(-2076937201),
                StringTable2.Lookup(-2076937115), StringTable2.Lookup(-2076873809), StringTable2.Lookup(-2076432889),
                StringTable2.Lookup(-2076890855), StringTable2.Lookup(-2076432673), StringTable2.Lookup(-2076432847),
                StringTable2.Lookup(-2076431348), StringTable2.Lookup(-2076431301), StringTable2.Lookup(-2076431310),
                StringTable2.Lookup(-2076431319), StringTable2.Lookup(-2076431328), StringTable2.Lookup(-2076431265),
                StringTable2.Lookup(-2076432754), StringTable2.Lookup(-2076982218), StringTable2.Lookup(-2076982213),
                StringTable2.Lookup(-2076432875), StringTable2.Lookup(-2076248286), StringTable2.Lookup(-2076887490),
                StringTable2.Lookup(-2076906007), StringTable2.Lookup(-2076936282), StringTable2.Lookup(-2076431274),
                StringTable2.Lookup(-2076441968), StringTable2.Lookup(-2076441959), StringTable2.Lookup(-2076440749),
                StringTable2.Lookup(-2076441969), StringTable2.Lookup(-2076432772), StringTable2.Lookup(-2076432789),
                StringTable2.Lookup(-2076956521), StringTable2.Lookup(-2076441978), StringTable2.Lookup(-2076432798),
                StringTable2.Lookup(-2076874210), StringTable2.Lookup(-2076887082), StringTable2.Lookup(-2076406570),
                StringTable2.Lookup(-2076426420), StringTable2.Lookup(-2076798995), StringTable2.Lookup(-2076887514),
                StringTable2.Lookup(-2076432808), StringTable2.Lookup(-2076887498), StringTable2.Lookup(-2076432826),
                StringTable2.Lookup(-2076432872), StringTable2.Lookup(-2076244821), StringTable2.Lookup(-2076244916),
                StringTable2.Lookup(-2076244869), StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2076248225),
                StringTable2.Lookup(-2076743103), StringTable2.Lookup(-2076725846), StringTable2.Lookup(-2076432683),
                StringTable2.Lookup(-2076432716), StringTable2.Lookup(-2076358169), StringTable2.Lookup(-2076431338),
                StringTable2.Lookup(-2076873754), StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076887466),
                StringTable2.Lookup(-2076432734), StringTable2.Lookup(-2076248236), StringTable2.Lookup(-2076849670),
                StringTable2.Lookup(-2076940222), StringTable2.Lookup(-2076802111), StringTable2.Lookup(-2076244906),
                StringTable2.Lookup(-2076357940), StringTable2.Lookup(-2076357894), StringTable2.Lookup(-2076323789),
                StringTable2.Lookup(-2076244945), StringTable2.Lookup(-2076940194), StringTable2.Lookup(-2076432711),
                StringTable2.Lookup(-2076721029), StringTable2.Lookup(-2076936445), StringTable2.Lookup(-2076744535),
                StringTable2.Lookup(-2076190463), StringTable2.Lookup(-2076190574), StringTable2.Lookup(-2076244902),
                StringTable2.Lookup(-2076259602), StringTable2.Lookup(-2076323038), StringTable2.Lookup(-2076873820),
                StringTable2.Lookup(-2076442001), StringTable2.Lookup(-2076432811), StringTable2.Lookup(-2076764499),
                StringTable2.Lookup(-2076432644), StringTable2.Lookup(-2076190443), StringTable2.Lookup(-2076190439),
                StringTable2.Lookup(-2076874521), StringTable2.Lookup(-2076873776), StringTable2.Lookup(-2076873777),
                StringTable2.Lookup(-2076432751), StringTable2.Lookup(-2076358316), StringTable2.Lookup(-2076940112),
                StringTable2.Lookup(-2076244932), StringTable2.Lookup(-2076940135), StringTable2.Lookup(-2076248254),
                StringTable2.Lookup(-2076244528), StringTable2.Lookup(-2076940140), StringTable2.Lookup(-2076432664),
                StringTable2.Lookup(-2076248205), StringTable2.Lookup(-2076248210), StringTable2.Lookup(-2076248161),
                StringTable2.Lookup(-2076190535), StringTable2.Lookup(-2076325595), StringTable2.Lookup(-2076244501),
                StringTable2.Lookup(-2076432702), StringTable2.Lookup(-2076244991), StringTable2.Lookup(-2076984789),
                StringTable2.Lookup(-2076190550), StringTable2.Lookup(-2076970404), StringTable2.Lookup(-2076248181),
                StringTable2.Lookup(-2076190578), StringTable2.Lookup(-2076191517), StringTable2.Lookup(-2076432851),
                StringTable2.Lookup(-2076244611), StringTable2.Lookup(-2076244577), StringTable2.Lookup(-2076431336),
                StringTable2.Lookup(-2076430690), StringTable2.Lookup(-2076873741), StringTable2.Lookup(-2076849706),
                StringTable2.Lookup(-2076873786), StringTable2.Lookup(-2076798499), StringTable2.Lookup(-2076398002),
                StringTable2.Lookup(-2076244626), StringTable2.Lookup(-2076244507), StringTable2.Lookup(-2076244571),
                StringTable2.Lookup(-2076441298), StringTable2.Lookup(-2076999572), StringTable2.Lookup(-2076248192),
                StringTable2.Lookup(-2076244543), StringTable2.Lookup(-2076244969), StringTable2.Lookup(-2076441258),
                StringTable2.Lookup(-2076248143), StringTable2.Lookup(-2076316669), StringTable2.Lookup(-2076896311),
                StringTable2.Lookup(-2076441256)
            })
        {
            blockTags.Add(tag);
        }
    }

    #region implementation

    /// <summary>
    /// Maps level 1 to '=' and level 2 to '-'. Any other level throws InvalidOperationException
    /// with a message formatted from StringTable2.
    /// </summary>
    internal static char SetextUnderlineChar(int n)
    {
        switch (n)
        {
            case 1:
                return '=';
            case 2:
                return '-';
            default:
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076248148), n));
        }
    }

    /// <summary>
    /// Any non-whitespace character not listed maps to Minus, not only the hyphen.
    /// </summary>
    internal static BulletKind ClassifyDelimiter(char c)
    {
        if (char.IsWhiteSpace(c))
            return BulletKind.None;

        switch (c)
        {
            case '.': return BulletKind.Dot;
            case ')': return BulletKind.Parenthesis;
            case '+': return BulletKind.Plus;
            case '*': return BulletKind.Asterisk;
            default: return BulletKind.Minus;		// '-'
        }
    }

    /// <summary>
    /// Whitespace gives None, ')' gives Parenthesis, and every other character, digits included,
    /// gives Dot.
    /// </summary>
    internal static BulletKind ClassifyListMarker(char c)
    {
        if (char.IsWhiteSpace(c))
            return BulletKind.None;

        if (c == ')')
            return BulletKind.Parenthesis;

        return BulletKind.Dot;
    }

    /// <summary>
    /// Whitespace gives None, '*' gives Asterisk, '+' gives Plus, and anything else gives Minus.
    /// </summary>
    internal static BulletKind ClassifyEmphasisMarker(char itemChar)
    {
        if (char.IsWhiteSpace(itemChar))
            return BulletKind.None;

        if (itemChar == '*')
            return BulletKind.Asterisk;

        if (itemChar == '+')
            return BulletKind.Plus;

        return BulletKind.Minus;
    }

    /// <summary>
    /// Inverse of the classifiers: None becomes a space, and a value outside the six cases throws.
    /// </summary>
    internal static char DelimiterToChar(BulletKind bulletKind)
    {
        switch (bulletKind)
        {
            case BulletKind.Dot:
                return '.';
            case BulletKind.Parenthesis:
                return ')';
            case BulletKind.Minus:
                return '-';
            case BulletKind.Plus:
                return '+';
            case BulletKind.Asterisk:
                return '*';
            case BulletKind.None:
                return ' ';
            default:
                throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076248067), bulletKind));
        }
    }

    /// <summary>
    /// Prefixes are tested in order with ordinal comparison and the first match wins. A heading
    /// style whose name starts with one of them therefore gets that kind instead of AtxHeading. A
    /// null style or no match gives Paragraph.
    /// </summary>
    internal static BlockType ClassifyStyle(ZenbeMex.Style style)
    {
        if (style != null)
        {
            if (style.Name.StartsWith(StringTable2.Lookup(-2076822889), StringComparison.Ordinal)) return BlockType.Quote;
            if (style.Name.StartsWith(StringTable2.Lookup(-2076832659), StringComparison.Ordinal)) return BlockType.BulletListItem;
            if (style.Name.StartsWith(StringTable2.Lookup(-2076248548), StringComparison.Ordinal)) return BlockType.IndentedCode;
            if (style.Name.StartsWith(StringTable2.Lookup(-2076248575), StringComparison.Ordinal)) return BlockType.FencedCode;
            if (style.Name.StartsWith(StringTable2.Lookup(-2076248528), StringComparison.Ordinal)) return BlockType.SetextHeading;
            if (style.Name.StartsWith(StringTable2.Lookup(-2076248540), StringComparison.Ordinal)) return BlockType.InlineCode;
            if (style.IsHeading) return BlockType.AtxHeading;
        }

        return BlockType.Paragraph;
    }

    internal static bool IsOrderedListPunctuation(char ch)
    {
        return ch == '.' || ch == ')';
    }

    /// <summary>
    /// Needs at least two characters: a '-', '+' or '*' followed by a space. So "- a" passes, while
    /// "-a" and a lone "-" fail.
    /// </summary>
    internal static bool IsBulletListStart(StringBuilder buffer)
    {
        if (buffer.Length < 2)
            return false;

        if (!IsBulletListItemChar(buffer[0]))
            return false;

        if (!StringHelper.IsSpaceChar(buffer[1]))
            return false;

        return true;
    }

    /// <summary>
    /// Accepts one to nine leading digits, then '.' or ')', then a space. Example: for "12. x" the
    /// digit scan stops at 2, finds '.' at 2 and a space at 3, and returns true. "1." fails because
    /// startPos + 1 equals the length.
    /// </summary>
    internal static bool IsOrderedListStart(StringBuilder buffer)
    {
        int startPos = 0;
        while (startPos < buffer.Length && StringHelper.IsDigitChar(buffer[startPos]))
            startPos++;

        if (startPos == 0 || startPos >= 10)
            return false;

        if (startPos + 1 >= buffer.Length)
            return false;

        // Check that the character following the digits is a valid
        // numbered list item delimiter.
        if (!IsOrderedListPunctuation(buffer[startPos]))
            return false;

        // Check that following this should be a space.
        if (!StringHelper.IsSpaceChar(buffer[startPos + 1]))
            return false;

        return true;
    }

    internal static bool AreBothAlphanumeric(char c1, char c2)
    {
        return Char.IsLetterOrDigit(c1) && Char.IsLetterOrDigit(c2);
    }

    /// <summary>
    /// Example: a space before and 'a' after is left flanking only, giving Left. 'a' before and '*'
    /// after is right flanking only, giving Right.
    /// </summary>
    internal static FlankingKind GetFlankingKind(char prevChar, char nextChar)
    {
        bool isLeftFlanking = IsLeftFlanking(prevChar, nextChar);
        bool isRightFlanking = IsRightFlanking(prevChar, nextChar);

        if (isLeftFlanking && isRightFlanking)
            return FlankingKind.Both;

        if (isLeftFlanking)
            return FlankingKind.Left;

        if (isRightFlanking)
            return FlankingKind.Right;

        return FlankingKind.None;
    }

    /// <summary>
    /// Stripping needs a space at both ends: " a " becomes "a" and " a" is kept as it is. A single
    /// space survives because of the length check, and two spaces become empty.
    /// </summary>
    internal static string NormalizeCodeSpan(string chars)
    {
        string result = chars.Replace('\uE00B', ' ');

        // Remove one space at the beginning and end, if they are there.
        if (result.Length > 1 && result[0] == ' ' && result[result.Length - 1] == ' ')
            result = result.Substring(1, result.Length - 2);

        return result;
    }

    /// <summary>
    /// A tab always counts as four columns, whatever column it starts at.
    /// </summary>
    internal static int GetCharWidth(char c)
    {
        if (c == '\t')
            return 4;
        return 1;
    }

    /// <summary>
    /// Example: a tab followed by "ab" measures 4 + 1 + 1 = 6. A string that fails
    /// StringHelper.IsValid measures 0.
    /// </summary>
    internal static int MeasureWidth(string str)
    {
        if (!StringHelper.IsValid(str))
            return 0;
        int paddingSize = 0;
        foreach (var ch in str)
        {
            paddingSize += GetCharWidth(ch);
        }
        return paddingSize;
    }

    /// <summary>
    /// Returns how many characters from startPosition are needed to use up tabWidth columns,
    /// stopping at the end of the text. Example: with width 2, "ab c" from 0 gives 2, but a leading
    /// tab gives 1 because the tab alone takes four columns.
    /// </summary>
    internal static int GetCharCountForWidth(string text, int startPosition, int tabWidth)
    {
        if (!StringHelper.IsValid(text))
            return 0;
        int result = startPosition;

        while (tabWidth > 0 && result < text.Length)
        {
            tabWidth -= GetCharWidth(text[result]);
            result++;
        }

        return result - startPosition;
    }

    internal static string SwapEscapedMarkers(string text)
    {
        // Every marker ends up in the first (escaped) form, whether it came in plain or already
        // escaped; RestoreEscapedMarkers maps it back when the title is read.
        if (text != null)
            return text.Replace(StringTable2.Lookup(-2076722719), StringTable2.Lookup(-2076873935))
                .Replace(StringTable2.Lookup(-2076873935), StringTable2.Lookup(-2076722719));
        return null;
    }

    /// <summary>
    /// The three replacements run in order, so text produced by an earlier one can be matched by a
    /// later one. Null passes through.
    /// </summary>
    internal static string RestoreEscapedMarkers(string text)
    {
        if (text == null) return null;
        return text
            .Replace(StringTable2.Lookup(-2076722710), StringTable2.Lookup(-2076845273))
            .Replace(StringTable2.Lookup(-2076722719), StringTable2.Lookup(-2076873935))
            .Replace(StringTable2.Lookup(-2076249232), StringTable2.Lookup(-2076844136));
    }

    internal static string EscapeMarkers(string chars)
    {
        return EscapeStrings(chars, markerStrings);
    }

    /// <summary>
    /// Goes through UnescapeStrings, so each backslash form of a markdownEscapes entry is replaced
    /// by the bare entry.
    /// </summary>
    internal static string EscapeMarkdownChars(string chars)
    {
        return UnescapeStrings(chars, markdownEscapes);
    }

    internal static string EscapeCodeChars(string chars)
    {
        return EscapeStrings(chars, codeStrings);
    }

    internal static string UnescapeCodeChars(string chars)
    {
        return UnescapeStrings(chars, codeStrings);
    }

    /// <summary>
    /// Both bounds must lie inside the text. Null text or no match returns -1, as in
    /// FindFirstNonWhitespace.
    /// </summary>
    internal static int FindFirstWhitespace(string text, int start, int end)
    {
        if (text != null)
        {
            for (int n = start; n <= end; n++)
            {
                if (IsWhitespaceChar(text[n]))
                    return n;
            }
        }
        return -1;
    }

    internal static int FindFirstNonWhitespace(string text, int start, int end)
    {
        if (text != null)
        {
            for (int n = start; n <= end; n++)
            {
                if (!IsWhitespaceChar(text[n]))
                    return n;
            }
        }
        return -1;
    }

    internal static int FindUnescapedChar(string text, char ch, int start, int end)
    {
        // The loop also runs when start equals end, so a match sitting exactly at end is found.
        while (start <= end)
        {
            // IndexOf is given the inclusive count end - start + 1. An escaped hit is skipped by
            // resuming one position past it.
            start = text.IndexOf(ch, start, end - start + 1);
            if (start == -1)
                return -1;

            if (IsEscapedAt(text, start))
                start++;
            else
                return start;
        }
        return -1;
    }

    internal static bool IsWhitespaceChar(char ch)
    {
        return ch == ' ' || ch == '\t' || ch == '\n' || ch == '\v' || ch == '\f' || ch == '\r' || ch == '\uE00B';
    }

    /// <summary>
    /// Returns -1 when the keyword is absent (matched case-insensitively) and 0 when no digits
    /// follow it. Otherwise the digits go to NumberFormatter3.ParseInt. Example: for "Item.12" with
    /// keyword "item", n is 4, the '.' is skipped, and "12" is read.
    /// </summary>
    internal static int ParseListNumber(string line, string keyword)
    {
        int n = line.IndexOf(keyword, StringComparison.InvariantCultureIgnoreCase);
        if (n == -1)
            return -1;

        n += keyword.Length;
        if (n < line.Length && line[n] == '.')
            ++n;

        int width = 0;
        while (n + width < line.Length && StringHelper.IsDigitChar(line[n + width]))
            ++width;

        if (width == 0)
            return 0;

        return NumberFormatter3.ParseInt(line.Substring(n, width));
    }

    /// <summary>
    /// startChar1 counts as an opener and startChar2 as a closer. The check fails as soon as
    /// closers outnumber openers, and otherwise needs equal counts. Only the single preceding
    /// character decides escaping, so a character after two backslashes is still treated as
    /// escaped.
    /// </summary>
    internal static bool IsBalancedDelimiters(string chars, int start, int end, char startChar1, char startChar2)
    {
        int n1 = 0, n2 = 0;
        char ch;
        char prevCh = '\0';
        for (int n = start; n <= end; ++n)
        {
            ch = chars[n];

            // Check if this character is escaped.
            if (prevCh != '\\')
            {
                if (ch == startChar1)
                    ++n1;
                else if (ch == startChar2)
                    ++n2;

                if (n1 < n2)
                    return false;
            }

            prevCh = ch;
        }

        return (n1 == n2);
    }

    /// <summary>
    /// Scans the text between the end of startBlock and the start of endBlock, both excluded,
    /// counting the same way as IsBalancedDelimiters.
    /// </summary>
    internal static bool IsBalancedRange(Block3 startBlock, Block3 endBlock, char startChar1, char startChar2)
    {
        string text = startBlock.GetText();

        int startPos = startBlock.GetEndIndex() + 1;
        int endPos = endBlock.GetStartIndex() - 1;

        int n1 = 0, n2 = 0;
        char ch;
        char prevCh = '\0';
        for (int n = startPos; n <= endPos; ++n)
        {
            // Skip positions covered by an enclosing span.
            if (GetSpanKindAt(n, startBlock, endBlock) > endBlock.GetLimitKind())
            {
                // Clearing prevCh stops a backslash just before a skipped region from escaping the
                // first character after it.
                prevCh = '\0';
                continue;
            }
            ch = text[n];

            // Check if this character is escaped.
            if (prevCh != '\\')
            {
                if (ch == startChar1)
                    ++n1;
                else if (ch == startChar2)
                    ++n2;

                if (n1 < n2)
                    return false;
            }

            prevCh = ch;
        }

        return (n1 == n2);
    }

    /// <summary>
    /// A character is escaped when an odd number of backslashes directly precede it. Example: one
    /// backslash before index 5 leaves startIndex at 3, and 5 - 3 + 1 = 3 is odd. Two backslashes
    /// give 4, which is even, so not escaped.
    /// </summary>
    internal static bool IsEscapedAt(string text, int index)
    {
        int startIndex = index - 1;

        while (startIndex >= 0 && text[startIndex] == '\\')
            startIndex--;

        return ((index - startIndex + 1) % 2 == 1);
    }

    /// <summary>
    /// Returns true at the first listed character not directly preceded by a backslash. An empty
    /// range gives false.
    /// </summary>
    internal static bool ContainsUnescaped(string chars, int start, int end, char[] charactersToLookFor)
    {
        char prevCh = '\0';
        for (int n = start; n <= end; ++n)
        {
            char ch = chars[n];

            // Check if this character is escaped.
            if (Array.Exists(charactersToLookFor, delegate(char match) { return match == ch; }) && prevCh != '\\')
                return true;

            prevCh = ch;
        }

        return false;
    }

    internal static bool IsEmphasisDelimiter(char ch)
    {
        return Array.Exists(emphasisDelimiters, delegate(char match) { return match == ch; });
    }

    /// <summary>
    /// Drops a backslash only when the next character is '*' or '_'; every other character, other
    /// backslashes included, is copied. Example: a, backslash, '*', b becomes "a*b". The Length
    /// read means a null string throws.
    /// </summary>
    internal static StringBuilder UnescapeBackslashes(string s)
    {
        StringBuilder result = new StringBuilder();

        if (s.Length == 0)
            return result;

        char prevCh = s[0];
        for (int i = 1; i < s.Length; i++)
        {
            char curCh = s[i];

            if (prevCh != '\\' || IsEmphasisDelimiter(curCh) == false)
                result.Append(prevCh);

            prevCh = curCh;
        }
        result.Append(prevCh);

        return result;
    }

    /// <summary>
    /// Walks forward from whichever block comes first to the later one, excluding both, so the
    /// later block must be reachable through NextNode. Returns the first non-skipped opener of the
    /// given type, or null.
    /// </summary>
    internal static Block3 FindMatchingSibling(NodeType2 nodeType, Block3 first, Block3 second)
    {
        Block3 current = first.IsBefore(second) ? first : second;
        Block3 last = first == current ? second : first;

        for (current = (Block3)current.NextNode(); current != last; current = (Block3)current.NextNode())
        {
            if (!current.IsSkipped() && current.IsOpener() && current.GetNodeType() == nodeType)
                return current;
        }

        return null;
    }

    /// <summary>
    /// A paragraph reads a numeric attribute in the original revision view, and a table reads one
    /// from its first row (0 with no rows). Bookmark starts and ends take the level of their
    /// previous sibling. Anything else, or null, gives -1.
    /// </summary>
    internal static int GetNodeLevel(Node node)
    {
        if (node == null)
            return -1;

        switch (node.NodeType)
        {
            case NodeType.Paragraph:
                return (int)((Paragraph)node).FetchParagraphAttr(1160, RevisionsView.Original);
            case NodeType.Table:
                Row firstRow = ((Table)node).FirstRow;
                if (firstRow == null)
                    return 0;
                return (int)((IIndexedAccessor)firstRow).FetchAttr(4340);
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
                return GetNodeLevel(node.PreviousSibling);
            default:
                return -1;
        }
    }

    internal static bool IsControlChar(char ch)
    {
        // Covers the C0 range 0 to 31 plus DEL.
        return (ch >= '\0' && ch <= '\x1F') || ch == '\x7F';
    }

    internal static string GetPlainText(Block2 block, char lineBreakChar)
    {
        List<StringBuilder> lines = new List<StringBuilder>();
        StringBuilder current = new StringBuilder();
        string text = block.GetText();

        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];

            // Whitespace at the start of any segment after the first is always dropped. In the
            // first segment it is dropped unless this block, or an ancestor below the nearest
            // BlockContainer, has a sibling of one of the listed inline types.
            if (current.Length == 0 && IsWhitespaceChar(ch))
            {
                if (lines.Count > 0)
                    continue;

                bool skip = true;
                Block2 parent = block;
                while (parent != null)
                {
                    if (parent.FindSiblingOfType(new BlockType[]
                        {
                            BlockType.Inline, BlockType.Underline, BlockType.BoldInline, BlockType.ItalicInline,
                            BlockType.Strikethrough, BlockType.InlineCode, BlockType.Autolink,
                            BlockType.ImageDescription, BlockType.FootnoteReference, BlockType.LinkDestination
                        }) != null)
                    {
                        skip = false;
                        break;
                    }

                    parent = parent.GetParentBlock();
                    if (parent is BlockContainer)
                        break;
                }

                if (skip)
                    continue;
            }

            if (ch == '\uE00B')
            {
                StringHelper.TrimTrailingWhitespace(current);
                current.Append(lineBreakChar);
            }
            else if (ch == '\uE00D')
            {
                current.Append('\v');
            }
            else if (ch == '\uE00A')
            {
                StringHelper.TrimTrailingWhitespace(current);
                current.Append('\v');
            }
            else
            {
                current.Append(ch);
                continue;
            }

            // Reached only for a marker character, which closes the segment; ordinary characters
            // continue above.
            lines.Add(current);
            current = new StringBuilder();
        }
        lines.Add(current);

        // The first segment's builder is reused as the output buffer.
        StringBuilder result = lines[0];
        for (int i = 1; i < lines.Count; i++)
            result.Append(lines[i]);

        return result.ToString();
    }

    /// <summary>
    /// Each character listed in charsToEncode is written as the StringTable2 prefix, the hex of its
    /// UTF-8 bytes and ';'. Other characters are copied unchanged. A character that needs several
    /// UTF-8 bytes gets all of them in one hex string.
    /// </summary>
    internal static string EncodeHtmlEntities(string text, string charsToEncode)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char ch in text)
        {
            if (charsToEncode.IndexOf(ch) == -1)
            {
                sb.Append(ch);
            }
            else
            {
                string hex = StringHelper.ToHexString(Encoding.UTF8.GetBytes(new char[] { ch }));
                sb.Append(StringTable2.Lookup(-2076939756)).Append(hex).Append(';');
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the LimitKind of the last non-skipped opener, in node order, whose span strictly
    /// contains the position: after the opener's end and before its closer's start. If no opener
    /// covers it, the result stays at int.MinValue.
    /// </summary>
    private static LimitKind GetSpanKindAt(int position, Block3 startBlock, Block3 endBlock)
    {
        LimitKind result = (LimitKind)int.MinValue;
        for (Block3 block = startBlock; block != endBlock; block = (Block3)block.NextNode())
        {
            if (!block.IsSkipped() && block.IsOpener() && block.GetEndIndex() < position && position < block.Closer.GetStartIndex())
                result = block.GetLimitKind();
        }
        return result;
    }

    /// <summary>
    /// Tags are replaced in array order, so each later replacement also sees the output of the
    /// earlier ones. Each escaped form comes from the StringTable2 format applied to a backslash
    /// and the tag.
    /// </summary>
    private static string EscapeStrings(string text, string[] tags)
    {
        string result = text;

        foreach (string str in tags)
        {
            string newSt = string.Format(StringTable2.Lookup(-2076897589), '\\', str);
            result = result.Replace(str, newSt);
        }
        return result;
    }

    private static string UnescapeStrings(string s, string[] chars)
    {
        string ss = s;
        // A string without any backslash is returned unchanged.
        if (ss.Contains("\\"))
        {
            foreach (string ch in chars)
            {
                string replacement = string.Format(StringTable2.Lookup(-2076897589), '\\', ch);
                ss = ss.Replace(replacement, ch);
            }
        }

        return ss;
    }

    private static bool IsBulletListItemChar(char ch)
    {
        return ch == '-' || ch == '+' || ch == '*';
    }

    private static bool IsLeftFlanking(char prevChar, char nextChar)
    {
        // Left flanking means the next character isn't whitespace, and if it is punctuation the
        // previous one must be whitespace or punctuation. IsRightFlanking is the mirror image of
        // this test.
        return !IsWhitespace(nextChar) && (!IsPunctuation(nextChar) || IsWhitespace(prevChar) || IsPunctuation(prevChar));
    }

    private static bool IsRightFlanking(char prevChar, char nextChar)
    {
        return !IsWhitespace(prevChar) && (!IsPunctuation(prevChar) ||
            IsWhitespace(nextChar) || IsPunctuation(nextChar));
    }

    private static bool IsWhitespace(char ch)
    {
        return char.IsWhiteSpace(ch) || ch == '\uE00B';
    }

    private static bool IsPunctuation(char ch)
    {
        // Adds these ASCII symbols to the punctuation set, since char.IsPunctuation reports most
        // of them as false.
        switch (ch)
        {
            case '$':
            case '+':
            case '<':
            case '=':
            case '>':
            case '\\':
            case '^':
            case '`':
            case '|':
            case '~':
                return true;
        }

        return char.IsPunctuation(ch);
    }
    #endregion
}

/// <summary>
/// Immutable set of four booleans, fixed by the constructor and only read afterwards.
/// </summary>
sealed class FlankingFlags
{
    private readonly bool canOpenStar;
    private readonly bool canCloseStar;
    private readonly bool canOpenUnderscore;
    private readonly bool canCloseUnderscore;

    public FlankingFlags(bool canOpenStar, bool canCloseStar, bool canOpenUnderscore, bool canCloseUnderscore)
    {
        this.canOpenStar = canOpenStar;
        this.canCloseStar = canCloseStar;
        this.canOpenUnderscore = canOpenUnderscore;
        this.canCloseUnderscore = canCloseUnderscore;
    }

    public bool CanOpenStar()
    {
        return canOpenStar;
    }

    public bool CanCloseStar()
    {
        return canCloseStar;
    }

    public bool CanOpenUnderscore()
    {
        return canOpenUnderscore;
    }

    public bool CanCloseUnderscore()
    {
        return canCloseUnderscore;
    }
}
