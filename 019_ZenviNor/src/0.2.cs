using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using ZenviNor.FileFormats.Stp;

#region Public types

/// <summary>
/// Contains a single wildcard ('*') token.
/// </summary>
internal sealed class WildcardNode : CadEntityBase {
    /// <summary>
    /// The token this node wraps; set once by the constructor and returned as the node's only
    /// child.
    /// </summary>
    private WildcardToken _wildcard;

    /// <summary>
    /// Builds the node around the token that WildcardToken.ceei() returns.
    /// </summary>
    public WildcardNode() : this(WildcardToken.ceei()) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WildcardNode"/> class
    /// from the token it was read from.
    /// </summary>
    /// <param name="wildcard">The wildcard token.</param>
    public WildcardNode(WildcardToken wildcard) : base(wildcard.bexv(), wildcard.bexw()) {
        SetWildcard(wildcard);
    }

    /// <summary>
    /// Always reports Wildcard as the kind, whatever token is held.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override CadObjectKind __ne6ddb46e7580ff1ecfe22a27() {
        return CadObjectKind.Wildcard;
    }

    public WildcardToken GetWildcard() { return _wildcard; }

    private void SetWildcard(WildcardToken wildcard) {
        _wildcard = wildcard;
    }

    /// <summary>
    /// Yields exactly one child, the stored token.
    /// </summary>
    public override IEnumerable<CadObjectItem> Children() {
        yield return GetWildcard();
    }
}

/// <summary>
/// Helper class that sorts values through a permutation of their indexes,
/// leaving the values themselves in place.
/// </summary>
internal sealed partial class IndexSorter<T> {
    /// <summary>
    /// The values being ordered; they are never rearranged, only read through PermutationVector.
    /// </summary>
    T[] Values;
    /// <summary>
    /// Holds indexes into Values; after Sort, entry k holds the index of the k-th smallest value
    /// under the comparer.
    /// </summary>
    int[] PermutationVector;
    ISortComparer<T> comparer;
    /// <summary>
    /// Returns the identity permutation, e.g. len 3 gives {0,1,2}, so an unsorted vector reads
    /// values in their original order.
    /// </summary>
    private static int[] create_persVector(int len)
    {
        int[] tmp = new int[len];
        for (int i = 0; i < len; i++)
            tmp[i] = i;
        return tmp;
    }

    private void Sort()
    {
        // Zero or one value needs no ordering, so the comparer is never called in that case.
        if (Values.Length <= 1) return;
        // Hands the value array to the comparer before any comparison, since the comparisons below
        // pass only indexes into it.
        comparer.__n7d71357cb82275ff7e73b4d4(Values);
        QuickSort(0, PermutationVector.Length - 1);
    }
    /// <summary>
    /// Takes two entries of PermutationVector, which are indexes into Values, not positions in the
    /// vector.
    /// </summary>
    private int Comparer(int i, int j)
    {
        int result = comparer.__nd52383312ddac215563cbfc0(i, j);
        return result;
    }
    int Partition(int left, int right)
    {
        // Median-of-three: the three conditional swaps order the entries at left, middle and right
        // so that left <= middle <= right; e.g. left=0, right=4 uses middle 2.
        int pivotIndex = (left + right) / 2;
        if (Comparer(PermutationVector[pivotIndex], PermutationVector[left]) < 0)
            Swap(left, pivotIndex);
        if (Comparer(PermutationVector[right], PermutationVector[left]) < 0)
            Swap(left, right);
        if (Comparer(PermutationVector[right], PermutationVector[pivotIndex]) < 0)
            Swap(pivotIndex, right);

        // Put pivot at right - 1
        Swap(pivotIndex, right - 1);
        // The median now sits at right - 1; the returned value is the Values index stored there,
        // not a position, and QuickSort compares other entries against it.
        int pivot = PermutationVector[right - 1];
        return pivot;
    }

