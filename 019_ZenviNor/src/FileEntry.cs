/*
 * Pairs a path and name with an in-memory stream and a symbol table built from that path, resolves
 * named entries to text or to paths combined with the entry's path, and writes the stream to a
 * file. SaveToFile closes the stream when done, so a second save or further reads need a new
 * stream from SetStream first.
 */
using System;
using System.IO;

internal class FileEntry
{
    private readonly string path;

    private string name;

    private Stream stream;

    private readonly SymbolTable symbolTable;

    public FileEntry(string path, string name)
    {
        BinaryUtil.RequireNonEmpty(path, ResourceStrings2.GetString(-922807570));
        this.path = path;
        this.name = name;
        stream = new MemoryStream();
        symbolTable = new SymbolTable(path);
    }

    public void SaveToFile(string fileName)
    {
        using (Stream file = File.Create(fileName))
        {
            try
            {
                // Rewinding first makes the copy start at byte zero regardless of earlier reads or
                // writes.
                stream.Position = 0L;
                BinaryUtil.CopyStream(stream, file);
                stream.Position = 0L;
            }
            finally
            {
                // The entry's stream is closed even if the copy fails; the file itself is closed
                // by the using block.
                stream.Close();
            }
        }
    }

    public string ReadText(string key)
    {
        // An empty key, or a name not found in the symbol table, yields an empty string rather
        // than null.
        if (!BinaryUtil.IsNonEmpty(key))
        {
            return string.Empty;
        }
        ResourceDescriptor descriptor = symbolTable.FindByName(key);
        if (descriptor == null)
        {
            return string.Empty;
        }
        // Flagged entries return their text directly; unflagged ones return their text when it is
        // a leading fragment, otherwise a path resolved against this entry's path.
        if (descriptor.IsFlagged())
        {
            string text = descriptor.ThirdText();
            if (text.StartsWith(ResourceStrings2.GetString(-922807553)))
            {
                // Replace removes every occurrence of the prefix, not only the leading one, before
                // the hex unescape.
                text = text.Replace(ResourceStrings2.GetString(-922807553), string.Empty);
                text = PathUtility.UnescapeHex(text);
            }
            return text;
        }
        if (PathUtility.IsLeadingFragment(descriptor.ThirdText()))
        {
            return descriptor.ThirdText();
        }
        return ResolveEntryPath(descriptor);
    }

    public string ResolveEntryPath(ResourceDescriptor descriptor)
    {
        // Flagged entries cannot be resolved to a path; ReadText checks the flag first, so it
        // never reaches this throw.
        if (descriptor.IsFlagged())
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-922807616));
        }
        return ProjectItemLoader.CombinePath(path, descriptor.ThirdText());
    }

    public string GetPath()
    {
        return this.path;
    }

    public string GetExtension()
    {
        // Returns the extension without its dot, so "b.txt" gives "txt", and a path without an
        // extension gives an empty string.
        return Path.GetExtension(path).TrimStart('.');
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public void SetStream(Stream value)
    {
        stream = value;
    }

    public MemoryStream GetStreamCopy()
    {
        return BinaryUtil.ToMemoryStream(stream);
    }

    public SymbolTable GetArchive()
    {
        return this.symbolTable;
    }
}
