/// <summary>
/// Narrows a sorted table of names character by character to find a matching entry.
/// </summary>
internal sealed class SortedStringCursor
{
    private ParameterTable table;
    private int min;
    private int max;
    /// <summary>
    /// d counts the characters already consumed. fault holds the index of the last name matched in
    /// full, or -1 when none was.
    /// </summary>
    private int d;
    private int fault;

    /// <summary>
    /// Initializes a new instance of the SortedStringCursor class.
    /// </summary>
    internal SortedStringCursor()
    {
        // Leaves no table set; Initialize must run before Advance.
        Reset();
    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    internal void Reset()
    {
        this.table = null;
        this.fault = -1;
    }

    /// <summary>
    /// Starts the search over the specified table.
    /// </summary>
    internal void Initialize(ParameterTable table)
    {
        this.table = table;
        this.min = 0;
        this.max = table.GetCount() - 1;
        this.d = 0;
    }

    /// <summary>
    /// Narrows the interval by the next character.
    /// </summary>
    /// <param name="character">The next character</param>
    /// <returns>Returns true when a name still matches, otherwise returns false</returns>
    internal bool Advance(char character)
    {
        // The lower bound is found first. The upper bound is then searched from that new lower
        // bound, so the interval only shrinks.
        this.min = Expand(this.min, this.max, this.d, character);
        this.max = Reduce(this.min, this.max, this.d, character);
        // Once the interval is a single name, that name must still match at position d or the
        // search fails.
        if (this.min == this.max)
        {
            if (Compare(this.min, this.d, character) != 0)
            {
                return false;
            }
        }

        // The name at the lower bound has been matched in full. A later Advance can overwrite this
        // with a longer name that has it as a prefix.
        if (this.d == this.table.GetName(this.min).Length - 1)
        {
            this.fault = this.min;
        }

        this.d++;
        return true;
    }

    /// <summary>
    /// Returns the lower bound of the interval
    /// </summary>
    private int Expand(int min, int max, int d, char character)
    {
        if (min == max)
        {
            return min;
        }

        int c = Compare(min, d, character);
        if (c == 0)
        {
            return min;
        }
        else if (c > 0)
        {
            return max;
        }

        // Here the name at min sorts below the character. The search returns the first index whose
        // character at d is not below it. Example: characters a,b,b,c at 0..3 and 'b' give 1.
        while (min < max - 1)
        {
            int middle = (min + max) / 2;
            c = Compare(middle, d, character);
            if (c < 0)
            {
                min = middle;
            }
            else
            {
                max = middle;
            }
        }

        return max;
    }

    /// <summary>
    /// Reduce interval
    /// </summary>
    private int Reduce(int min, int max, int d, char character)
    {
        if (min == max)
        {
            return max;
        }

        int c = Compare(max, d, character);
        if (c == 0)
        {
            return max;
        }
        else if (c < 0)
        {
            return min;
        }

        // This mirrors Expand: it returns the last index whose character at d is not above the
        // character. Example: a,b,b,c at 0..3 and 'b' give 2.
        while (min < max - 1)
        {
            int middle = (min + max) / 2;
            c = Compare(middle, d, character);
            if (c > 0)
            {
                max = middle;
            }
            else
            {
                min = middle;
            }
        }

        return min;
    }

    /// <summary>
    /// Compares the character of the name at position min and character value.
    /// <returns>Returns resulted difference</returns>
    /// </summary>
    private int Compare(int min, int d, char character)
    {
        string name = this.table.GetName(min);
        // A name too short to have position d sorts below every character. Example: at d = 2, "ab"
        // compares as -1, so it stays at the low end before "abc".
        if (d >= name.Length)
        {
            return -1;
        }

        // This is the difference of UTF-16 code units; callers use only its sign.
        return name[d] - character;
    }

    /// <summary>
    /// Gets a value indicating whether no table is set.
    /// </summary>
    internal bool IsUninitialized()
    {
        return this.table == null;
    }

    /// <summary>
    /// Gets a value indicating whether a name was matched.
    /// </summary>
    internal bool HasMatch()
    {
        return this.fault != -1;
    }

    /// <summary>
    /// Gets the length of the matched name.
    /// </summary>
    internal int CurrentLength()
    {
        return this.table.GetName(this.fault).Length;
    }

    /// <summary>
    /// Returns the value of the matched entry
    /// </summary>
    internal string CurrentString()
    {
        return this.table.GetValue(this.fault);
    }
}