    void QuickSort(int left, int right)
    {
        // Ranges of four or more entries are partitioned, while shorter ones are insertion sorted;
        // e.g. left=0, right=3 partitions, but left=0, right=2 does not.
        if (left + 3 <= right)
        {
            // After Partition, the entry at left is no greater than the pivot and the one at right
            // - 1 is the pivot itself, so they stop the ++i and --j scans inside the range.
            int i = left, j = right - 1;
            int pivot = Partition(left, right);
            while (true)
            {
                // Entries equal to the pivot stop both scans, so runs of equal values are split
                // between the two sides.
                while (Comparer(PermutationVector[++i], pivot) < 0) { }
                while (Comparer(PermutationVector[--j], pivot) > 0) { }
                if (i < j)
                    Swap(i, j);
                else
                    break;
            }
            // Moves the pivot from right - 1 into its final slot i, which both recursive calls
            // then exclude.
            Swap(i, right - 1); // Restore pivot
            QuickSort(left, i - 1);
            QuickSort(i + 1, right);
        }
        else
        {
            InsertionSort(left, right);
        }
    }

    /// <summary>
    /// Works on the inclusive range left..right, shifting larger entries one place right until
    /// tmp's slot is found; the j &gt; left guard keeps the shift inside the range.
    /// </summary>
    void InsertionSort(int left, int right)
    {
        for (int p = left + 1; p <= right; p++)
        {
            var tmp = PermutationVector[p];
            int j;
            for (j = p; j > left && Comparer(tmp, PermutationVector[j - 1]) < 0; j--) PermutationVector[j] = PermutationVector[j - 1];
            PermutationVector[j] = tmp;
        }
    }
    void Swap(int index1, int index2)
    {
        int temp = PermutationVector[index2];
        PermutationVector[index2] = PermutationVector[index1];
        PermutationVector[index1] = temp;
    }
    /// <summary>
    /// Being an iterator, this sorts nothing until the result is first enumerated, and each new
    /// enumeration sorts again on a fresh instance.
    /// </summary>
    internal static IEnumerable<T> Sorted(IEnumerable<T> collection, ISortComparer<T> comparer)
    {
        IndexSorter<T> instance = new IndexSorter<T>(collection, comparer);
        instance.Sort();
        for (int i = 0; i < instance.PermutationVector.Length; ++i)
        {
            // Maps each sorted position back to its value, so the output has as many items as
            // Values.
            yield return instance.Values[instance.PermutationVector[i]];
        }
    }
}

/// <summary>
/// Helper class that tokenizes a text file.
/// </summary>
internal sealed class StepLexer {
    private StreamReader _reader;
    /// <summary>
    /// Holds the current line without its terminator; null once the stream is exhausted, which
    /// every reader treats as end of input.
    /// </summary>
    private string _currentLine;
    /// <summary>
    /// May equal the line length, in which case PeekChar moves on to the next line.
    /// </summary>
    private int _currentIndex;
    /// <summary>
    /// Counts lines read, so the first line is 1; token line numbers come from here.
    /// </summary>
    private int _linesRead;
    private int _column;

    public StepLexer(Stream aStream) {
        this._reader = new StreamReader(aStream);
        ReadLine();
    }

    public int GetLineNumber() {
        return _linesRead;
    }

    public int GetColumnNumber() {
        return _column;
    }

    /// <summary>
    /// Resets index and column for the new line, and counts it even when the read reaches end of
    /// stream.
    /// </summary>
    private void ReadLine() {
        _currentLine = _reader.ReadLine();
        _currentIndex = 0;
        ++_linesRead;
        _column = 1;
    }

    private char? PeekChar() {
        while (true) {
            if (_currentLine == null) {
                return null;
            }

            while (_currentIndex >= _currentLine.Length) {
                ReadLine();

                if (_currentLine == null) {
                    return null;
                }
            }

            char c = _currentLine[_currentIndex];

            switch (c) {
                case '/':
                    // A slash that ends a line is not taken as a comment start, since the check
                    // needs the next character on the same line.
                    if (_currentIndex < _currentLine.Length - 1 && _currentLine[_currentIndex + 1] == '*') {
                        // find ending
                        int end;
                        SkipChar();
                        SkipChar();

                        while (true) {
                            end = _currentLine.IndexOf("*/", _currentIndex);

                            if (end >= 0) {
                                break;
                            }

                            ReadLine();

                            if (_currentLine == null) {
                                break;
                            }
                        }

                        if (_currentLine == null) {
                            return null;
                        }

                        _currentIndex = end + 2;
                        continue;
                    }

                    break;
            }

            return c;
        }
    }

