// Stand-in for a second string table of the library, also encrypted in a resource the tree does not hold. Written only so
// that its callers compile: it decodes nothing and holds no text.
internal static class StringTable
{
    internal static string Get(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string GetString(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string buhs(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string bbie(int id)
    {
        throw new System.NotSupportedException();
    }
}
