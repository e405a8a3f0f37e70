/*
 * Adapts an Lzip archive to the document interfaces as a single-page document. The archive is
 * rebuilt from the content bytes: a new one is created when the content is empty, otherwise it is
 * loaded. UpdateEntry writes a new source back into those bytes, and GetEntries exposes the
 * extracted data as one unnamed stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip.Lzip;
using GalnoRas.Conversion.Contracts;
using Stream = System.IO.Stream;

sealed class LzipArchiveDocument : ArchiveDocumentBase<LzipArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
    public override void Dispose3()
    {
        this.archive = this.Content().Length == 0 ? LoaderFactory2.CreateLzipArchive() : LoaderFactory2.LoadLzipArchive(this.Content());
    }

    public override IDocumentInfo DocumentInfo()
    {
        return new LzipDocumentInfo(this.FileType(), this.Length());
    }

    public void UpdateEntry(string n, Stream b)
    {
        this.GetArchive().SetSource(b);
        // Truncation comes first, so a shorter new archive leaves no old trailing bytes behind.
        this.Content().SetLength(0);
        this.GetArchive().Save(this.Content());
        // Reloads from the saved bytes so the archive field matches the stored content.
        this.archive = LoaderFactory2.LoadLzipArchive(this.Content());
    }

    public override int PageCount()
    {
        return 1;
    }

    public IEnumerable<INamedStream> GetEntries()
    {
        var entryStream = new MemoryStream();
        this.GetArchive().Extract(entryStream);
        // Rewinds after extraction so consumers read from the start.
        entryStream.Position = 0;
        yield return new NamedStreamEntry("", entryStream);
    }
}
