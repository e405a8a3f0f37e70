/// <summary>
/// Creates a Hashtable whose keys compare without regard to case, so "Width" and "width" share one
/// entry.
/// </summary>
internal static class TableFactory
{
    public static System.Collections.IDictionary CreateTable()
    {
        return System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
    }
}
