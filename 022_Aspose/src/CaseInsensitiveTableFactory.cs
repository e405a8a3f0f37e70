using System.Collections;
using System.Collections.Specialized;

/// <summary>
/// Creates dictionaries with case-insensitive keys.
/// </summary>
internal static class CaseInsensitiveTableFactory
{
    public static IDictionary CreateCaseInsensitiveTable()
    {
        // Keys are compared without regard to case, so names that differ only in case share one
        // entry.
        return CollectionsUtil.CreateCaseInsensitiveHashtable();
    }
}
