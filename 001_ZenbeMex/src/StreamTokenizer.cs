/*
 * Splits a seekable byte stream into tokens held in a ByteBuffer3: backslash control words and
 * symbols, brace group starts and ends, and text with hex escapes. ReadEntry reads one token. For
 * one looked-up keyword it records a skip count from the parameter, and for another it skips that
 * many following tokens into a separate buffer. The count is pushed at each group start and popped
 * at the group end, so a change stays inside its group. Many paths step back one byte so the byte
 * is read again.
 */
using System;
using System.IO;
internal class StreamTokenizer {
    private readonly Stream stream;
    /// <summary>
    /// Tokens still to skip. Each text byte, hex escape, symbol or keyword read decrements it.
    /// </summary>
    private int skipRemaining;
    private bool skipping;
    /// <summary>
    /// Set after a keyword read as a continuation, so the next ReadToken rewinds over it by the
    /// length past keywordStart.
    /// </summary>
    private bool rewindPending;
    private bool lineBreakAfterKeyword;
    private int keywordStart;
    private ByteBuffer3 token = new ByteBuffer3();
    /// <summary>
    /// Used as the current token while skipping, so the token that started the skip stays intact.
    /// </summary>
    private readonly ByteBuffer3 skippedToken = new ByteBuffer3();
    private readonly IntStack skipCountStack = new IntStack();
    private int unicodeSkipCount = 1;
    protected StreamTokenizer(Stream stream) {
        this.stream = stream;
    }
    internal virtual void ReadEntry() {
        ReadToken();
        if (token.IsControlWord()) {
            string keyword = token.GetKeyword();
            // Any keyword other than the two looked-up ones returns with nothing more done.
            if (!(keyword == StringTable2.Lookup(-2076648344))) {
                if (!(keyword == StringTable2.Lookup(-2076744321))) {
                    return;
                }
            } else {
                unicodeSkipCount = token.GetParameter();
                return;
            }
            SkipUnicodeFallback();
        }
    }
    /// <summary>
    /// Reads raw bytes until the nesting returns to zero; depth is the number of groups already
    /// open. Example: depth 1 over a{b}c} goes to 2, then 1, then 0, and stops at the last brace.
    /// </summary>
    internal void SkipGroup(int depth) {
        bool running = true;
        bool escaped = false;
        while (running) {
            int c = ReadByte();
            switch (c) {
            case -1:
                token.SetType(ReadMode.EndOfStream);
                running = false;
                escaped = false;
                break;
            case 92:
                // Toggling lets a doubled backslash cancel itself, so a brace after an escaped
                // backslash still counts.
                escaped = !escaped;
                break;
            case 123:
                if (!escaped) {
                    depth++;
                }
                escaped = false;
                break;
            case 125:
                if (!escaped) {
                    depth--;
                }
                escaped = false;
                if (depth == 0) {
                    OnGroupEnd();
                    running = false;
                }
                break;
            default:
                escaped = false;
                break;
            }
        }
    }
    private void SkipUnicodeFallback() {
        if (unicodeSkipCount <= 0) {
            return;
        }
        ByteBuffer3 saved = token;
        token = skippedToken;
        BeginSkip();
        // A brace ends the skip early through OnGroupStart or OnGroupEnd, which also step back so
        // the brace is read again as its own token.
        while (skipRemaining > 0) {
            ReadToken();
        }
        EndSkip();
        token = saved;
    }
    private void ReadToken() {
        RestorePendingPosition();
        int c;
        do {
            c = ReadByte();
        } while (c == 10 || c == 13);
        switch (c) {
        case -1:
            token.SetType(ReadMode.EndOfStream);
            EndSkip();
            return;
        case 92:
            ReadControl();
            return;
        case 123:
            OnGroupStart();
            return;
        case 125:
            OnGroupEnd();
            return;
        }
        // The byte is put back so that ReadText or the keyword reader sees it.
        StepBack();
        if (lineBreakAfterKeyword && token.HasKeyword()) {
            ReadContinuationKeyword();
            return;
        }
        ReadText();
    }
    private void RestorePendingPosition() {
        if (rewindPending && token.HasKeyword()) {
            // Example: with keywordStart 2 and length 5, the position moves back 4 bytes, the
            // three keyword bytes and one more.
            stream.Position = stream.Position - (token.GetLength() - keywordStart) - 1L;
            token.SetHasKeyword(false);
        }
        rewindPending = false;
    }
    private void ReadContinuationKeyword() {
        token.Reset();
        keywordStart = token.GetLength();
        ReadKeyword(ReadByte());
        rewindPending = true;
    }
    private void ReadControl() {
        int c = ReadByte();
        switch (c) {
        case -1:
            token.SetType(ReadMode.EndOfStream);
            EndSkip();
            return;
        case 10:
        case 13:
            token.SetKeyword(StringTable2.Lookup(-2076630291));
            DecrementSkip();
            return;
        case 39:
            // Steps back over both the quote and the backslash, so ReadText parses the whole hex
            // escape.
            StepBack();
            StepBack();
            ReadText();
            return;
        case 42:
        case 45:
        case 58:
        case 92:
        case 95:
        case 123:
        case 124:
        case 125:
        case 126:
            ReadControlSymbol(c);
            return;
        default:
            ReadControlWord(c);
            return;
        }
    }
    private void OnGroupStart() {
        if (skipping) {
            EndSkip();
            StepBack();
            return;
        }
        token.SetType(ReadMode.GroupStart);
        // The count pushed here is restored in OnGroupEnd, where the Count check ignores an
        // unmatched closing brace.
        skipCountStack.Push(unicodeSkipCount);
    }
    private void OnGroupEnd() {
        if (skipping) {
            EndSkip();
            StepBack();
            return;
        }
        token.SetType(ReadMode.GroupEnd);
        if (skipCountStack.Count() > 0) {
            unicodeSkipCount = skipCountStack.Pop();
        }
    }
    private void ReadControlSymbol(int c) {
        token.SetType(ReadMode.Keyword);
        token.Append(92);
        token.Append(c);
        DecrementSkip();
    }
    private void ReadControlWord(int c) {
        token.SetType(ReadMode.Keyword);
        token.Append(92);
        ReadKeyword(c);
    }
    private void ReadKeyword(int c) {
        for (; StringHelper.IsValid(c); c = ReadByte()) {
            token.Append(c);
        }
        int nameLength = token.GetLength();
        if (c == 45) {
            token.Append(c);
            c = ReadByte();
        }
        lineBreakAfterKeyword = false;
        // The code reads past the CR only to test for LF, then steps back, so the CR stays the
        // current byte.
        if (c == 13) {
            if (ReadByte() == 10) {
                lineBreakAfterKeyword = true;
            }
            StepBack();
        }
        int previous = c;
        // Gathers digits and dots, keeping a dot only when a digit follows it. Example: fs24.5
        // yields the parameter 24.5; with 12.x the trailing dot is stepped back over and read
        // again.
        for (; StringHelper.IsDigit(c) || c == 46; c = ReadByte()) {
            if (c != 46) {
                if (previous == 46) {
                    token.Append(46);
                }
                token.Append(c);
            }
            previous = c;
        }
        if (previous == 46) {
            StepBack();
            c = 46;
        }
        // A space delimiter is consumed; any other byte is stepped back so that it starts the next
        // token.
        if (c != 32 && c != -1) {
            StepBack();
        }
        token.SetParameterLength(token.GetLength() - nameLength);
        if (token.GetKeyword() == StringTable2.Lookup(-2076633665)) {
            ReadBinaryData();
        }
        DecrementSkip();
    }
    private void ReadBinaryData() {
        int length = token.GetParameter();
        // Lengths that are negative or longer than the bytes left in the stream are rejected
        // before allocation.
        if (length < 0 || length > stream.Length - stream.Position) {
            throw new InvalidDataException();
        }
        token.SetData(new byte[length]);
        StreamUtil.ReadExactly(stream, token.GetData(), 0, length);
    }
    private void ReadText() {
        token.SetType(ReadMode.Text);
        // Without skipping, text runs until a brace, a control or the end of the stream. While
        // skipping, it stops once the remaining count reaches zero.
        while (!skipping || skipRemaining > 0) {
            int c = ReadByte();
            switch (c) {
            case -1:
                EndSkip();
                return;
            case 10:
            case 13:
                continue;
            case 92:
                c = ReadByte();
                switch (c) {
                case -1:
                    EndSkip();
                    return;
                case 39: {
                    char high = (char)ReadByte();
                    char low = (char)ReadByte();
                    int value = ParseHexByte(high, low);
                    token.Append(value);
                    DecrementSkip();
                    continue;
                }
                // An escaped backslash or brace is kept as a literal and ends the text token.
                case 92:
                case 123:
                case 125:
                    token.Append(c);
                    return;
                default:
                    // Any other escape puts back both bytes, so they are read as a control next
                    // time.
                    StepBack();
                    StepBack();
                    return;
                }
            case 123:
            case 125:
                StepBack();
                return;
            default:
                token.Append(c);
                DecrementSkip();
                break;
            }
        }
    }
    /// <summary>
    /// Two valid hex digits give their value, so 4A gives 74. Otherwise an invalid digit counts as
    /// 0, and a result below 32 other than LF or CR becomes 95, so 0Z gives 95.
    /// </summary>
    private static int ParseHexByte(char high, char low) {
        int lowValue, value;
        if (StringHelper.IsHexDigit(high) && StringHelper.IsHexDigit(low)) {
            int highValue = StringHelper.HexValue(high);
            lowValue = StringHelper.HexValue(low);
            value = highValue << 4 | lowValue;
        } else {
            int highDigit = HexDigitValue(high);
            int lowDigit = HexDigitValue(low);
            value = highDigit << 4 | lowDigit;
            if (value < 32 && value != 10 && value != 13) {
                value = 95;
            }
        }
        return value;
    }
    private static int HexDigitValue(char c) {
        if (!StringHelper.IsHexDigit(c)) {
            return 0;
        }
        return StringHelper.HexValue(c);
    }
    private void BeginSkip() {
        skipRemaining = unicodeSkipCount;
        skipping = true;
    }
    private void EndSkip() {
        skipRemaining = 0;
        skipping = false;
    }
    private void DecrementSkip() {
        skipRemaining--;
    }
    private int ReadByte() {
        return stream.ReadByte();
    }
    private void StepBack() {
        stream.Position = stream.Position - 1L;
    }
    internal virtual ByteBuffer3 CurrentBuffer() {
        return token;
    }
    internal Stream GetBaseStream() {
        return stream;
    }
}
