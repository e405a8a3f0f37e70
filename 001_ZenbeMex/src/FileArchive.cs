/*
 * Keeps the named parts of a structured-storage archive in memory. The stream constructor reads
 * every stored entry into an EmbeddedPart whose own stream receives the entry data, and
 * WriteArchive streams all parts back out through an ArchiveWriter. FindEntry looks parts up by
 * name, and AddEntry appends new empty parts, optionally named relative to an existing part.
 */
using System;
using System.IO;

internal sealed class FileArchive
{
    internal FileArchive()
    {
        mEntries = new lsl();
    }

    internal FileArchive(System.IO.Stream stream) : this()
    {
        ReadArchive(stream);
    }

    private void ReadArchive(System.IO.Stream inputStream)
    {
        StreamDecompressor inputStructuredStorage = new StreamDecompressor(inputStream);
        try
        {
            while (inputStructuredStorage.dubj())
            {
                // Each stored entry name gets a leading slash from WordValueConverter.PrependSlash
                // before it becomes the part's name.
                EmbeddedPart propertySet = new EmbeddedPart(WordValueConverter.PrependSlash(inputStructuredStorage.dubk()));
                Entries().cqvv(propertySet);
                inputStructuredStorage.dubj(propertySet.byeb());
                // The part stream is rewound after being filled, so the next reader starts at its
                // first byte.
                propertySet.byeb().Position = 0;
            }
        }
        finally
        {
            ((IDisposable)inputStructuredStorage).Dispose();
        }
    }

    internal lsl Entries()
    {
        return mEntries;
    }

    internal EmbeddedPart FindEntry(string[] propertyNames)
    {
        if (propertyNames == null)
            return null;

        // The outer loop runs over entries, so the first entry in archive order that matches any
        // of the names wins, not the first name in the list; a null list returns null.
        foreach (EmbeddedPart propertySet in Entries())
        {
            foreach (string propertyName in propertyNames)
            {
                if (propertySet.bydz() == propertyName)
                    return propertySet;
            }
        }

        return null;
    }

    internal void WriteArchive(Stream stream, string oleName)
    {
        ArchiveWriter structuredStorage = new ArchiveWriter(stream);
        // Only when neither name is present is an extra entry written, holding oleName as ASCII
        // bytes.
        if (FindEntry(new[] {CompoundFileDocumentProperties.SummaryInformation.Name, CompoundFileDocumentProperties.OlePresentationName}) == null)
            structuredStorage.AddEntry(CompoundFileDocumentProperties.OlePresentationName, System.Text.Encoding.ASCII.GetBytes(oleName));

        foreach (EmbeddedPart entry in Entries())
        {
            entry.byeb().Position = 0;
            // byed decides whether the part goes to the writer as a byte array or as a stream; the
            // rewind above makes both start at the beginning.
            if (entry.byed())
                structuredStorage.AddEntry(entry.byea(), entry.byeb().ToArray());
            else
                structuredStorage.AddEntry(entry.byea(), (Stream)entry.byeb());
        }

        structuredStorage.Finish();
    }

    public EmbeddedPart AddEntry(EmbeddedPart propertyset, string name)
    {
        if (propertyset != null)
            name = AssemblyModel.duvv(propertyset.bydz(), name);

        EmbeddedPart newPropertyset = new EmbeddedPart(name);
        Entries().cqvv(newPropertyset);

        return newPropertyset;
    }

    private readonly lsl mEntries;
}
