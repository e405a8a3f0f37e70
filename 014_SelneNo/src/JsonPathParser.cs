/*
 * Compiles a JSONPath-style expression once, in the constructor, into a list of FilterBase steps,
 * and evaluates it by passing a node sequence through each step in turn. Parsing is a hand-written
 * descent over the string, driven by the single cursor currentIndex. ParseMain reads the top-level
 * path and ParsePath splits it into member names and bracketed indexers. ParseIndexer hands each
 * bracket to the quoted-field, array-index or filter-query parser, and filter queries recurse
 * through ParseExpression, ParseSide, ParseOperator and the literal readers. Every parser moves
 * the shared cursor forward, so the order of calls matters, and syntax errors the parser finds
 * raise JsonException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

internal sealed class JsonPathParser
{
    /// <summary>
    /// Any of these characters in a number literal makes TryParseValue parse a double instead of a
    /// long, so '15' gives 15L while '1.5' or '1e3' gives a double.
    /// </summary>
    private static readonly char[] FloatCharacters = new[] { '.', 'E', 'e' };

    private readonly string expression;

    /// <summary>
    /// Filled by the constructor's call to ParseMain; GetSegments returns this same list.
    /// </summary>
    private readonly List<FilterBase> filters;

    /// <summary>
    /// Shared read position for every parse method; it only moves forward and is never reset, so
    /// each parser starts where the previous one stopped.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Parsing happens here, so a malformed expression fails when the parser is built rather than
    /// when it is evaluated.
    /// </summary>
    public JsonPathParser(string expression)
    {
        ArgumentGuard.RequireNotNull(expression, StringTable.GetString(1523568854));
        this.expression = expression;
        this.filters = new List<FilterBase>();
        this.ParseMain();
    }

    public List<FilterBase> GetSegments()
    {
        return this.filters;
    }

    internal IEnumerable<Node> Evaluate(Node root, Node current, FlagHolder2 settings)
    {
        return Evaluate(this.GetSegments(), root, current, settings);
    }

    /// <summary>
    /// Starts from a one-element sequence holding current and lets each filter map the whole
    /// sequence to the next one; root is passed to every step. With no filters the result is just
    /// current.
    /// </summary>
    internal static IEnumerable<Node> Evaluate(List<FilterBase> filters, Node root, Node current, FlagHolder2 settings)
    {
        IEnumerable<Node> result = new[] { current };
        foreach (FilterBase filter in filters)
        {
            result = filter.ExpandTokens(root, result, settings);
        }

        return result;
    }

    /// <summary>
    /// scan is true when the member came after '..', which selects NameFilter4 instead of
    /// NamedPropertySelector; member is null when its text equalled the string-table token.
    /// </summary>
    private static FilterBase CreatePathFilter(string member, bool scan)
    {
        if (!scan)
        {
            return new NamedPropertySelector(member);
        }

        return new NameFilter4(member);
    }

    private void ParseMain()
    {
        int currentPartStartIndex = this.currentIndex;
        this.EatWhitespace();
        // Empty or all-space input adds no filters, so Evaluate returns just the current node.
        if (this.expression.Length == this.currentIndex)
        {
            return;
        }

        // '$' alone adds no filters, and '$.' or '$[' is stepped over so the path starts at the
        // separator; any other character after '$' leaves the '$' as part of the first member
        // name.
        if (this.expression[this.currentIndex] == '$')
        {
            if (this.expression.Length == 1)
            {
                return;
            }

            char nextChar = this.expression[this.currentIndex + 1];
            if (nextChar == '.' || nextChar == '[')
            {
                this.currentIndex++;
                currentPartStartIndex = this.currentIndex;
            }
        }

        // ParsePath returns false when it stopped early on a space, ')' or ']'. Trailing spaces
        // are then accepted, but any other leftover text throws and names the character where the
        // path stopped. For 'a.b  ' the member b is added and the spaces are ignored.
        if (!this.ParsePath(this.GetSegments(), currentPartStartIndex, false))
        {
            int lastCharacterIndex = this.currentIndex;
            this.EatWhitespace();
            if (this.currentIndex < this.expression.Length)
            {
                throw new JsonException(StringTable.GetString(1523568833) + this.expression[lastCharacterIndex]);
            }
        }
    }

    /// <summary>
    /// Collects member text between separators, starting at currentPartStartIndex. scan marks a
    /// pending '..', and followingIndexer and followingDot remember the last separator. query is
    /// true for paths inside a filter, where comparison characters end the path. Returns true only
    /// if the end of the expression was reached.
    /// </summary>
    private bool ParsePath(List<FilterBase> pathFilters, int currentPartStartIndex, bool query)
    {
        bool scan = false;
        bool followingIndexer = false;
        bool followingDot = false;
        bool ended = false;

        while (this.currentIndex < this.expression.Length && !ended)
        {
            char currentChar = this.expression[this.currentIndex];
            switch (currentChar)
            {
                case '(':
                case '[':
                    // Member text before the bracket is flushed first, so 'a[0]' adds a member
                    // filter for a and then the indexer filter.
                    if (this.currentIndex > currentPartStartIndex)
                    {
                        string member = this.expression.Substring(currentPartStartIndex, this.currentIndex - currentPartStartIndex);
                        if (member == StringTable.GetString(1522930764))
                        {
                            member = null;
                        }

                        pathFilters.Add(CreatePathFilter(member, scan));
                        scan = false;
                    }

                    // scan was cleared above if a member used it, so in '..a[0]' only a is
                    // scanned, while in '..[0]' the indexer gets the flag. ParseIndexer leaves the
                    // cursor on the closing bracket, which the increment then steps over.
                    pathFilters.Add(this.ParseIndexer(currentChar, scan));
                    scan = false;
                    this.currentIndex++;
                    currentPartStartIndex = this.currentIndex;
                    followingIndexer = true;
                    followingDot = false;
                    break;
                case ')':
                case ']':
                    // The closing character is not consumed; the enclosing indexer or ParseMain
                    // handles it.
                    ended = true;
                    break;
                case ' ':
                    if (this.currentIndex < this.expression.Length)
                    {
                        ended = true;
                    }

                    break;
                case '.':
                    if (this.currentIndex > currentPartStartIndex)
                    {
                        string member = this.expression.Substring(currentPartStartIndex, this.currentIndex - currentPartStartIndex);
                        if (member == StringTable.GetString(1522930764))
                        {
                            member = null;
                        }

                        pathFilters.Add(CreatePathFilter(member, scan));
                        scan = false;
                    }

                    // A second dot means '..': scan is set for the next segment and both dots are
                    // consumed, so 'a..b' gives a member filter for a and a scanning filter for b.
                    if (this.currentIndex + 1 < this.expression.Length && this.expression[this.currentIndex + 1] == '.')
                    {
                        scan = true;
                        this.currentIndex++;
                    }

                    this.currentIndex++;
                    currentPartStartIndex = this.currentIndex;
                    followingIndexer = false;
                    followingDot = true;
                    break;
                default:
                    // Inside a filter, a path such as '@.price<10' stops at '<' so that
                    // ParseOperator can read the operator.
                    if (query && (currentChar == '=' || currentChar == '<' || currentChar == '!' || currentChar == '>' || currentChar == '|' || currentChar == '&'))
                    {
                        ended = true;
                        break;
                    }

                    // After an indexer only a separator or an ending character may follow, so
                    // 'a[0]b' throws.
                    if (followingIndexer)
                    {
                        throw new JsonException(StringTable.GetString(1523568785) + currentChar);
                    }

                    this.currentIndex++;
                    break;
            }
        }

        bool atPathEnd = this.currentIndex == this.expression.Length;

        if (this.currentIndex > currentPartStartIndex)
        {
            string member = this.expression.Substring(currentPartStartIndex, this.currentIndex - currentPartStartIndex).TrimEnd();
            if (member == StringTable.GetString(1522930764))
            {
                member = null;
            }

            pathFilters.Add(CreatePathFilter(member, scan));
        }
        else if (followingDot && (atPathEnd || query))
        {
            throw new JsonException(StringTable.GetString(1523569510));
        }

        // ParseMain treats false as leftover text to check, while TryParseExpression treats true
        // as an unclosed filter.
        return atPathEnd;
    }

    /// <summary>
    /// Steps past '[' or '(' and pairs it with ']' or ')'. The first non-space character picks the
    /// form: a quote for field names, '?' for a filter, anything else for indexes, slices or '*'.
    /// </summary>
    private FilterBase ParseIndexer(char indexerOpenChar, bool scan)
    {
        this.currentIndex++;

        char indexerCloseChar = indexerOpenChar == '[' ? ']' : ')';

        // Throws if the expression ends right after the opening bracket.
        this.EnsureLength(StringTable.GetString(1523569481));
        this.EatWhitespace();

        if (this.expression[this.currentIndex] == '\'')
        {
            return this.ParseQuotedField(indexerCloseChar, scan);
        }

        if (this.expression[this.currentIndex] == '?')
        {
            return this.ParseQuery(indexerCloseChar, scan);
        }

        return this.ParseArrayIndexer(indexerCloseChar);
    }

    /// <summary>
    /// Parses '[2]', '[1,3]', '[start:end:step]' and '[*]'. start marks where the current number
    /// begins, and end records the first space after it so trailing spaces stay out of the number.
    /// Returns with the cursor on the closing character.
    /// </summary>
    private FilterBase ParseArrayIndexer(char indexerCloseChar)
    {
        int start = this.currentIndex;
        int? end = null;
        List<int> indexes = null;
        int colonCount = 0;
        int? startIndex = null;
        int? endIndex = null;
        int? step = null;

        while (this.currentIndex < this.expression.Length)
        {
            char currentCharacter = this.expression[this.currentIndex];

            // A space only records where the number ended; a digit after it then throws, so '[1
            // 2]' is rejected.
            if (currentCharacter == ' ')
            {
                end = this.currentIndex;
                this.EatWhitespace();
                continue;
            }

            if (currentCharacter == indexerCloseChar)
            {
                int length = (end ?? this.currentIndex) - start;

                // List form: the last entry is added here, so '[1, 3]' gives indexes 1 and 3; an
                // empty last entry, as in '[1,]', throws.
                if (indexes != null)
                {
                    if (length == 0)
                    {
                        throw new JsonException(StringTable.GetString(1523569429));
                    }

                    int lastIndex = Convert.ToInt32(this.expression.Substring(start, length), CultureInfo.InvariantCulture);
                    indexes.Add(lastIndex);
                    return new IndexedSequenceFilter(indexes);
                }

                // Slice form: the number after the last colon becomes end after one colon, or step
                // after two. '[1:5:2]' gives start 1, end 5, step 2; '[:3]' leaves start null with
                // end 3; parts left out stay null.
                if (colonCount > 0)
                {
                    if (length > 0)
                    {
                        int sliceValue = Convert.ToInt32(this.expression.Substring(start, length), CultureInfo.InvariantCulture);
                        if (colonCount == 1)
                        {
                            endIndex = sliceValue;
                        }
                        else
                        {
                            step = sliceValue;
                        }
                    }

                    var rangeFilter = new IndexRangeFilter();
                    rangeFilter.SetStartIndex(startIndex);
                    rangeFilter.SetEndIndex(endIndex);
                    rangeFilter.SetStep(step);
                    return rangeFilter;
                }

                if (length == 0)
                {
                    throw new JsonException(StringTable.GetString(1523569429));
                }

                // A single index such as '[2]' becomes a DepthLimitedWalker with SetMaxDepth(2);
                // '[]' already threw above.
                int singleIndex = Convert.ToInt32(this.expression.Substring(start, length), CultureInfo.InvariantCulture);
                var walker = new DepthLimitedWalker();
                walker.SetMaxDepth(singleIndex);
                return walker;
            }

            if (currentCharacter == ',')
            {
                int length = (end ?? this.currentIndex) - start;
                if (length == 0)
                {
                    throw new JsonException(StringTable.GetString(1523569429));
                }

                // The list is created at the first comma; every entry must be non-empty.
                if (indexes == null)
                {
                    indexes = new List<int>();
                }

                string indexText = this.expression.Substring(start, length);
                indexes.Add(Convert.ToInt32(indexText, CultureInfo.InvariantCulture));

                this.currentIndex++;
                this.EatWhitespace();
                start = this.currentIndex;
                end = null;
            }
            else if (currentCharacter == '*')
            {
                this.currentIndex++;
                this.EnsureLength(StringTable.GetString(1523569481));
                this.EatWhitespace();

                // '*' may be followed only by spaces and the closing character; that walker gets
                // no max depth.
                if (this.expression[this.currentIndex] != indexerCloseChar)
                {
                    throw new JsonException(StringTable.GetString(1523569417) + currentCharacter);
                }

                return new DepthLimitedWalker();
            }
            else if (currentCharacter == ':')
            {
                // Each colon stores the number before it in the slot for its position: the first
                // colon fills start, the second fills end, and later ones fill step.
                int length = (end ?? this.currentIndex) - start;
                if (length > 0)
                {
                    int sliceValue = Convert.ToInt32(this.expression.Substring(start, length), CultureInfo.InvariantCulture);
                    if (colonCount == 0)
                    {
                        startIndex = sliceValue;
                    }
                    else if (colonCount == 1)
                    {
                        endIndex = sliceValue;
                    }
                    else
                    {
                        step = sliceValue;
                    }
                }

                colonCount++;
                this.currentIndex++;
                this.EatWhitespace();
                start = this.currentIndex;
                end = null;
            }
            else
            {
                // Only digits and '-' pass here; the shape of the number is left to
                // Convert.ToInt32, which throws FormatException for text like '-' or '1-2' and
                // OverflowException outside the int range.
                if (!char.IsDigit(currentCharacter) && currentCharacter != '-')
                {
                    throw new JsonException(StringTable.GetString(1523569417) + currentCharacter);
                }

                if (end.HasValue)
                {
                    throw new JsonException(StringTable.GetString(1523569417) + currentCharacter);
                }

                this.currentIndex++;
            }
        }

        // Reached when the expression ends before the closing character.
        throw new JsonException(StringTable.GetString(1523569481));
    }

    /// <summary>
    /// Skips only the space character; tabs and other whitespace stay.
    /// </summary>
    private void EatWhitespace()
    {
        while (this.currentIndex < this.expression.Length)
        {
            if (this.expression[this.currentIndex] != ' ')
            {
                break;
            }

            this.currentIndex++;
        }
    }

    private FilterBase ParseQuery(char indexerCloseChar, bool scan)
    {
        // Expects '(' right after '?'. ParseExpression returns with the cursor on the ')' that
        // closes the filter; the increment after it skips that ')' before the closing bracket is
        // required, so for '[?(@.a==1)]' the cursor ends on ']'.
        this.currentIndex++;
        this.EnsureLength(StringTable.GetString(1523569481));

        if (this.expression[this.currentIndex] != '(')
        {
            throw new JsonException(StringTable.GetString(1523569417) + this.expression[this.currentIndex]);
        }

        this.currentIndex++;

        PairComparerBase query = this.ParseExpression();

        this.currentIndex++;
        this.EnsureLength(StringTable.GetString(1523569481));
        this.EatWhitespace();

        if (this.expression[this.currentIndex] != indexerCloseChar)
        {
            throw new JsonException(StringTable.GetString(1523569417) + this.expression[this.currentIndex]);
        }

        // A preceding '..' selects FilteredEnumerableProvider; otherwise a SequenceMatcher is
        // returned.
        if (!scan)
        {
            return new SequenceMatcher(query);
        }

        return new FilteredEnumerableProvider(query);
    }

    /// <summary>
    /// '$' starts the operand path with PassThroughFilter.Instance and '@' with an empty list.
    /// Anything else returns false without moving the cursor, so TryParseValue can try it.
    /// </summary>
    private bool TryParseExpression(out List<FilterBase> expressionPath)
    {
        if (this.expression[this.currentIndex] == '$')
        {
            expressionPath = new List<FilterBase> { PassThroughFilter.Instance };
        }
        else if (this.expression[this.currentIndex] == '@')
        {
            expressionPath = new List<FilterBase>();
        }
        else
        {
            expressionPath = null;
            return false;
        }

        this.currentIndex++;

        // The path is parsed in query mode; reaching the end of the expression means the filter
        // was never closed.
        if (this.ParsePath(expressionPath, this.currentIndex, true))
        {
            throw new JsonException(StringTable.GetString(1523569601));
        }

        return true;
    }

    private JsonException CreateUnexpectedCharacterException()
    {
        return new JsonException(StringTable.GetString(1523569571) + this.expression[this.currentIndex]);
    }

    /// <summary>
    /// Returns either a List&lt;FilterBase&gt; for a path or an OperandValue2 for a literal; both
    /// go to ValueComparisonFilter as object. The length checks let callers read the character
    /// after the operand.
    /// </summary>
    private object ParseSide()
    {
        this.EatWhitespace();

        List<FilterBase> expressionPath;
        if (this.TryParseExpression(out expressionPath))
        {
            this.EatWhitespace();
            this.EnsureLength(StringTable.GetString(1523569601));
            return expressionPath;
        }

        object value;
        if (this.TryParseValue(out value))
        {
            this.EatWhitespace();
            this.EnsureLength(StringTable.GetString(1523569601));
            return new OperandValue2(value);
        }

        throw this.CreateUnexpectedCharacterException();
    }

    /// <summary>
    /// Builds a tree of comparisons joined by the logical tokens, from left to right.
    /// rootExpression is the first composite created and parentExpression the one being filled.
    /// When the token changes, a new composite is nested inside the current one, and filling never
    /// returns to an outer one. For '@.a &amp;&amp; @.b || @.c)' the result is And(a, Or(b, c)).
    /// Returns with the cursor on the closing ')'.
    /// </summary>
    private PairComparerBase ParseExpression()
    {
        PairComparerBase rootExpression = null;
        CompositeFilter parentExpression = null;

        while (this.currentIndex < this.expression.Length)
        {
            object left = this.ParseSide();
            object right = null;

            FilterOperator op;
            // A side followed directly by ')', '|' or '&' has no operator and becomes an Exists
            // test with a null right side.
            if (this.expression[this.currentIndex] == ')'
                || this.expression[this.currentIndex] == '|'
                || this.expression[this.currentIndex] == '&')
            {
                op = FilterOperator.Exists;
            }
            else
            {
                op = this.ParseOperator();
                right = this.ParseSide();
            }

            var comparison = new ValueComparisonFilter(op, left, right);

            // If no logical token was seen, the single comparison is returned as the whole filter.
            if (this.expression[this.currentIndex] == ')')
            {
                if (parentExpression != null)
                {
                    parentExpression.GetFilters().Add(comparison);
                    return rootExpression;
                }

                return comparison;
            }

            if (this.expression[this.currentIndex] == '&')
            {
                // If the text at the cursor is not the full logical token, the character there is
                // reported.
                if (!this.Match(StringTable.GetString(1523569273)))
                {
                    throw this.CreateUnexpectedCharacterException();
                }

                // A new And composite is made only when the current one is not already And, so a
                // run of three And-joined tests fills one composite.
                if (parentExpression == null || parentExpression.OwnerContext != FilterOperator.And)
                {
                    var andExpression = new CompositeFilter(FilterOperator.And);
                    parentExpression?.GetFilters().Add(andExpression);
                    parentExpression = andExpression;

                    if (rootExpression == null)
                    {
                        rootExpression = parentExpression;
                    }
                }

                parentExpression.GetFilters().Add(comparison);
            }

            if (this.expression[this.currentIndex] == '|')
            {
                if (!this.Match(StringTable.GetString(1523569248)))
                {
                    throw this.CreateUnexpectedCharacterException();
                }

                if (parentExpression == null || parentExpression.OwnerContext != FilterOperator.Or)
                {
                    var orExpression = new CompositeFilter(FilterOperator.Or);
                    parentExpression?.GetFilters().Add(orExpression);
                    parentExpression = orExpression;

                    if (rootExpression == null)
                    {
                        rootExpression = parentExpression;
                    }
                }

                parentExpression.GetFilters().Add(comparison);
            }
        }

        // Reached when the expression ends before the filter's closing ')'.
        throw new JsonException(StringTable.GetString(1523569601));
    }

    /// <summary>
    /// Reads a literal at the cursor: a quoted string, a number, one of three keyword tokens giving
    /// true, false or null, or a regex literal. Returns false for anything else, which makes
    /// ParseSide throw.
    /// </summary>
    private bool TryParseValue(out object value)
    {
        char currentChar = this.expression[this.currentIndex];
        if (currentChar == '\'')
        {
            value = this.ReadQuotedString();
            return true;
        }

        if (char.IsDigit(currentChar) || currentChar == '-')
        {
            var numberBuilder = new StringBuilder();
            numberBuilder.Append(currentChar);

            this.currentIndex++;
            while (this.currentIndex < this.expression.Length)
            {
                currentChar = this.expression[this.currentIndex];
                // A number ends at a space or ')', which is left for the caller. Every other
                // character is collected and TryParse decides whether it is valid: '2.5' gives
                // double 2.5, '-3' gives long -3, and '1.2.3' returns false. A number that runs to
                // the end of the expression also returns false.
                if (currentChar == ' ' || currentChar == ')')
                {
                    string numberText = numberBuilder.ToString();

                    if (numberText.IndexOfAny(FloatCharacters) != -1)
                    {
                        double doubleValue;
                        bool parsedDouble = double.TryParse(numberText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue);
                        value = doubleValue;
                        return parsedDouble;
                    }

                    long longValue;
                    bool parsedLong = long.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out longValue);
                    value = longValue;
                    return parsedLong;
                }

                numberBuilder.Append(currentChar);
                this.currentIndex++;
            }
        }
        else if (currentChar == 't')
        {
            if (this.Match(StringTable.GetString(1522945741)))
            {
                value = true;
                return true;
            }
        }
        else if (currentChar == 'f')
        {
            if (this.Match(StringTable.GetString(1522691573)))
            {
                value = false;
                return true;
            }
        }
        else if (currentChar == 'n')
        {
            if (this.Match(StringTable.GetString(1522930163)))
            {
                value = null;
                return true;
            }
        }
        else if (currentChar == '/')
        {
            // The regex text is kept whole, with its slashes and flags, for the comparison to use.
            value = this.ReadRegexString();
            return true;
        }

        value = null;
        return false;
    }

    /// <summary>
    /// Called with the cursor on the opening quote and leaves it just past the closing one. The
    /// text 'it\'s' yields it's. An escape not listed below throws, and so does a missing closing
    /// quote.
    /// </summary>
    private string ReadQuotedString()
    {
        var builder = new StringBuilder();

        this.currentIndex++;
        while (this.currentIndex < this.expression.Length)
        {
            char currentChar = this.expression[this.currentIndex];
            if (currentChar == '\\' && this.currentIndex + 1 < this.expression.Length)
            {
                this.currentIndex++;
                currentChar = this.expression[this.currentIndex];

                char resolvedChar;
                switch (currentChar)
                {
                    case 'b':
                        resolvedChar = '\b';
                        break;
                    case 't':
                        resolvedChar = '\t';
                        break;
                    case 'n':
                        resolvedChar = '\n';
                        break;
                    case 'f':
                        resolvedChar = '\f';
                        break;
                    case 'r':
                        resolvedChar = '\r';
                        break;
                    case '"':
                    case '\'':
                    case '/':
                    case '\\':
                        resolvedChar = currentChar;
                        break;
                    default:
                        throw new JsonException(StringTable.GetString(1523569259) + currentChar);
                }

                builder.Append(resolvedChar);
                this.currentIndex++;
            }
            else if (currentChar == '\'')
            {
                this.currentIndex++;
                return builder.ToString();
            }
            else
            {
                this.currentIndex++;
                builder.Append(currentChar);
            }
        }

        throw new JsonException(StringTable.GetString(1523569205));
    }

    /// <summary>
    /// Scans from the opening '/' to the next unescaped '/' and then takes any letters after it as
    /// flags, so '/ab+c/i' is returned in full. An escape skips two characters, so '\/' does not
    /// end the literal.
    /// </summary>
    private string ReadRegexString()
    {
        int startIndex = this.currentIndex;

        this.currentIndex++;
        while (this.currentIndex < this.expression.Length)
        {
            char currentChar = this.expression[this.currentIndex];

            if (currentChar == '\\' && this.currentIndex + 1 < this.expression.Length)
            {
                this.currentIndex += 2;
            }
            else if (currentChar == '/')
            {
                this.currentIndex++;

                while (this.currentIndex < this.expression.Length)
                {
                    currentChar = this.expression[this.currentIndex];

                    if (!char.IsLetter(currentChar))
                    {
                        break;
                    }

                    this.currentIndex++;
                }

                return this.expression.Substring(startIndex, this.currentIndex - startIndex);
            }
            else
            {
                this.currentIndex++;
            }
        }

        throw new JsonException(StringTable.GetString(1523569171));
    }

    /// <summary>
    /// Compares text at the cursor and advances only on a full match. On failure the cursor is
    /// unchanged, so several candidates can be tried in turn.
    /// </summary>
    private bool Match(string text)
    {
        int position = this.currentIndex;
        for (int i = 0; i < text.Length; i++)
        {
            if (position < this.expression.Length && this.expression[position] == text[i])
            {
                position++;
            }
            else
            {
                return false;
            }
        }

        this.currentIndex = position;
        return true;
    }

    /// <summary>
    /// Needs at least two characters left. Candidates are tried in a fixed order and the first
    /// match wins, so a token that is a prefix of another must come after it. Two different tokens
    /// map to NotEquals.
    /// </summary>
    private FilterOperator ParseOperator()
    {
        if (this.currentIndex + 1 >= this.expression.Length)
        {
            throw new JsonException(StringTable.GetString(1523569601));
        }

        if (this.Match(StringTable.GetString(1523569406)))
        {
            return FilterOperator.StrictEquals;
        }

        if (this.Match(StringTable.GetString(1523569376)))
        {
            return FilterOperator.Equals;
        }

        if (this.Match(StringTable.GetString(1523569387)))
        {
            return FilterOperator.RegexEquals;
        }

        if (this.Match(StringTable.GetString(1523569362)))
        {
            return FilterOperator.StrictNotEquals;
        }

        if (this.Match(StringTable.GetString(1522930176)) || this.Match(StringTable.GetString(1523569348)))
        {
            return FilterOperator.NotEquals;
        }

        if (this.Match(StringTable.GetString(1523569359)))
        {
            return FilterOperator.LessThanOrEquals;
        }

        if (this.Match(StringTable.GetString(1522931383)))
        {
            return FilterOperator.LessThan;
        }

        if (this.Match(StringTable.GetString(1523569334)))
        {
            return FilterOperator.GreaterThanOrEquals;
        }

        if (this.Match(StringTable.GetString(1522931391)))
        {
            return FilterOperator.GreaterThan;
        }

        throw new JsonException(StringTable.GetString(1523569337));
    }

    /// <summary>
    /// Reads one or more comma-separated quoted names. A single name becomes a member filter
    /// through CreatePathFilter; several become a StringSequence, or a NameFilter3 after '..'.
    /// Returns with the cursor on the closing character; any other character after a name throws.
    /// </summary>
    private FilterBase ParseQuotedField(char indexerCloseChar, bool scan)
    {
        List<string> fields = null;

        while (this.currentIndex < this.expression.Length)
        {
            string field = this.ReadQuotedString();

            this.EatWhitespace();
            this.EnsureLength(StringTable.GetString(1523569481));

            if (this.expression[this.currentIndex] == indexerCloseChar)
            {
                if (fields != null)
                {
                    fields.Add(field);
                    if (!scan)
                    {
                        return new StringSequence(fields);
                    }

                    return new NameFilter3(fields);
                }

                return CreatePathFilter(field, scan);
            }

            if (this.expression[this.currentIndex] == ',')
            {
                this.currentIndex++;
                this.EatWhitespace();

                if (fields == null)
                {
                    fields = new List<string>();
                }

                fields.Add(field);
            }
            else
            {
                throw new JsonException(StringTable.GetString(1523569417) + this.expression[this.currentIndex]);
            }
        }

        throw new JsonException(StringTable.GetString(1523569481));
    }

    /// <summary>
    /// Guards each read of expression[currentIndex]; the message says what was expected there.
    /// </summary>
    private void EnsureLength(string message)
    {
        if (this.currentIndex >= this.expression.Length)
        {
            throw new JsonException(message);
        }
    }
}
