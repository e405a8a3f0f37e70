/*
 * Loads a package of path-named entries from a file or stream and can write them back as an
 * archive. Loading copies every entry into its own stream under a normalized path, then reads a
 * content-type part from those entries. It assigns each entry a type by exact path first and
 * extension second, before LoadAll runs. OpenEntry serves both that step and outside callers: it
 * looks for an exact name first, then joins numbered parts matched by a pattern in numeric order,
 * and finally falls back to a suffix match.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

internal sealed class ResourceArchive : ProjectItemLoader
{
    /// <summary>
    /// The file is opened read-only and closed right after Load, so entry data has already been
    /// copied out into the entry streams.
    /// </summary>
    public ResourceArchive(string path)
    {
        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            Load(stream);
        }
    }

    public ResourceArchive(Stream stream)
    {
        Load(stream);
    }

    /// <summary>
    /// Writes every entry through an ArchiveWriter4 on stream; each entry stream is rewound first
    /// so its whole content is copied, and leading slashes are trimmed from its path.
    /// </summary>
    public override void LoadFromStream(Stream stream)
    {
        ArchiveWriter4 writer = new ArchiveWriter4(stream);
        foreach (FileEntry entry in Items())
        {
            entry.GetStream().Position = 0;
            writer.AddStreamEntry(TrimLeadingSlash(entry.GetPath()), entry.GetStream());
        }

        writer.WriteArchive();
    }

    /// <summary>
    /// Order matters: entries must exist before the content-type part can be opened from them, and
    /// types are assigned before LoadAll.
    /// </summary>
    private void Load(Stream stream)
    {
        ReadEntries(stream);
        Hashtable contentTypes = ReadContentTypes();
        ApplyContentTypes(contentTypes);
        LoadAll();
    }

    private void ReadEntries(Stream stream)
    {
        EntityStreamReader reader = new EntityStreamReader(stream);
        while (reader.MoveNext())
        {
            // Each entry starts with an empty name, which ApplyContentTypes later replaces with
            // its content type; the stream is rewound after the copy so later readers start at the
            // beginning.
            FileEntry entry = new FileEntry(NormalizePath(reader.ReadCurrentName()), string.Empty);
            Items().Add(entry);
            reader.CopyTo(entry.GetStream());
            entry.GetStream().Position = 0;
        }
    }

    public Stream OpenEntry(string name)
    {
        // An exact hit returns the stored stream itself at its current position; every other path
        // returns a new MemoryStream.
        if (Items().Contains(name))
        {
            return Get(name).GetStream();
        }

        // The name goes into a format pattern after three escaping replacements; matches are keyed
        // by the integer in a named group, so SortedList orders parts numerically, and a repeated
        // number makes Add throw.
        string pattern = string.Format(
            ResourceStrings2.GetString(-922807873),
            name.Replace(ResourceStrings2.GetString(-923333581), ResourceStrings2.GetString(-922807917))
                .Replace(ResourceStrings2.GetString(-923276259), ResourceStrings2.GetString(-922807910))
                .Replace(ResourceStrings2.GetString(-923330056), ResourceStrings2.GetString(-922807967)));
        SortedList parts = new SortedList();
        foreach (FileEntry entry in Items())
        {
            Match match = Regex.Match(entry.GetPath(), pattern, RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                continue;
            }

            parts.Add(int.Parse(match.Groups[ResourceStrings2.GetString(-922807960)].Captures[0].Value), entry.GetStream());
        }

        MemoryStream result = new MemoryStream();
        // With no numbered parts, leading '.', '/' and '\' are skipped and the first entry whose
        // path ends with the rest, case-insensitively, is copied. Example: "./a\b.xml" becomes
        // "a/b.xml". The prefix is dropped only if at least two characters remain, so "/a" stays
        // "/a".
        if (parts.Values.Count == 0)
        {
            int start = 0;
            for (; start < name.Length; start++)
            {
                char symbol = name[start];
                if (symbol != '.' && symbol != '/' && symbol != '\\')
                {
                    break;
                }
            }

            string relativeName = start > 0 && start < name.Length - 1 ? name.Substring(start) : name;
            relativeName = relativeName.Replace('\\', '/');
            if (!string.IsNullOrEmpty(relativeName))
            {
                foreach (FileEntry entry in Items())
                {
                    if (entry.GetPath().EndsWith(relativeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        BinaryUtil.CopyStream(entry.GetStream(), result);
                        break;
                    }
                }
            }
        }
        else
        {
            foreach (Stream part in parts.Values)
            {
                BinaryUtil.CopyStream(part, result);
            }
        }

        // Rewound so callers read from the start; the stream is empty when nothing matched.
        result.Seek(0, SeekOrigin.Begin);
        return result;
    }

    /// <summary>
    /// One table holds overrides keyed by part name and defaults keyed by extension; any other
    /// element is skipped.
    /// </summary>
    private Hashtable ReadContentTypes()
    {
        Hashtable contentTypes = new Hashtable();
        XmlElementReader4 reader = new XmlElementReader4(OpenEntry(ResourceStrings2.GetString(-923396356)));
        while (reader.MoveToElementNamed(ResourceStrings2.GetString(-923396399)))
        {
            string elementName = reader.GetLocalName();
            if (elementName == ResourceStrings2.GetString(-923396490))
            {
                ReadOverride(reader, contentTypes);
            }
            else if (elementName == ResourceStrings2.GetString(-923396570))
            {
                ReadDefault(reader, contentTypes);
            }
            else
            {
                reader.SkipElement();
            }
        }

        return contentTypes;
    }

    /// <summary>
    /// Stored only when both attributes are non-empty; a later override for the same part name
    /// replaces the earlier one.
    /// </summary>
    private static void ReadOverride(XmlElementReader4 reader, Hashtable contentTypes)
    {
        string contentType = null;
        string partName = null;
        while (reader.MoveToNonNamespaceAttribute())
        {
            string attributeName = reader.GetLocalName();
            if (attributeName == ResourceStrings2.GetString(-923396488))
            {
                partName = reader.GetValue();
            }
            else if (attributeName == ResourceStrings2.GetString(-923396536))
            {
                contentType = reader.GetValue();
            }
        }

        if (BinaryUtil.IsNonEmpty(contentType) && BinaryUtil.IsNonEmpty(partName))
        {
            contentTypes[partName] = contentType;
        }
    }

    /// <summary>
    /// Same rule as ReadOverride but keyed by extension; both kinds share one table, so one can
    /// overwrite the other's key.
    /// </summary>
    private static void ReadDefault(XmlElementReader4 reader, Hashtable contentTypes)
    {
        string contentType = null;
        string extension = null;
        while (reader.MoveToNonNamespaceAttribute())
        {
            string attributeName = reader.GetLocalName();
            if (attributeName == ResourceStrings2.GetString(-923396553))
            {
                extension = reader.GetValue();
            }
            else if (attributeName == ResourceStrings2.GetString(-923396536))
            {
                contentType = reader.GetValue();
            }
        }

        if (BinaryUtil.IsNonEmpty(contentType) && BinaryUtil.IsNonEmpty(extension))
        {
            contentTypes[extension] = contentType;
        }
    }

    /// <summary>
    /// An exact path match wins over the extension; when neither key exists, the Hashtable lookup
    /// yields null and that becomes the name.
    /// </summary>
    private void ApplyContentTypes(Hashtable contentTypes)
    {
        foreach (FileEntry entry in Items())
        {
            string contentType = (string)contentTypes[entry.GetPath()];
            if (!BinaryUtil.IsNonEmpty(contentType))
            {
                contentType = (string)contentTypes[entry.GetExtension()];
            }

            entry.SetName(contentType);
        }
    }

    /// <summary>
    /// Removes every leading '/', not just one.
    /// </summary>
    private static string TrimLeadingSlash(string path)
    {
        return path.TrimStart('/');
    }

    /// <summary>
    /// Backslashes become forward slashes so stored paths match the '/'-based lookups in OpenEntry,
    /// and a fixed resource prefix is prepended.
    /// </summary>
    private static string NormalizePath(string path)
    {
        return ResourceStrings2.GetString(-923309299) + path.Replace('\\', '/');
    }
}
