// Stand-in for the library's second string table: its text is encrypted in a resource the tree does not hold. Written
// only so that its callers compile: it decodes nothing and holds no text.
internal static class ResourceDecoder
{
    internal static string GetString(int id)
    {
        throw new System.NotSupportedException();
    }
}
