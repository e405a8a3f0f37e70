/*
 * Wraps an ISO archive as a convertible document and as a set of named streams. Each constructor
 * records whether the loader supplied any bytes. That flag decides whether Dispose3 loads the
 * archive from those bytes or creates an empty one. It also decides whether conversion runs
 * directly or first saves the in-memory archive and converts it through a fresh handler. Entries
 * can be added with AddStream and read back lazily with GetStreams.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;

using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.FileTypes;

internal sealed class IsoArchiveHandler : ArchiveDocumentBase<Aspose.Zip.Iso.IsoArchive>, IStreamSet
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool hasContent;

    internal IsoArchiveHandler(ConversionLoader loader) : base(loader, new ConverterFactory2())
    {
        // hasContent is fixed here and does not change when entries are added later.
        hasContent = Content().Length > 0;
    }

    internal IsoArchiveHandler() : base(ConversionLoader.Create().WithFileType(CompressionFileType.Iso), new ConverterFactory2())
    {
        hasContent = Content().Length > 0;
    }

    internal IsoArchiveHandler(ConversionLoader loader, IConverter converter) : base(loader, converter)
    {
        hasContent = Content().Length > 0;
    }

    public override void Dispose3()
    {
        // An empty source yields a new empty archive, which AddStream can then fill.
        loadedDocument = !hasContent ? LoaderFactory2.CreateIsoArchive() : LoaderFactory2.LoadIsoArchive(Content());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override IDocumentInfo DocumentInfo() { return new IsoDocumentInfo(FileType(), Length()); }


    public override void ConvertAsync(Func<SaveContext, Stream> streamProvider, Action<ConvertedContext> completed, QuavaLioptions options, CancellationToken cancellationToken = new CancellationToken())
    {
        // For an archive built in memory, its saved bytes are rewound and passed to a new handler.
        // That handler has content, so it takes the base path. The memory stream is disposed once
        // that call returns.
        if (hasContent)
            base.ConvertAsync(streamProvider, completed, options, cancellationToken);
        else
            using (var stream = new MemoryStream())
            {
                GetLoadedDocument().Save(stream);

                stream.Seek(0, SeekOrigin.Begin);
                // ResolveLoadOptions makes the nested handler reuse this handler's load options.
                using (var handler = new IsoArchiveHandler(ConversionLoader.FromStream(stream, ResolveLoadOptions)))
                    handler.ConvertAsync(streamProvider, completed, options, cancellationToken);
            }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int PageCount() { return 1; }

    public System.Collections.Generic.IEnumerable<INamedStream> GetStreams()
    {
        foreach (Aspose.Zip.IArchiveFileEntry entry in GetLoadedDocument().FileEntries)
        {
            var entryStream = new MemoryStream();
            entry.Extract(entryStream);
            // Each entry gets its own rewound MemoryStream, which passes to the consumer with the
            // NamedStreamEntry.
            entryStream.Seek(0, SeekOrigin.Begin);

            var namedStream = new NamedStreamEntry(entry.Name, entryStream);

            yield return namedStream;
        }

        // Being inside an iterator, this runs only after the caller has enumerated every entry;
        // stopping early skips it.
        ReleaseResources();
    }


    public void AddStream(string name, Stream stream)
    {
        // The stream is rewound so the entry receives its full contents, which requires a seekable
        // stream.
        stream.Seek(0, SeekOrigin.Begin);
        GetLoadedDocument().CreateEntry(name, stream);
    }

    private GalnoRas.Conversion.Options.Load.LoadOptions ResolveLoadOptions(ConversionLoader loader)
    {
        return LoadOptions();
    }
}
