// Stand-in for the library's string table: its text is encrypted in a resource the tree does not hold. Written only so
// that its callers compile: it decodes nothing and holds no text.
internal static class StringDecoder
{
    internal static string DecodeString(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string GetString2(int id)
    {
        throw new System.NotSupportedException();
    }
}