    private void SkipChar() {
        ++_currentIndex;
        ++_column;
        // When the index only reaches the length, the move to the next line is left to PeekChar.
        if (_currentIndex > _currentLine.Length) {
            ReadLine();
        }
    }

    /// <summary>
    /// Lazily yields one token per loop; whitespace is skipped after each token, and each token's
    /// position is captured before its first character is consumed.
    /// </summary>
    public IEnumerable<CadObjectItem> Tokenize() {
        String fullLine, tokenString;
        char currentCharacter;
        int currLine, currCol;

        fullLine = string.Empty;
        tokenString = string.Empty;
        SkipAnyWhiteSpace();

        for (char? ch = PeekChar(); ch != null; ch = PeekChar()) {
            currLine = _linesRead;
            currCol = _column;
            // fullLine and tokenString gather only the first character of each token and are used
            // only for the console output before the error below.
            fullLine += ch.ToString();
            currentCharacter = (char)ch;
            tokenString += currentCharacter;
            // The first matching check decides the token: a leading '-' or '+' always starts a
            // number, a '.' always starts an enumeration literal, and only an uppercase A-Z starts
            // a keyword, so a lowercase letter reaches the error.
            if (currentCharacter == '$')
            {
                SkipChar();
                yield return new UnsetToken(currLine, currCol);
            }
            else if (currentCharacter == ';')
            {
                SkipChar();
                yield return new EndToken(currLine, currCol);
            }
            else if (currentCharacter == '=')
            {
                SkipChar();
                yield return new EqualsToken(currLine, currCol);
            }
            else if (currentCharacter == '*')
            {
                SkipChar();
                yield return new WildcardToken(currLine, currCol);
            }
            else if (IsDecimalCharacter(currentCharacter)) {
                yield return ReadRealValue();
            } else if (IsStringDelimiterChar(currentCharacter)) {
                yield return ReadString();
            } else if (IsInstanceRefChar(currentCharacter)) {
                yield return ReadInstanceRef();
            } else if (IsAtChar(currentCharacter)) {
                yield return ReadAtReference();
            } else if (IsDecimalPointChar(currentCharacter)) {
                yield return ReadLiteral();
            } else if (IsBeginTupleChar(currentCharacter)) {
                SkipChar();
                yield return new OpenParenToken(currLine, currCol);
            } else if (IsEndTupleChar(currentCharacter)) {
                SkipChar();
                yield return new CloseParenToken(currLine, currCol);
            } else if (IsSeparatorChar(currentCharacter)) {
                SkipChar();
                yield return new CommaToken(currLine, currCol);
            } else if (IsWordStartChar(currentCharacter)) {
                yield return ReadWord();
            } else {
                Console.WriteLine(fullLine);
                Console.WriteLine(tokenString);
                // Reports the position of the unrecognized character, which has not been consumed.
                throw(new StepReadException(String.Format("The read sequence ({0}) didn't ring a bell", currentCharacter), _linesRead, _column));
            }

            SkipAnyWhiteSpace();
        }
    }

    /// <summary>
    /// Stops at the first non-blank character or at end of input; because PeekChar crosses line
    /// ends, blanks spread over several lines are skipped in one call.
    /// </summary>
    private void SkipAnyWhiteSpace() {
        bool skipping = true;
        char? ch;

        while (skipping && (ch = PeekChar()) != null) {
            switch (ch.Value) {
                case '\t':
                case '\n':
                case '\v':
                case '\f':
                case '\r':
                case ' ':
                    SkipChar();
                    break;
                default:
                    skipping = false;
                    break;
            }
        }
    }

    private bool IsUnsignedNumberChar(char c) { return c >= '0' && c <= '9'; }

    private bool IsDecimalPointChar(char c) { return c == '.'; }

    private bool IsScientificFormatChar(char c) { return c == 'e' || c == 'E'; }

    private bool IsPlusChar(char c) { return c == '+'; }

    private bool IsMinusChar(char c) { return c == '-'; }

