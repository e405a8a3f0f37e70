using System.Collections;

internal static class CollectionFactory
{
    /// <summary>
    /// Creates a CaseInsensitive Hashtable.
    /// </summary>
    public static IDictionary CreateCaseInsensitiveTable()
    {
        // Keys that differ only in letter case map to the same entry.
        return System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
    }
}
