// Stand-in for the decoding half of the library's string table: its text is encrypted in a resource the tree does not
// hold. Written only so that its callers compile: it decodes nothing and holds no text. GetString also stands in
// src/SelneNo.8.2.cs (a cache over DecodeString, in a merged file that does not compile); should that file come in,
// this GetString goes.
internal static partial class StringTable
{
    internal static string GetString(int id)
    {
        throw new System.NotSupportedException();
    }

    internal static string DecodeString(int id, bool cache)
    {
        throw new System.NotSupportedException();
    }

    internal static string mxj(int id)
    {
        throw new System.NotSupportedException();
    }
}
