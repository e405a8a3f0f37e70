/*
 * Resolves package entries by name, passing FormatHelper3's prefixed name ahead of the plain name
 * to FindFirst. CreateStream returns the entry's buffer and throws InvalidOperationException
 * naming the entry when no candidate is found.
 */
using System;
using System.IO;

internal sealed class ResourceStreamProvider : IStreamFactory2
{
    private readonly Package package;

    internal ResourceStreamProvider(Package container)
    {
        package = container;
    }

    public MemoryStream CreateStream(EntryKey fontFile)
    {
        var blob = FindEntry(fontFile);
        if (blob == null)
        {
            throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076587380), fontFile.GetName()));
        }
        return blob.GetBuffer();
    }

    internal DocumentSource FindEntry(EntryKey fontFile)
    {
        return package.FindFirst(new[] { FormatHelper3.PrependPrefix(fontFile.GetName()), fontFile.GetName() });
    }
}
