/*
 * Holds three unrelated helpers: a collection of DataItem objects with a get-only indexer, static
 * platform flags with DPI and file-path lookups, and the PNG IEND chunk reader. PathHelper2
 * computes its flags once, at type load. ResolveExistingPath and NormalizePathCase combine those
 * flags with file-system checks to pick a path that exists.
 */
using System;
using System.Collections;

public sealed class ItemCollection3 : CollectionBase
{
    /// <summary>
    /// The constructor is internal, so only this assembly creates instances; AddItem is the typed
    /// way to add entries.
    /// </summary>
    internal ItemCollection3()
    {
    }

    public void AddItem(DataItem item)
    {
        base.List.Add(item);
    }

    public DataItem this[int index]
    {
        get
        {
            return (DataItem)base.List[index];
        }
    }
}

internal static class PathHelper2
{
    /// <summary>
    /// Each flag is computed once, at type initialization, from DefaultValues2.Empty().
    /// IsTypeLoadable is true when Type.GetType resolves the type name read from the resource
    /// string.
    /// </summary>
    public static readonly bool IsModeZero = DefaultValues2.Empty() == PlatformKind.headless;
    public static readonly bool IsModeOne = DefaultValues2.Empty() == PlatformKind.macos;
    public static readonly bool IsNotModeZero = !IsModeZero;
    public static readonly bool IsTypeLoadable = Type.GetType(ResourceStrings.GetString(-1405736174)) != (Type)null;

    public static float GetHorizontalDpi(System.Drawing.Image image)
    {
        float dpi = image.HorizontalResolution;
        // Resolutions below 0.01, such as 0, fall back to 96 dpi.
        if ((double)dpi < 0.01)
            dpi = 96f;
        return dpi;
    }

    public static float GetVerticalDpi(System.Drawing.Image image)
    {
        float dpi = image.VerticalResolution;
        if ((double)dpi < 0.01)
            dpi = 96f;
        return dpi;
    }

    private static string[] GetCandidatePaths(string path)
    {
        // The suffix is non-empty only in mode one. Each pass inserts the suffix before the
        // extension and then drops its last dotted part, so a suffix s gives img.s.png before
        // img.png. The plain path always comes last.
        string path1 = string.Empty;
        if (PathHelper2.IsModeOne)
            path1 += ResourceStrings.GetString(-1405741188);
        System.Collections.Generic.List<string> stringList = new System.Collections.Generic.List<string>();
        string extension = System.IO.Path.GetExtension(path);
        for (; path1.Length > 0; path1 = System.IO.Path.GetFileNameWithoutExtension(path1))
            stringList.Add(System.IO.Path.ChangeExtension(path, path1 + extension));
        stringList.Add(path);
        return stringList.ToArray();
    }

    public static string ResolveExistingPath(string path)
    {
        if (PathHelper2.IsModeOne)
            path = path.Replace('\\', '/');
        // The first candidate that exists wins. If none exist, the path is returned as given,
        // after any separator replacement.
        foreach (string candidate in PathHelper2.GetCandidatePaths(path))
        {
            if (System.IO.File.Exists(candidate))
                return candidate;
        }
        return path;
    }

    public static string NormalizePathCase(string path)
    {
        string match;
        return !PathHelper2.TryFindCaseInsensitive(path, out match) ? path : match;
    }

    private static bool TryFindCaseInsensitive(string path, out string match)
    {
        // The search runs only when the exact path is missing. Full names from GetFiles are
        // compared with ordinal ignore-case, and the first match is returned; otherwise the path
        // comes back unchanged.
        if (!string.IsNullOrEmpty(path) && !System.IO.File.Exists(path))
        {
            string directoryName = System.IO.Path.GetDirectoryName(path);
            if (System.IO.Directory.Exists(directoryName))
            {
                foreach (string file in System.IO.Directory.GetFiles(directoryName))
                {
                    if (string.Equals(file, path, StringComparison.OrdinalIgnoreCase))
                    {
                        match = file;
                        return true;
                    }
                }
            }
        }
        match = path;
        return false;
    }
}

internal sealed class TerminalNodeFactory : PngChunk
{
    public TerminalNodeFactory()
    {
    }

    public override NodeKind2 GetChunkType() => NodeKind2.IEND;

    protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
    {
        // IEND carries no data, so any non-zero length is rejected.
        if (length != 0)
            throw new EndOfStreamException(ResourceStrings.GetString(-1405871284));
        return new DefaultNode2();
    }
}
