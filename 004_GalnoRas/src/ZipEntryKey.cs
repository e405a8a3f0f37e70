/*
 * Identifies one archive entry by its path, size and modification time, and keeps the underlying
 * archive entry alongside. The folder, root and name queries are delegated to the path. Equality
 * uses path, size and time, while ordering uses the path alone. ToString renders a short label for
 * the root, a folder or a file.
 */
using System;
using System.Diagnostics;
using Aspose.Zip;

internal sealed class ZipEntryKey : IEquatable<ZipEntryKey>, IComparable<ZipEntryKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ResourcePath2 path;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ulong size;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DateTime modifiedTime;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IArchiveFileEntry archiveEntry;

    /// <summary>
    /// Builds the Root key with the root path, zero size, no archive entry and a modification time
    /// of DateTime.MinValue. Because of that time, HasModifiedTime is false for Root.
    /// </summary>
    private ZipEntryKey()
    {
        path = ResourcePath2.Root;
    }

    internal ZipEntryKey(string name, ulong size, DateTime modifiedTime, bool isFolder, IArchiveFileEntry archiveEntry)
    {
        path = new ResourcePath2(name, isFolder);
        this.size = size;
        this.modifiedTime = modifiedTime;
        this.archiveEntry = archiveEntry;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ZipEntryKey Root = new ZipEntryKey();

    public bool IsRoot()
    {
        return path.IsRoot();
    }

    public string GetName()
    {
        return path.PathText();
    }

    public ResourcePath2 GetEntryName()
    {
        return path;
    }

    public bool IsFolder()
    {
        return path.IsFolder();
    }

    public bool IsEncrypted()
    {
        return path.IsFile();
    }

    public DateTime GetModifiedTime()
    {
        return modifiedTime;
    }

    /// <summary>
    /// A time of DateTime.MinValue, the default for the field, means no time was recorded.
    /// </summary>
    public bool HasModifiedTime()
    {
        return modifiedTime != DateTime.MinValue;
    }

    public ulong GetSize()
    {
        return size;
    }

    public IArchiveFileEntry GetArchiveEntry()
    {
        return archiveEntry;
    }

    /// <summary>
    /// The root check comes first so Root prints ROOT. For example, a 12-byte file named a.txt
    /// prints File 'a.txt' - 12 bytes.
    /// </summary>
    public override string ToString()
    {
        if (IsRoot())
        {
            return "ROOT";
        }
        if (IsFolder())
        {
            return string.Format("Folder '{0}'", GetName());
        }
        return string.Format("File '{0}' - {1} bytes", GetName(), GetSize());
    }

    /// <summary>
    /// The archive entry is not compared, so two keys with the same path, size and time are equal
    /// even if they come from different entries.
    /// </summary>
    public bool Equals(ZipEntryKey other)
    {
        return path == other.path && size == other.size && modifiedTime == other.modifiedTime;
    }

    public int CompareTo(ZipEntryKey other)
    {
        return path.CompareTo(other.path);
    }
}
