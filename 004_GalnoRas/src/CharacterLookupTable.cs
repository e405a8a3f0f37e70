/// <summary>
/// Maps characters in a contiguous range starting at firstChar to integers from an array indexed by
/// offset.
/// </summary>
internal sealed class CharacterLookupTable
{
    internal static readonly CharacterLookupTable FirstTable;

    internal static readonly CharacterLookupTable SecondTable;

    private readonly int[] values;
    private readonly char firstChar;

    private CharacterLookupTable(int[] values, char firstChar)
    {
        this.values = values;
        this.firstChar = firstChar;
    }

    internal int Lookup(char c)
    {
        // Characters below firstChar or past the end of the array map to 0. For example, with
        // firstChar 'a', the character 'c' reads values[2].
        if (c >= firstChar)
        {
            int b = c - firstChar;
            if (b < values.Length)
            {
                return values[b];
            }
        }
        return 0;
    }
}