    private bool IsUnderscoreChar(char c) { return c == '_'; }

    private bool IsDecimalCharacter(char c) { return IsUnsignedNumberChar(c) || c == '-' || c == '+'; }

    private bool IsStringDelimiterChar(char c) { return c == '\''; }

    private bool IsEscapeChar(char c) { return c == '\\'; }

    private bool IsInstanceRefChar(char c) { return c == '#'; }

    private bool IsAtChar(char c) { return c == '@'; }

    /// <summary>
    /// Only uppercase ASCII letters count here; digits may follow but not lead.
    /// </summary>
    private bool IsWordStartChar(char c) { return c >= 'A' && c <= 'Z'; }

    private bool IsWordChar(char c) { return IsWordStartChar(c) || IsUnsignedNumberChar(c); }

    private bool IsContinueTokenStartCharacter(char c) { return IsWordChar(c) || IsUnderscoreChar(c); }

    private bool IsBeginTupleChar(char c) { return c == '('; }

    private bool IsEndTupleChar(char c) { return c == ')'; }

    private bool IsSeparatorChar(char c) { return c == ','; }

    /// <summary>
    /// Takes the peeked sign or digit, then digits, at most one '.' before any exponent, at most
    /// one 'e' or 'E', and signs only after the exponent marker. Without '.' or an exponent the
    /// text becomes an IntegerToken, otherwise an ElevationRecord holding a double. Example:
    /// "-1.5E+3" sets isreal at '.', sets isexp at 'E', accepts '+', and parses to -1500.0.
    /// </summary>
    private CadObjectItem ReadRealValue() {
        var line = _linesRead;
        var column = _column;
        bool isreal = false;
        bool isexp = false;
        StringBuilder builder = new StringBuilder();
        builder.Append(PeekChar());
        SkipChar();

        for (char? ch = PeekChar(); ch != null; ch = PeekChar()) {
            char c = (char)ch;

            if (IsUnsignedNumberChar(c))
            {
                builder.Append(c);
                SkipChar();
            }
            else if (IsDecimalPointChar(c) && !isreal && !isexp)
            {
                builder.Append(c);
                isreal = true;
                SkipChar();
            }
            else if (IsScientificFormatChar(c) && !isexp)
            {
                builder.Append(c);
                isexp = true;
                SkipChar();
            }
            else if ((IsPlusChar(c) || IsMinusChar(c)) && isexp)
            {
                builder.Append(c);
                SkipChar();
            }
            else
            {
                break;
            }
        }

        // Invariant culture makes '.' the decimal separator on every locale; an integer outside
        // the Int32 range makes Int32.Parse throw OverflowException.
        string resultStr = builder.ToString();

        if (!isreal && !isexp) {
            return new IntegerToken(Int32.Parse(resultStr, CultureInfo.InvariantCulture), line, column);
        } else {
            return new ElevationRecord(Double.Parse(resultStr, CultureInfo.InvariantCulture), line, column);
        }
    }

    /// <summary>
    /// Two quotes in a row give one quote, e.g. 'It''s' reads as It's, while a quote followed by
    /// anything else ends the string and leaves that character unconsumed. A backslash is dropped
    /// and the character after it is kept as is. Line breaks are not kept, and at end of input the
    /// text read so far is returned.
    /// </summary>
    private StringToken ReadString() {
        var line = _linesRead;
        var column = _column;
        StringBuilder retrn = new StringBuilder();

        bool stringEnd = false;
        bool singleSlash = false;

        SkipChar(); // skip first '
        for (char? ch = PeekChar(); ch != null; ch = PeekChar()) {
            char currentCharacter = (char)ch;

            if (IsStringDelimiterChar(currentCharacter) && stringEnd) {
                retrn.Append(currentCharacter);
                SkipChar();
                stringEnd = false;
            }
            else if (IsStringDelimiterChar(currentCharacter) && !stringEnd) {
                stringEnd = true;
                SkipChar();
            } else if(!IsStringDelimiterChar(currentCharacter) && stringEnd) {
                break;
            }else if(IsEscapeChar(currentCharacter) && !singleSlash) {
                singleSlash = true;
                SkipChar();
            } else if(singleSlash) {
                retrn.Append(currentCharacter);
                singleSlash = false;
                SkipChar();
            } else {
                retrn.Append(currentCharacter);
                SkipChar();
            }
        }

        string output = retrn.ToString();
        return new StringToken(output, line, column);
    }

