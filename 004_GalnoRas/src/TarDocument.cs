/*
 * Wraps a TAR archive as a convertible document. Each constructor records whether the loaded
 * content is non-empty, and Dispose3 then either loads the archive from that content or creates an
 * empty one. A document with empty content is converted by saving its in-memory archive to a
 * stream and converting a new TarDocument loaded from that stream. GetEntries and AddEntry read
 * and add the archive's file entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Tar;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class TarDocument : ArchiveDocumentBase<TarArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
    private readonly bool hasContent;

    internal TarDocument(ConversionLoader loader)
        : base(loader, new ConverterFactory2())
    {
        // Content() is read only once, here, so hasContent stays the same even after entries are
        // added with AddEntry.
        hasContent = Content().Length > 0L;
    }

    internal TarDocument()
        : base(ConversionLoader.Create().WithFileType(CompressionFileType.Tar), new ConverterFactory2())
    {
        hasContent = Content().Length > 0L;
    }

    internal TarDocument(ConversionLoader loader, IConverter loadOptions)
        : base(loader, loadOptions)
    {
        hasContent = Content().Length > 0L;
    }

    public override void Dispose3()
    {
        archive = hasContent ? LoaderFactory2.LoadTarArchive((Stream)Content()) : LoaderFactory2.CreateTarArchive();
    }

    public override IDocumentInfo DocumentInfo()
    {
        return new TarDocumentInfo(FileType(), Length());
    }

    public override void ConvertAsync(Func<SaveContext, Stream> saveContextConverter, Action<ConvertedContext> saveConversionCallback, QuavaLioptions quavaLioptions, CancellationToken token = default(CancellationToken))
    {
        if (hasContent)
        {
            base.ConvertAsync(saveContextConverter, saveConversionCallback, quavaLioptions, token);
            return;
        }

        // With no original content the archive exists only in memory, so it is serialized and
        // reloaded in order to take the base conversion path with the same load options.
        using (var stream = new MemoryStream())
        {
            GetArchive().Save(stream);
            var loader = ConversionLoader.FromStream(stream, GetLoadOptions);
            stream.Seek(0L, SeekOrigin.Begin);
            using (TarDocument tarDocument = new TarDocument(loader))
            {
                // The nested document has content, so this call takes the base path instead of
                // recursing again; the nested document and the stream are disposed once it
                // returns.
                tarDocument.ConvertAsync(saveContextConverter, saveConversionCallback, quavaLioptions, token);
            }
        }
    }

    public override int PageCount()
    {
        // The whole archive counts as one page, however many entries it holds.
        return 1;
    }

    public IEnumerable<INamedStream> GetEntries()
    {
        TarArchive tarFile = GetArchive();
        foreach (TarEntry fileEntry in tarFile.Entries)
        {
            // Directories are skipped. Each file is copied completely into its own MemoryStream
            // and rewound to 0, and entries are extracted only as the caller enumerates.
            if (!fileEntry.IsDirectory)
            {
                var childData = new MemoryStream();
                fileEntry.Extract(childData);
                childData.Seek(0L, SeekOrigin.Begin);
                yield return new NamedStreamEntry(fileEntry.Name, childData);
            }
        }
    }

    public void AddEntry(string destRelativePath, Stream stream)
    {
        GetArchive().CreateEntry(destRelativePath, stream);
    }

    private GalnoRas.Conversion.Options.Load.LoadOptions GetLoadOptions(ConversionLoader loader)
    {
        return LoadOptions();
    }
}
