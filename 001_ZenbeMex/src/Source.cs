/*
 * Reads a stream as chunks ending at a line break, one chunk per ReadNextSentence call, and stops
 * at stream position 1024. While reading it counts characters not extended in the encoding's code
 * page and totals the lengths of runs over 160 characters. Each call first moves the previous
 * chunk and ending set into _text and _emissions, so those lag one call behind _nextChunk and
 * _nextEmissions.
 */
using System;

internal sealed class Source
{
    private readonly DocumentStream _stream;
    private string _text;
    private string _nextChunk;
    private UniqueSet<EndKind> _nextEmissions;
    private UniqueSet<EndKind> _emissions;
    private int _unusualCharCount;
    private int _lastLineLength;
    private int _longLinesCount;

    internal Source(DocumentStream stream)
    {
        _stream = stream;
    }

    internal static bool AnyMarkedSentence(UniqueSet<EndKind> endings)
    {
        foreach (EndKind ending in endings)
        {
            if (IsMarked(ending))
                return true;
        }

        return false;
    }

    internal bool ReadNextSentence()
    {
        _text = _nextChunk;
        _emissions = _nextEmissions;
        // A fresh ending set starts for the chunk about to be read; nothing in this class adds to
        // it.
        _nextEmissions = new UniqueSet<EndKind>();

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        while (CanRead())
        {
            char c = _stream.ReadChar();
            // The run length resets only after '.', '!' or '?' followed by whitespace or end of
            // input, not at newline characters. A run of 200 adds 200 to the total, while a run of
            // 160 adds nothing.
            if (IsEndOfLine())
            {
                if (_lastLineLength > 160)
                {
                    _longLinesCount += _lastLineLength;
                }

                _lastLineLength = 0;
            }
            else
            {
                _lastLineLength++;
            }

            // Counts characters TextCharHelper treats as extended in general but not under the
            // stream encoding's code page.
            if (TextCharHelper.IsExtended(c) && !TextCharHelper.IsExtended(c, GetEncoding().CodePage))
            {
                _unusualCharCount++;
            }

            switch (c)
            {
                // '\r' ends the chunk as '\n' and consumes a directly following '\n', so a CRLF
                // pair gives one break and a lone CR still ends the chunk.
                case '\r':
                    builder.Append('\n');
                    this.LookAheadForEOL('\n');
                    _nextChunk = builder.ToString();
                    return true;
                case '\n':
                    builder.Append('\n');
                    _nextChunk = builder.ToString();
                    return true;
                case '\t':
                    builder.Append(new string(' ', 4));
                    break;
                default:
                    builder.Append(c);
                    break;
            }
        }

        // At end of input or the 1024 limit, the partial chunk is kept; the method returns false
        // only when nothing was read.
        _nextChunk = builder.ToString();
        return _nextChunk.Length > 0;
    }

    private void LookAheadForEOL(char expected)
    {
        if (CanRead())
        {
            char c = _stream.ReadChar();
            if (expected != c)
            {
                // A non-matching character is pushed back so the next chunk starts with it.
                _stream.Unread();
            }
        }
    }

    internal string GetCurrentText()
    {
        return _nextChunk;
    }

    /// <summary>
    /// True before any chunk has moved into _text, or when the previous ending set holds Mandatory
    /// or MandatoryAtEnd.
    /// </summary>
    internal bool HasPendingSentences()
    {
        return IsRunText() || AnyMarkedSentence(_emissions);
    }

    internal bool IsNotAtEnd()
    {
        return _stream.HasBufferedChars();
    }

    internal UniqueSet<EndKind> GetCurrentSentences()
    {
        return _nextEmissions;
    }

    internal UniqueSet<EndKind> GetPreviousSentences()
    {
        return _emissions;
    }

    internal System.Text.Encoding GetEncoding()
    {
        return _stream.GetEncoding();
    }

    /// <summary>
    /// Capped at 1024, matching the read limit in CanRead.
    /// </summary>
    internal long GetBufferLength()
    {
        return Math.Min(_stream.GetBuffer().Length, 1024L);
    }

    internal int GetUnusualCharCount()
    {
        return _unusualCharCount;
    }

    internal int GetLongRunTotal()
    {
        // Includes the run still in progress when it is already over 160.
        int total = _longLinesCount;
        if (_lastLineLength > 160)
        {
            total += _lastLineLength;
        }

        return total;
    }

    private static bool IsMarked(EndKind ending)
    {
        return ending == EndKind.Mandatory ||
            ending == EndKind.MandatoryAtEnd;
    }

    private bool IsRunText()
    {
        return StringHelper.IsNullOrEmpty(_text);
    }

    private bool IsEndOfLine()
    {
        char last = _stream.GetLastChar();
        if (last != '.' && last != '!' && last != '?')
        {
            return false;
        }

        char next = _stream.PeekChar();
        // A '\0' peek may only mean the buffer is drained; a read followed by an unread sees the
        // real next character.
        if (next == '\0' && this.CanRead())
        {
            next = _stream.ReadChar();
            _stream.Unread();
        }

        return next == 0 || char.IsWhiteSpace(next);
    }

    private bool CanRead()
    {
        // Hard stop at position 1024. Otherwise an empty buffer is refilled once, and false is
        // returned only if the refill produced nothing.
        if (_stream.GetPosition() >= 1024)
        {
            return false;
        }

        if (!_stream.HasBufferedChars())
        {
            _stream.FillBuffer();
            if (!_stream.HasBufferedChars())
            {
                return false;
            }
        }

        return true;
    }
}
