/*
 * Parses RTF from a TextSource2 and reports groups, control words and decoded text runs through
 * the inherited notifications. Parse reads one character at a time and tracks group depth. On each
 * opening brace it saves the skip count and code page, and the matching closing brace restores
 * them. HandleControlWord keeps the font-table and code page state, and handles the words that
 * insert a character by number or set how many characters to skip after it. Hex-escape bytes are
 * gathered and decoded together, and text is flushed before each brace and each reported word, so
 * listeners see content in document order.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class RtfReader : ListenerHost
{
    /// <summary>
    /// Saved skipCount and code page values, one pair per open group, popped at the matching
    /// closing brace.
    /// </summary>
    private readonly Stack skipCountStack = new Stack();
    private readonly Stack codePageStack = new Stack();
    /// <summary>
    /// Maps a font's full word name to the code page recorded for it, so that selecting the font
    /// later switches decoding.
    /// </summary>
    private readonly Hashtable fontCodePages = new Hashtable();
    /// <summary>
    /// Bytes from consecutive hex escapes that are waiting to be decoded as a unit.
    /// </summary>
    private readonly MemoryStream pendingBytes = new MemoryStream();
    /// <summary>
    /// Bytes ReadChar has fed to the decoder for the current character, also used in its error
    /// message.
    /// </summary>
    private readonly byte[] byteBuffer = new byte[8];
    private readonly char[] charBuffer = new char[1];
    private StringBuilder textBuffer;
    /// <summary>
    /// How many characters the character-by-number word skips after itself; it starts at 1 and is
    /// restored per group.
    /// </summary>
    private int skipCount;
    private int groupDepth;
    /// <summary>
    /// tokenIndex at the latest opening brace; when it still equals tokenIndex, the word being
    /// handled is the first in its group.
    /// </summary>
    private int groupStartToken;
    /// <summary>
    /// Count of handled control words; only the first four can set the document charset.
    /// </summary>
    private int tokenIndex;
    /// <summary>
    /// Group depth where the font table began, or -1 outside one.
    /// </summary>
    private int fontTableDepth;
    private string currentFont;
    /// <summary>
    /// Set when a group opens with one of the matched eight-character words and cleared when a font
    /// is defined; while set, font-table checks continue past a group's first word.
    /// </summary>
    private bool inDestination;
    private Encoding encoding;
    private Decoder decoder;

    internal RtfReader()
    {
    }

    internal RtfReader(params NestingTracker[] trackers)
        : base(trackers)
    {
    }

    /// <summary>
    /// Notifies opening, parses and closes the reader, and notifies a layout change only on
    /// success. A ChangeArgs exception is reported through NotifyDataChanged and rethrown.
    /// NotifyDisposing runs in every case.
    /// </summary>
    protected override void Dispatch(TextSource2 source)
    {
        NotifyOpening();
        try
        {
            TextReader reader = source.GetReader();
            try
            {
                Parse(reader);
            }
            finally
            {
                reader.Close();
            }

            NotifyLayoutChanged();
        }
        catch (ChangeArgs ex)
        {
            NotifyDataChanged(ex);
            throw;
        }
        finally
        {
            NotifyDisposing();
        }
    }

    /// <summary>
    /// All state is reset first so one instance can parse several inputs, and decoding starts with
    /// code page 1252. closedGroups counts closing braces for the end checks.
    /// </summary>
    private void Parse(TextReader reader)
    {
        textBuffer = new StringBuilder();
        skipCountStack.Clear();
        codePageStack.Clear();
        skipCount = 1;
        groupDepth = 0;
        groupStartToken = 0;
        tokenIndex = 0;
        fontTableDepth = -1;
        currentFont = null;
        inDestination = false;
        fontCodePages.Clear();
        pendingBytes.SetLength(0L);
        SetCodePage(1252);
        int closedGroups = 0;
        int current = Peek(reader, false);
        // True when the hex-escape branch has already read the next backslash while looking ahead,
        // so the backslash case must not read it again.
        bool backslashConsumed = false;
        while (current != -1)
        {
            int next = 0;
            bool hasNext = false;
            switch (current)
            {
                case 92:
                    if (!backslashConsumed)
                    {
                        reader.Read();
                    }

                    // A backslash at the end of input throws, because this peek is required.
                    switch (Peek(reader, true))
                    {
                        case 92:
                        case 123:
                        case 125:
                            textBuffer.Append(ReadChar(reader));
                            break;
                        // A backslash before a line break is reported as a pooled control word.
                        case 10:
                        case 13:
                            reader.Read();
                            HandleControlWord(reader, new VersionedName(StringPool.Lookup(-187774277)));
                            break;
                        // Two hex digits form one byte, which is queued rather than decoded at
                        // once.
                        case 39:
                            {
                                reader.Read();
                                char c = (char)ReadRequired(reader);
                                char c2 = (char)ReadRequired(reader);
                                if (!IsHexDigit(c))
                                {
                                    throw new InvalidEscapeException(StringFormatter.PrefixChar(c));
                                }

                                if (!IsHexDigit(c2))
                                {
                                    throw new InvalidEscapeException(StringFormatter.SuffixChar(c2));
                                }

                                int value = int.Parse(c + c2.ToString(), NumberStyles.HexNumber);
                                pendingBytes.WriteByte((byte)value);
                                // The character after the escape is peeked once, and hasNext makes
                                // the loop reuse it instead of peeking again.
                                next = Peek(reader, false);
                                hasNext = true;
                                // When another backslash and quote follow, the byte stays queued,
                                // so a multi-byte character split across escapes decodes as one
                                // char. Anything else flushes the queue first.
                                bool flush = true;
                                if (next == 92)
                                {
                                    reader.Read();
                                    backslashConsumed = true;
                                    if (Peek(reader, false) == 39)
                                    {
                                        flush = false;
                                    }
                                }

                                if (flush)
                                {
                                    FlushPendingBytes();
                                }

                                break;
                            }
                        // These punctuation symbols each form a one-character control word.
                        case 42:
                        case 45:
                        case 58:
                        case 95:
                        case 124:
                        case 126:
                            HandleControlWord(reader, new VersionedName($"{ReadChar(reader)}" ?? ""));
                            break;
                        // Anything else starts a named control word with an optional numeric
                        // parameter.
                        default:
                            ReadControlWord(reader);
                            break;
                    }

                    break;
                case 10:
                case 13:
                    reader.Read();
                    break;
                // A literal tab is reported as a pooled control word.
                case 9:
                    reader.Read();
                    HandleControlWord(reader, new VersionedName(StringPool.Lookup(-187774323)));
                    break;
                // Pending text belongs to the outer group, so it is flushed before the group
                // opens. The skip count and the current code page, or 0 without an encoding, are
                // saved for the closing brace.
                case 123:
                    reader.Read();
                    FlushText();
                    NotifyClosing();
                    groupStartToken = tokenIndex;
                    skipCountStack.Push(skipCount);
                    codePageStack.Push((encoding != null) ? encoding.CodePage : 0);
                    groupDepth++;
                    break;
                // Restores the values saved at the opening brace, and leaving the group that began
                // the font table ends font definitions. A closing brace with no open group throws.
                case 125:
                    reader.Read();
                    FlushText();
                    if (groupDepth > 0)
                    {
                        skipCount = (int)skipCountStack.Pop();
                        if (fontTableDepth == groupDepth)
                        {
                            fontTableDepth = -1;
                            currentFont = null;
                            inDestination = false;
                        }

                        SetCodePage((int)codePageStack.Pop());
                        groupDepth--;
                        NotifyRefresh();
                        closedGroups++;
                        break;
                    }

                    throw new UnbalancedGroupException(StringFormatter.GetBasePrefix());
                default:
                    textBuffer.Append(ReadChar(reader));
                    break;
            }

            // Once the first top-level group has closed and IsEnabled() is true, parsing stops
            // without reading further input.
            if (groupDepth == 0 && closedGroups > 0 && IsEnabled())
            {
                break;
            }

            if (hasNext)
            {
                current = next;
                continue;
            }

            current = Peek(reader, false);
            backslashConsumed = false;
        }

        // Remaining text is flushed, which throws if it lies outside every group. Groups still
        // open at the end throw, and so does input that had no group at all.
        FlushText();
        reader.Close();
        if (groupDepth > 0)
        {
            throw new UnbalancedGroupException(StringFormatter.GetBaseSuffix());
        }

        if (closedGroups == 0)
        {
            throw new MissingElementException(StringFormatter.GetAltPrefix());
        }

        textBuffer = null;
    }

    /// <summary>
    /// Reads letters as the name, then an optional '-' and digits as the parameter. A '-' is
    /// accepted only as the parameter's first character, and any other character ends the word. For
    /// example, "\li-360 x" gives the name "li" and the parameter "-360". One space after the word
    /// is its delimiter and is consumed, unless HandleControlWord has already read past it.
    /// </summary>
    private void ReadControlWord(TextReader reader)
    {
        StringBuilder stringBuilder = new StringBuilder();
        StringBuilder stringBuilder2 = null;
        bool readingName = true;
        bool done = false;
        int next = Peek(reader, true);
        while (!done)
        {
            if (readingName && IsLetter(next))
            {
                stringBuilder.Append(ReadChar(reader));
            }
            else if (IsDigit(next) || (next == 45 && stringBuilder2 == null))
            {
                readingName = false;
                if (stringBuilder2 == null)
                {
                    stringBuilder2 = new StringBuilder();
                }

                stringBuilder2.Append(ReadChar(reader));
            }
            else
            {
                done = true;
                bool consumed = HandleControlWord(reader, (stringBuilder2 != null && stringBuilder2.Length > 0) ? new VersionedName(stringBuilder.ToString(), stringBuilder2.ToString()) : new VersionedName(stringBuilder.ToString()));
                if (next == 32 && !consumed)
                {
                    reader.Read();
                }
            }

            if (!done)
            {
                next = Peek(reader, true);
            }
        }
    }

    private bool HandleControlWord(TextReader reader, VersionedName word)
    {
        // A control word outside every group is a syntax error.
        if (groupDepth == 0)
        {
            throw new SyntaxException(StringFormatter.AppendText(word.ToString()));
        }

        if (tokenIndex < 4)
        {
            ApplyCharset(word);
        }

        string text = word.GetBaseName();
        bool checkFontTable = inDestination;
        // For the first word in a group, an eight-character name that matches one of the pooled
        // names chosen by its second character sets inDestination. The first word is always
        // checked for font-table words.
        if (groupStartToken == tokenIndex)
        {
            if (text != null && text.Length == 8)
            {
                bool matched = false;
                switch (text[1])
                {
                    case 'b':
                        matched = text == StringPool.Lookup(-187774969) || text == StringPool.Lookup(-187774956);
                        break;
                    case 'd':
                        matched = text == StringPool.Lookup(-187774943) || text == StringPool.Lookup(-187774922);
                        break;
                    case 'h':
                        matched = text == StringPool.Lookup(-187774909) || text == StringPool.Lookup(-187774896);
                        break;
                    case 'l':
                        matched = text == StringPool.Lookup(-187774867) || text == StringPool.Lookup(-187774862);
                        break;
                }

                if (matched)
                {
                    inDestination = true;
                }
            }

            checkFontTable = true;
        }

        if (checkFontTable)
        {
            // While fontTableDepth is set, one pooled word records its full name (base name plus
            // parameter) as currentFont. Another pooled word records the current depth as
            // fontTableDepth.
            if (text == StringPool.Lookup(-187774875))
            {
                if (fontTableDepth > 0)
                {
                    currentFont = word.GetFullName();
                    inDestination = false;
                }
            }
            else if (text == StringPool.Lookup(-187774139))
            {
                fontTableDepth = groupDepth;
            }
        }

        // While a font is current, this word's parameter goes through CharsetToCodePage, and the
        // result is stored for that font and applied.
        if (currentFont != null && StringPool.Lookup(-187774747).Equals(text))
        {
            int codePage = NumberUtil.CharsetToCodePage(word.GetVersion());
            fontCodePages[currentFont] = codePage;
            SetCodePage(codePage);
        }

        // The font word seen later switches to the code page stored under its full name, if any.
        if (fontCodePages.Count > 0 && StringPool.Lookup(-187774875).Equals(text))
        {
            int? fontCodePage = (int?)fontCodePages[word.GetFullName()];
            if (fontCodePage.HasValue)
            {
                SetCodePage(fontCodePage.Value);
            }
        }

        bool result = false;
        // Appends the char numbered by the parameter; a negative value wraps, so -4064 gives
        // U+F020. It then consumes skipCount characters. Whitespace before the first one is not
        // counted, a hex escape or other backslash pair counts as one, and a brace stops skipping
        // unread. With skipCount 1, " ?" consumes both the space and the '?'. Returning true tells
        // ReadControlWord that the delimiter was already taken.
        if (text == StringPool.Lookup(-187773525))
        {
            char c = (char)word.GetVersion();
            textBuffer.Append(c);
            for (int i = 0; i < skipCount; i++)
            {
                switch (Peek(reader, true))
                {
                    case 32:
                    case 10:
                    case 13:
                        reader.Read();
                        result = true;
                        if (i == 0)
                        {
                            i--;
                        }

                        break;
                    case 92:
                        reader.Read();
                        result = true;
                        if (ReadRequired(reader) == 39)
                        {
                            ReadRequired(reader);
                            ReadRequired(reader);
                        }

                        break;
                    case 123:
                    case 125:
                        i = skipCount;
                        break;
                    default:
                        reader.Read();
                        result = true;
                        break;
                }
            }
        }
        else if (text == StringPool.Lookup(-187773517))
        {
            int count = word.GetVersion();
            if (count < 0 || count > 10)
            {
                throw new MalformedInputException(StringFormatter.AppendAltText(word.ToString()));
            }

            skipCount = count;
        }
        else
        {
            FlushText();
            NotifyInputChanged(word);
        }

        tokenIndex++;
        return result;
    }

    /// <summary>
    /// Four pooled words select fixed code pages (1252, 10000, 437, 850), and a fifth uses its
    /// parameter as the code page.
    /// </summary>
    private void ApplyCharset(VersionedName word)
    {
        string text = word.GetBaseName();
        if (text == StringPool.Lookup(-187773510))
        {
            SetCodePage(1252);
        }
        else if (text == StringPool.Lookup(-187773553))
        {
            SetCodePage(10000);
        }
        else if (text == StringPool.Lookup(-187773551))
        {
            SetCodePage(437);
        }
        else if (text == StringPool.Lookup(-187773544))
        {
            SetCodePage(850);
        }
        else if (text == StringPool.Lookup(-187773854))
        {
            SetCodePage(word.GetVersion());
        }
    }

    /// <summary>
    /// The encoding is replaced only when the code page changes, and 42 and 1252 both use
    /// NumberUtil.DefaultEncoding. A new encoding drops the old decoder along with any partial
    /// character it held. Encoding.GetEncoding throws for code pages the platform doesn't provide.
    /// </summary>
    private void SetCodePage(int codePage)
    {
        if (encoding == null || codePage != encoding.CodePage)
        {
            encoding = ((codePage == 42 || codePage == 1252) ? NumberUtil.DefaultEncoding : Encoding.GetEncoding(codePage));
            decoder = null;
        }

        if (decoder == null)
        {
            decoder = encoding.GetDecoder();
        }
    }

    /// <summary>
    /// Only ASCII letters count, so any other character ends a control word's name.
    /// </summary>
    private static bool IsLetter(int value)
    {
        if (value < 97 || value > 122)
        {
            if (value >= 65)
            {
                return value <= 90;
            }

            return false;
        }

        return true;
    }

    private static bool IsHexDigit(int value)
    {
        if ((value < 48 || value > 57) && (value < 97 || value > 102) && (value < 65 || value > 70))
        {
            return false;
        }

        return true;
    }

    private static bool IsDigit(int value)
    {
        if (value >= 48 && value <= 57)
        {
            return true;
        }

        return false;
    }

    private static int ReadRequired(TextReader reader)
    {
        int value = reader.Read();
        if (value == -1)
        {
            throw new MalformedInputException(StringFormatter.GetSecondaryPrefix());
        }

        return value;
    }

    /// <summary>
    /// Each input char is taken as one byte (its low 8 bits) and fed to the stateful decoder until
    /// a char comes out, so a lead byte pulls in the bytes after it. A result other than one byte
    /// in and one char out throws DecodingException listing the bytes read.
    /// </summary>
    private char ReadChar(TextReader reader)
    {
        bool completed = false;
        int count = 0;
        while (!completed)
        {
            byteBuffer[count] = (byte)ReadRequired(reader);
            count++;
            decoder.Convert(byteBuffer, count - 1, 1, charBuffer, 0, 1, flush: false, out var bytesUsed, out var charsUsed, out _);
            completed = charsUsed > 0;
            if (completed && (bytesUsed != 1 || charsUsed != 1))
            {
                throw new DecodingException(StringFormatter.FormatBytesHex(byteBuffer, count, encoding));
            }
        }

        return charBuffer[0];
    }

    /// <summary>
    /// Decodes the queued bytes with flush set, so no partial character is left in the decoder,
    /// appends the chars to the text and empties the queue.
    /// </summary>
    private void FlushPendingBytes()
    {
        long length = pendingBytes.Length;
        if (length > 0)
        {
            byte[] array = pendingBytes.ToArray();
            char[] array2 = new char[length];
            int num = 0;
            bool flag = false;
            while (!flag && num < array.Length)
            {
                decoder.Convert(array, num, array.Length - num, array2, 0, array2.Length, flush: true, out var _, out var charUsed, out flag);
                textBuffer.Append(array2, 0, charUsed);
                num += charUsed;
            }

            pendingBytes.SetLength(0L);
        }
    }

    /// <summary>
    /// With required set, end of input throws DecodingException; otherwise -1 is returned.
    /// </summary>
    private static int Peek(TextReader reader, bool required)
    {
        int value = reader.Peek();
        if (required && value == -1)
        {
            throw new DecodingException(StringFormatter.GetSeparator());
        }

        return value;
    }

    /// <summary>
    /// Text outside every group is a syntax error; otherwise the text is reported as one NodeArgs
    /// and the buffer is emptied.
    /// </summary>
    private void FlushText()
    {
        if (textBuffer.Length > 0)
        {
            if (groupDepth == 0)
            {
                throw new SyntaxException(StringFormatter.AppendSecondaryText(textBuffer.ToString()));
            }

            NotifyRangeChanged(new NodeArgs(textBuffer.ToString()));
            textBuffer.Remove(0, textBuffer.Length);
        }
    }
}
