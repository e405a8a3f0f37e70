/// <summary>
/// Loads lazy documents on demand and checks that the loaded document still has the same source
/// kind and key; a lazy document otherwise only gets Prepare called on it.
/// </summary>
internal static class DocumentHandles
{
    /// <summary>
    /// Lazy documents are loaded through the document itself, and others are returned unchanged, so
    /// the checks below can only fail for lazy input. On a mismatch this throws a plain
    /// System.Exception that quotes both values.
    /// </summary>
    public static GalnoRas.Search.Common.Document EnsureLoaded(GalnoRas.Search.Common.Document document)
    {
        GalnoRas.Search.Common.Document loaded = document.IsLazy ? document.__n469c3e733face37c2ff66971() : document;
        if (loaded.DocumentSourceKind != document.DocumentSourceKind)
        {
            string[] parts = new string[5];
            parts[0] = "The document source kind of the original lazy document (";
            parts[1] = document.DocumentSourceKind.ToString();
            parts[2] = ") does not match the loaded document source kind (";
            parts[3] = loaded.DocumentSourceKind.ToString();
            parts[4] = ").";
            throw new System.Exception(string.Concat(parts));
        }
        if (loaded.DocumentKey != document.DocumentKey)
        {
            throw new System.Exception("The document key of the original lazy document ('" + document.DocumentKey + "') does not match the loaded document key (" + loaded.DocumentKey + ").");
        }
        return loaded;
    }
    /// <summary>
    /// Calls Prepare only when IsLazy is true; non-lazy documents are left untouched.
    /// </summary>
    public static void ReleaseIfLazy(GalnoRas.Search.Common.Document document)
    {
        if (document.IsLazy)
        {
            document.Prepare();
        }
    }
}
