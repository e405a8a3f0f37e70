// Look-ups by number into the library's encrypted string resource, which the tree does not hold: written only so that
// their callers compile; they decode nothing and hold no text.
internal static partial class StringTable
{
    internal static string cgza(int id)
    {
        return null;
    }

    internal static string Get(int id)
    {
        return null;
    }

    internal static string Decode(int id)
    {
        return null;
    }
}

internal static partial class StringTable2
{
    internal static string Lookup(int id)
    {
        return null;
    }
}

internal static partial class iEb
{
    internal static string i(int id)
    {
        return null;
    }
}
