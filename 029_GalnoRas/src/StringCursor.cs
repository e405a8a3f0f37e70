using System;

internal sealed class StringCursor : IHasTarget
{
    private readonly string source;
    private readonly int start;
    private int position;

    internal StringCursor(string text, int index)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException("Input string cannot be empty or null.", nameof(text));
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Index cannot be negative.");
        }

        // The index must point at a real character, so a new cursor is never at the end.
        if (index >= text.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Index cannot be greater than or equal to the length of the input string.");
        }

        source = text;
        checked
        {
            start = (position = index);
        }
    }

    internal StringCursor(string text)
        : this(text, 0)
    {
    }

    public StringSlice GetTarget()
    {
        return StringSlice.CreateFrom(source, start);
    }

    internal int Start()
    {
        return start;
    }

    internal string Source()
    {
        return source;
    }

    public bool AtStart()
    {
        return position == start;
    }

    public bool AtEnd()
    {
        return position == source.Length;
    }

    public int PreviousIndex()
    {
        if (AtStart())
        {
            return -1;
        }

        return position - 1;
    }

    public int CurrentIndex()
    {
        if (AtEnd())
        {
            return -1;
        }

        return position;
    }

    /// <summary>
    /// At the end this equals source.Length - start, which is the same value as position - start,
    /// since position is then the length.
    /// </summary>
    public int TokenLength()
    {
        if (AtStart())
        {
            return 0;
        }

        checked
        {
            if (AtEnd())
            {
                return source.Length - start;
            }

            return position - start;
        }
    }

    internal char Read()
    {
        if (AtEnd())
        {
            return '\uffff';
        }

        char result = source[position++];
        checked
        {
            return result;
        }
    }

    /// <summary>
    /// Steps past the end stop at the end. Returns true only if characters remain; for example, in
    /// "abcdef" at position 4, Skip(5) moves to 6 and returns false.
    /// </summary>
    internal bool Skip(int steps)
    {
        if (steps < 0)
        {
            throw new ArgumentOutOfRangeException("Steps cannot be a negative number.");
        }

        if (AtEnd())
        {
            return false;
        }

        checked
        {
            if (steps > source.Length - position)
            {
                position = source.Length;
            }
            else
            {
                position += steps;
            }

            return !AtEnd();
        }
    }

    internal char Peek()
    {
        checked
        {
            if (AtEnd())
            {
                return '\uffff';
            }

            int num = position;
            return source[num];
        }
    }

    internal char PeekAt(int offset)
    {
        checked
        {
            if (offset == 0)
            {
                return Previous();
            }

            if (offset < 0)
            {
                if (AtStart() || TokenLength() + offset < 1)
                {
                    return '\0';
                }

                return source[PreviousIndex() + offset];
            }

            // At the start nothing has been read yet, so start - 1 stands for the last read index
            // and offset 1 gives the character at start.
            int num = AtStart() ? (start - 1) : PreviousIndex();
            if (AtEnd() || num + offset >= source.Length)
            {
                return '\uffff';
            }

            return source[num + offset];
        }
    }

    internal char Previous()
    {
        if (AtStart())
        {
            return '\0';
        }

        checked
        {
            return source[position - 1];
        }
    }

    /// <summary>
    /// Moves back without passing start and returns how many steps were actually taken; for
    /// example, with start 2 and position 4, Rewind(5) moves to 2 and returns 2.
    /// </summary>
    internal int Rewind(int steps)
    {
        if (steps < 0)
        {
            throw new ArgumentOutOfRangeException("Steps cannot be a negative number.");
        }

        if (steps == 0 || AtStart())
        {
            return 0;
        }

        checked
        {
            int num;
            try
            {
                num = position;
            }
            finally
            {
                int num2 = position - steps;
                if (num2 < start)
                {
                    num2 = start;
                }

                position = num2;
            }

            return num - position;
        }
    }

    public string ReadRest()
    {
        if (AtEnd())
        {
            return string.Empty;
        }

        checked
        {
            string result = source.Substring(position);
            position = source.Length;
            return result;
        }
    }

    /// <summary>
    /// The search is ordinal and begins at the current position. If the text is not found, the
    /// cursor moves to the end and returns false. If it is found, the cursor stops on the match, or
    /// just after it when moveAfter is true.
    /// </summary>
    public bool SeekTo(string value, bool moveAfter)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException("Text to search for cannot be empty or null.", nameof(value));
        }

        if (AtEnd())
        {
            return false;
        }

        checked
        {
            int num = source.IndexOf(value, position, StringComparison.Ordinal);
            if (num == -1)
            {
                position = source.Length;
                return false;
            }

            if (moveAfter)
            {
                position = num + value.Length;
                return true;
            }

            position = num;
            return true;
        }
    }
}
