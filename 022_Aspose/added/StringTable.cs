// Stand-in for the library's string table: its text is encrypted in a resource the tree does not hold. Written only so
// that its callers compile: it decodes nothing and holds no text.
internal static partial class StringTable
{
    internal static string DecodeString(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string Get(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string GetString(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string szd(int id)
    {
        throw new System.NotSupportedException();
    }
}
