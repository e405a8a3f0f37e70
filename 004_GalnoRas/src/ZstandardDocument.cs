/*
 * Exposes a Zstandard archive held in the Content stream as a one-page convertible document with a
 * single unnamed entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip.Zstandard;
using GalnoRas.Conversion.Contracts;

internal sealed class ZstandardDocument : ArchiveDocumentBase<ZstandardArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
    public override void Dispose3()
    {
        // An empty Content stream starts a new archive; otherwise the archive is loaded from
        // Content.
        archive = Content.Length == 0L
            ? LoaderFactory2.CreateZstandardArchive()
            : LoaderFactory2.LoadZstandardArchive(Content);
    }

    public override IDocumentInfo DocumentInfo
    {
        get { return new ZstDocumentInfo(FileType, Length); }
    }

    public void AddEntry(string name, Stream stream)
    {
        // Sets the new source, rewrites Content from zero length, and reloads the archive from it
        // so that the archive and Content match.
        GetArchive().SetSource(stream);
        Content.SetLength(0L);
        GetArchive().Save(Content, null);
        archive = LoaderFactory2.LoadZstandardArchive(Content);
    }

    public override int PageCount
    {
        get { return 1; }
    }

    public IEnumerable<INamedStream> GetEntries()
    {
        // All the decompressed data goes into one memory stream, which is rewound so that readers
        // start at its beginning.
        MemoryStream stream = new MemoryStream();
        GetArchive().Extract(stream);
        stream.Position = 0;
        yield return new NamedStreamEntry("", stream);
    }
}
