/*
 * Reads a string one character at a time through a five-slot window. Advance moves the window
 * forward, Current and Peek1 to Peek3 look into it, and Rewind steps back one place. ReadChar
 * turns form feeds, CR and CRLF into '\n' and returns '\0' once the text is used up, so '\0' marks
 * the end.
 */
using System;

internal sealed class LookaheadReader
{
    readonly string text;
    int position;
    readonly char[] buffer = new char[5];
    /// <summary>
    /// 1 while reading normally, 0 after Rewind; at 0, Current shows the previous character and the
    /// next Advance only restores 1.
    /// </summary>
    int current;

    internal LookaheadReader(string text)
    {
        this.text = text;
        current = 1;
        // Slots 0 and 1 stay '\0' until the first Advance shifts the first character into slot 1,
        // so Current returns '\0' before that call.
        for (var i = current + 1; i < buffer.Length; i++)
        {
            buffer[i] = ReadChar();
        }
    }

    internal bool Advance()
    {
        if (current < 1)
        {
            current++;
        }
        else
        {
            for (var i = 1; i < buffer.Length; i++)
            {
                buffer[i - 1] = buffer[i];
            }

            buffer[buffer.Length - 1] = ReadChar();
        }

        return buffer[current] != 0;
    }

    internal void Rewind()
    {
        if (current <= 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076431291));
        }

        current--;
    }

    internal bool IsAtEnd()
    {
        return Peek1() == 0;
    }

    internal char Current()
    {
        return buffer[current];
    }

    internal char Peek1()
    {
        return buffer[current + 1];
    }

    internal char Peek2()
    {
        return buffer[current + 2];
    }

    internal char Peek3()
    {
        return buffer[current + 3];
    }

    char ReadChar()
    {
        if (position >= text.Length)
        {
            return '\0';
        }

        var c = text[position];
        position++;
        switch (c)
        {
            case '\f':
                return '\n';

            case '\0':
                // Input NUL becomes U+FFFD so it cannot be mistaken for the end marker.
                return '\uFFFD';
        }

        if (c == '\r')
        {
            if (position < text.Length && text[position] == '\n')
            {
                position++;
            }

            return '\n';
        }

        return c;
    }
}
