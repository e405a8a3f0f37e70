/*
 * Keeps a collection of package parts and a root entry collection, links parts to entries, and
 * resolves relative part paths. ResolveRelations walks every stored part. Parts whose dlmp matches
 * a fixed value load into the root collection, but only when stripping two derived patterns from
 * their path leaves the root string. Other parts with a file name get a companion path built from
 * that name, and the companion's entries load into the part's own collection. LoadRelations adds
 * an entry only when its target has content. Lookups go from an owner part, or from the root when
 * it is null, through its entries to a path that ResolvePath combines with the owner's directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal abstract class PackagePartRegistry
{
    private readonly iqq m_rels;

    /// <summary>
    /// Root entry collection, used whenever an owner part is null.
    /// </summary>
    private readonly ItemCollection2 m_root = new ItemCollection2(StringTable.cgza(1247108831));

    protected PackagePartRegistry()
    {
        m_rels = new iqq();
    }

    protected PackagePartRegistry(IComparer<string> comparer)
    {
        m_rels = new iqq(comparer);
    }

    private static readonly string m_relRootFileName = string.Format(StringTable.cgza(1247108823), StringTable.cgza(1247107915));

    private static readonly string m_relFilePattern = string.Format(StringTable.cgza(1247108812), StringTable.cgza(1247108831), StringTable.cgza(1247107915));

    private static readonly string m_relRootPatternForFilePath = string.Format(StringTable.cgza(1247108798), StringTable.cgza(1247107915), StringTable.cgza(1247108831));

    internal void ResolveRelations()
    {
        foreach (PackageFolder rl in m_rels)
        {
            string relFilePath = Path.GetFileName(rl.dlmq());
            if (rl.dlmp() == StringTable.cgza(1247107915))
            {
                // Both derived patterns are removed from the path. Only a leftover equal to the
                // fixed root string sends this part's entries to the root collection.
                if (rl.dlmq().Replace(m_relFilePattern, string.Empty).Replace(m_relRootFileName, string.Empty) ==
                    StringTable.cgza(1247108831))
                    LoadRelations(rl, m_root);
                continue;
            }
            if (TextUtilities.HasContent(relFilePath))
            {
                // Replace rewrites every occurrence of the file name, including one that also
                // appears as a directory, to form the companion path. When ccee accepts that path,
                // the companion part is fetched and its entries go into this part's collection.
                string relFilePattern = rl.dlmq().Replace(relFilePath, m_relRootPatternForFilePath + relFilePath + m_relRootFileName);
                if (m_rels.ccee(relFilePattern))
                    LoadRelations(GetPartOrThrow(relFilePattern), rl.dlmu());
            }
        }
    }

    private static void LoadRelations(PackageFolder rl, ItemCollection2 rels)
    {
        BibliographyReader reader = new BibliographyReader(rl.dlms());
        // The loop runs while aaux accepts the fixed name. Attributes of a matching element may
        // come in any order, and a missing one leaves its value null. targetExt is true only for
        // one exact value. Other elements are skipped with aauy.
        while (reader.aaux(StringTable.cgza(1247108709)))
        {
            if (reader.aavj() == StringTable.cgza(1247108776))
            {
                string el;
                string id = null;
                string type = null;
                string target = null;
                bool targetExt = false;
                while (reader.aavb())
                {
                    el = reader.aavj();
                    if (el == StringTable.cgza(1247030359))
                        id = reader.aavm();
                    else if (el == StringTable.cgza(1247108765))
                        type = reader.aavm();
                    else if (el == StringTable.cgza(1247108746))
                        target = reader.aavm();
                    else if (el == StringTable.cgza(1247108741))
                        targetExt = reader.aavm() == StringTable.cgza(1247108724);
                }
                if (TextUtilities.HasContent(target))
                    rels.bijm(id, type, target, targetExt);
            }
            else
                reader.aauy();
        }
    }

    public iqq GetParts()
    {
        return m_rels;
    }

    public ItemCollection2 GetRootRelations()
    {
        return m_root;
    }

    public PackageFolder FindPart(string key)
    {
        return m_rels[key];
    }

    public PackageFolder GetPartOrThrow(string key)
    {
        // A null result counts as missing and raises InvalidOperationException naming the key.
        PackageFolder part = FindPart(key);
        if (part == null)
            throw new InvalidOperationException(string.Format(StringTable.cgza(1247108681), key));
        return part;
    }

    public PackageFolder FindTargetPart(PackageFolder ownerRel, string rel)
    {
        // A null owner means the root collection with the root string as base path. Otherwise the
        // owner's collection and its dlmq path are used. Null is returned when bijo finds no entry
        // for rel.
        ItemCollection2 rels = ownerRel == null ? m_root : ownerRel.dlmu();
        string keyPattern = ownerRel == null ? StringTable.cgza(1247108831) : ownerRel.dlmq();
        ItemEntry relFromRels = rels.bijo(rel);
        if (relFromRels != null)
            return FindPart(ResolvePath(keyPattern, relFromRels.ctji()));
        return null;
    }

    public PackageFolder GetTargetPartOrThrow(PackageFolder ownerRel, string rel)
    {
        PackageFolder part = FindTargetPart(ownerRel, rel);
        if (part == null)
            throw new InvalidOperationException(string.Format(StringTable.cgza(1247108651), rel));
        return part;
    }

    /// <summary>
    /// Checks that a root relationship exists.
    /// </summary>
    public bool HasRootRelation(string path)
    {
        return m_root.bijo(path) != null;
    }

    /// <summary>
    /// Adds a file and related relationships to the package.
    /// </summary>
    public PackageFolder AddPart(PackageFolder ownerRel, string type, string target, string quickAccessTarget)
    {
        return AddPartWithName(ownerRel, type, target, quickAccessTarget, out _);
    }

    /// <summary>
    /// Adds a file and related relationships to the package.
    /// </summary>
    public PackageFolder AddPartWithName(PackageFolder ownerRel, string type, string target, string quickAccessTarget, out string id)
    {
        // With an owner, type is resolved against the owner's path before it becomes the part's
        // first field. The part is registered via ccee. An entry holding quickAccessTarget and the
        // part's path then goes into the owner's or root collection, and bijm's result becomes the
        // id.
        if (ownerRel != null)
            type = ResolvePath(ownerRel.dlmq(), type);
        PackageFolder rel = new PackageFolder(type, target);
        m_rels.ccee(rel);
        ItemCollection2 rels = ownerRel != null ? ownerRel.dlmu() : m_root;
        id = rels.bijm(quickAccessTarget, rel.dlmq(), false);
        return rel;
    }

    public virtual void Save(Stream stream)
    {
    }

    /// <summary>
    /// Gets fixup URI based on original URI.
    /// </summary>
    public static string MakeRelativePath(string valueOriginalUri, string valueRelativeUri)
    {
        // Only values starting with the root string are rewritten; others come back unchanged. The
        // last '/' inside the common prefix marks the shared directory. A '/' at the first
        // differing index still counts, because it is checked before the mismatch.
        if (!valueRelativeUri.StartsWith(StringTable.cgza(1247108831), StringComparison.Ordinal))
            return valueRelativeUri;
        int firstDirCharNo = 0;
        int dirCharsCount = Math.Min(valueOriginalUri.Length, valueRelativeUri.Length);
        for (int i = 0; i < dirCharsCount; i++)
        {
            if (valueOriginalUri[i] == '/')
                firstDirCharNo = i;
            if (valueOriginalUri[i] != valueRelativeUri[i])
                break;
        }
        int relativeDirCharNo = firstDirCharNo + 1;
        StringBuilder fixupUri = new StringBuilder();
        // Each '/' in the original after the shared directory adds one fixed segment. For example,
        // if the last shared '/' is at index 2 and the original has one more '/', one segment is
        // added and the relative value is appended from index 3 on.
        for (int i = relativeDirCharNo; i < valueOriginalUri.Length; i++)
            if (valueOriginalUri[i] == '/')
                fixupUri.Append(StringTable.cgza(1247108612));
        fixupUri.Append(valueRelativeUri, relativeDirCharNo, valueRelativeUri.Length - relativeDirCharNo);
        return fixupUri.ToString();
    }

    /// <summary>
    /// Normalizes path.
    /// </summary>
    /// <param name="pathPrefix">The path into which the relative path is to be concatenated.
    /// This path can be normalized with result of call method <see cref="GetNormalizedPath"/>.
    /// Should not be null.</param>
    /// <param name="path">The path to combine onto the prefix.</param>
    public static string ResolvePath(string pathPrefix, string path)
    {
        // Values starting with the root string are already absolute. One fixed value, compared
        // case-insensitively, yields an empty string.
        if (path.StartsWith(StringTable.cgza(1247108831), StringComparison.Ordinal))
            return path;
        if (TextUtilities.EqualsIgnoreCase(path, StringTable.cgza(1247108594)))
            return string.Empty;
        string absolutePath = GetNormalizedPath(pathPrefix);
        int prevFind = 0;
        while (true)
        {
            // IndexOf returns -1 when there are no more matches, which is below prevFind and ends
            // the loop. Each match appends the text before it, then GetNormalizedPath moves up one
            // directory. For example, a prefix of "a/b/c.xml" gives "a/b/", and a match at index 0
            // turns that into "a/" followed by path from index 3.
            int find = path.IndexOf(StringTable.cgza(1247108612), prevFind, StringComparison.Ordinal);
            if (find < prevFind)
                break;
            if (find > prevFind)
                absolutePath += path.Substring(prevFind, find - prevFind);
            absolutePath = GetNormalizedPath(absolutePath);
            prevFind = find + 3;
        }

        absolutePath += path.Substring(prevFind, path.Length - prevFind);
        return absolutePath;
    }

    /// <summary>
    /// Gets normalized path without file name.
    /// If path do not contains path delimiter then method return empty string.
    /// </summary>
    private static string GetNormalizedPath(string path)
    {
        // Null, empty and the root string itself return unchanged. Otherwise the text is kept up
        // to the last '/' that is not the final character: "a/b/c.xml" gives "a/b/", "a/b/" gives
        // "a/", and "abc" gives empty.
        if (!TextUtilities.HasContent(path))
            return path;
        if (path == StringTable.cgza(1247108831))
            return path;
        int len = path.Length - 1;
        for (int i = len; i >= 0; i--)
        {
            if (path[i] == '/' && i < len)
                return path.Substring(0, i + 1);
        }

        return string.Empty;
    }
}