    /// <summary>
    /// After '#', digits give an EntityReferenceToken holding their integer value, and an uppercase
    /// letter gives a NameToken of letters and digits; anything else, including end of input,
    /// throws at the '#' position.
    /// </summary>
    private CadObjectItem ReadInstanceRef() {
        var line = _linesRead;
        var column = _column;
        SkipChar(); // skip '#'.
        char? instanceRef = PeekChar();

        if (instanceRef == null) {
            throw new StepReadException("# character can only be followed by an unsigned integer.", line, column);
        }

        if (IsUnsignedNumberChar(instanceRef.GetValueOrDefault())) {
            return new EntityReferenceToken(Int32.Parse(ReadWhile(IsUnsignedNumberChar), CultureInfo.InvariantCulture), line, column);
        }
        else if (IsWordStartChar(instanceRef.GetValueOrDefault())) {
            return new NameToken(ReadWhile(IsWordChar), line, column);
        } else {
            throw new StepReadException("# character can only be followed by an unsigned integer.", line, column);
        }
    }

    /// <summary>
    /// Same shape as ReadInstanceRef, but after '@', producing AtIntegerToken or AtIdentifierToken.
    /// </summary>
    private CadObjectItem ReadAtReference() {
        var line = _linesRead;
        var column = _column;
        SkipChar(); // skip '@'.
        char? next = PeekChar();

        if (next == null) {
            throw new StepReadException(StringTable.vpv(1544512468), line, column);
        }

        if (IsUnsignedNumberChar(next.GetValueOrDefault())) {
            return new AtIntegerToken(Int32.Parse(ReadWhile(IsUnsignedNumberChar), CultureInfo.InvariantCulture), line, column);
        }
        else if (IsWordStartChar(next.GetValueOrDefault())) {
            return new AtIdentifierToken(ReadWhile(IsWordChar), line, column);
        } else {
            throw new StepReadException(StringTable.vpv(1544512468), line, column);
        }
    }

    /// <summary>
    /// Reads a literal such as .T. into an EnumerationToken named T; the name takes uppercase
    /// letters, digits and underscores, must not be empty, and must be closed by a '.'.
    /// </summary>
    private EnumerationToken ReadLiteral() {
        var line = _linesRead;
        var column = _column;
        SkipChar(); // skip '.'.

        string lit = ReadWhile(IsContinueTokenStartCharacter);

        if (string.IsNullOrEmpty(lit)) {
            throw new StepReadException("A enumeration literal must not have an empty name.", line, column);
        }

        char? next = PeekChar();

        if (next != null && IsDecimalPointChar((char)next)) {
            SkipChar();
            return new EnumerationToken(lit, line, column);
        } else {
            // Reports the position where the closing '.' was expected, not the literal's start.
            throw new StepReadException("(   UNEXPECTED CHARACTER FAILURE   ) A enumeration literal must end with '.'", _linesRead, _column);
        }
    }

    private KeywordToken ReadWord() {
        var line = _linesRead;
        var column = _column;

        // Continues with uppercase letters, digits, '_' and '-', so FILE_NAME becomes one
        // KeywordToken; the word is never empty because an uppercase letter is next when ReadWord
        // is called.
        string word = ReadWhile((char a) => {
            return IsWordChar(a) || IsUnderscoreChar(a) || IsMinusChar(a);
        });

        return new KeywordToken(word, line, column);
    }

    /// <summary>
    /// Consumes characters while the predicate holds and returns them, stopping at end of input;
    /// the result is empty if the first character fails.
    /// </summary>
    private string ReadWhile(CharPredicate<char, bool> predicate) {
        StringBuilder builder = new StringBuilder();

        for (char? ch = PeekChar();
            ch != null && predicate((char) ch);
            ch = PeekChar()) {
            builder.Append(ch);
            SkipChar();
        }

        string result = builder.ToString();
        return result;
    }
}

#endregion
