/*
 * Looks up package entries by path in root, and resolves ids through a KeyedEntryTable to paths
 * relative to a source entry. FindEntry and FindRelative return null when nothing matches, while
 * GetEntry and GetRelative throw InvalidOperationException instead. FindRelative joins the
 * source's base path to the location found for the id through CombinePath. MakeRelativePath builds
 * the reverse form, and GetParentPath cuts a path back to its folder.
 */
using System;

internal abstract class PathResolverBase
{
    protected EntryStreamCollection root;

    protected ArchiveWriter2 archiveWriter;

    /// <summary>
    /// Id table used by FindRelative when no source entry is given.
    /// </summary>
    private readonly KeyedEntryTable rootScope = new KeyedEntryTable("");

    public EntryStreamCollection GetRoot()
    {
        return root;
    }

    public void SetRoot(EntryStreamCollection value)
    {
        root = value;
    }

    public KeyedEntryTable GetRootScope()
    {
        return rootScope;
    }

    public PackageEntry2 FindEntry(string path)
    {
        return root[path];
    }

    public PackageEntry2 GetEntry(string path)
    {
        PackageEntry2 entry = FindEntry(path);
        if (entry == null)
            throw new InvalidOperationException("Node \"" + path + "\" does not exist.");
        return entry;
    }

    public PackageEntry2 FindRelative(PackageEntry2 source, string id)
    {
        // With a source entry, both the id table and the base path come from that entry. Without
        // one, the root scope and an empty base path are used.
        KeyedEntryTable table = (source != null) ? source.bdge() : rootScope;
        string basePath = (source != null) ? source.bdga() : "";
        ConnectionInfo info = table.FindByValue(id);
        if (info != null)
            return GetEntry(CombinePath(basePath, info.GetLocation()));
        return null;
    }

    public PackageEntry2 GetRelative(PackageEntry2 source, string id)
    {
        PackageEntry2 entry = FindRelative(source, id);
        if (entry == null)
            throw new InvalidOperationException("Node \"" + id + StringPool.Lookup(-187750150));
        return entry;
    }

    /// <summary>
    /// Keeps the leading part the two paths share up to the last '/' in it, adds "../" for each '/'
    /// left in fromPath, then appends the rest of toPath. For "a/b/c.xml" to "a/d/e.xml" the shared
    /// part is "a/", giving "../d/e.xml".
    /// </summary>
    public static string MakeRelativePath(string fromPath, string toPath)
    {
        if (!toPath.StartsWith(""))
            return toPath;
        int length = System.Math.Min(fromPath.Length, toPath.Length);
        int lastSlash = -1;
        int i;
        for (i = 0; i < length; i++)
        {
            char c = fromPath[i];
            if (c == '/')
                lastSlash = i;
            if (c != toPath[i])
                break;
        }

        i = lastSlash + 1;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int j = i; j < fromPath.Length; j++)
        {
            char c2 = fromPath[j];
            if (c2 == '/')
                stringBuilder.Append("../");
        }

        stringBuilder.Append(toPath, i, toPath.Length - i);
        return stringBuilder.ToString();
    }

    public static string CombinePath(string basePath, string relativePath)
    {
        if (relativePath.StartsWith(""))
            return relativePath;
        if (IoUtil.EqualsIgnoreCase(relativePath, StringPool.Lookup(-187854747)))
            return string.Empty;
        string text = GetParentPath(basePath);
        int i = 0;
        int j;
        // Starts from the folder of basePath and moves up one level for each "../", appending any
        // text found between them. For the base "a/b/c.xml" and "../d/e.xml", the folder is
        // "a/b/", one "../" gives "a/", and the rest gives "a/d/e.xml".
        for (; ; i = j + 3)
        {
            j = relativePath.IndexOf("../", i);
            if (j < i)
                break;
            if (j > i)
                text += relativePath.Substring(i, j - i);
            text = GetParentPath(text);
        }

        text += relativePath.Substring(i, relativePath.Length - i);
        return text;
    }

    /// <summary>
    /// Returns the path up to and including its last '/' that is not the final character, or an
    /// empty string if there is none. For example, "a/b/c.xml" gives "a/b/" and "a/b/" gives "a/".
    /// </summary>
    private static string GetParentPath(string path)
    {
        if (!IoUtil.IsNotNullOrEmpty(path))
            return path;
        if (path == "")
            return path;
        int last = path.Length - 1;
        for (int i = last; i >= 0; i--)
        {
            char c = path[i];
            if (c != '/')
                continue;
            if (i >= last)
                continue;
            return path.Substring(0, i + 1);
        }

        return string.Empty;
    }
}
