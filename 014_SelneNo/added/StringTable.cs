// Stand-in for the decoding half of the library's string table: its text is encrypted in a resource the tree does not
// hold. Written only so that its callers compile: it decodes nothing and holds no text.
internal static partial class StringTable
{
    internal static string DecodeString(int id, bool cache)
    {
        throw new System.NotSupportedException();
    }

    internal static string mxj(int id)
    {
        throw new System.NotSupportedException();
    }
}
