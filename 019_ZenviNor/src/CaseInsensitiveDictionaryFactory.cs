/*
 * Returns a new Hashtable whose keys compare without regard to case.
 */
using System.Collections;
using System.Collections.Specialized;

internal static class CaseInsensitiveDictionaryFactory
{
    public static IDictionary CreateCaseInsensitiveTable()
    {
        return CollectionsUtil.CreateCaseInsensitiveHashtable();
    }
}
