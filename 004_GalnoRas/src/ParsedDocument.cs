/*
 * Wraps one container item as an indexable document. The constructor opens a parser for the item,
 * and the getters either read item properties or pass the parser, file type, container and options
 * to DocumentFieldReader. The instance owns the parser and Dispose releases it, so getters that
 * use the parser must run before Dispose.
 */
using System;
using System.Linq;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Search.Common;
using GalnoRas.Search.Results;
using Parser = GalnoRas.Parser.Parser;

internal sealed class ParsedDocument : ItemHandle, IDocumentHandle, IDisposable
{
    private readonly ISearchIndex container;

    private readonly SearchIndexOptions configuration;

    private readonly FileFormat fileFormat;

    private readonly ResourcePath fileType;

    private readonly ContainerItem item;

    private readonly Parser parser;

    public ParsedDocument(ISearchIndex container, SearchIndexOptions configuration, FileFormat fileFormat, ResourcePath fileType, ContainerItem item, string password)
    {
        this.container = container;
        this.configuration = configuration;
        this.fileFormat = fileFormat;
        this.fileType = fileType;
        this.item = item;
        // The LoadOptions constructor that takes a password is used only when a password is given.
        // A null password uses the format-only constructor.
        parser = ((password != null) ? item.OpenParser(new LoadOptions(fileFormat, password)) : item.OpenParser(new LoadOptions(fileFormat)));
    }

    public void Dispose()
    {
        parser.Dispose();
    }

    public string DocumentKey()
    {
        return fileType.GetRootName();
    }

    public string Directory()
    {
        return item.Directory;
    }

    public string DocumentName()
    {
        return item.Name;
    }

    public DocumentField[] GetFields()
    {
        // This local FileType hides the ResourcePath field of the same name. Document info is
        // fetched from the parser on every call.
        GalnoRas.Search.Results.FileType fileType = FileTypeMapper.MapFileType(parser.GetDocumentInfo().FileType);
        return new DocumentField[2]
        {
            new DocumentField("FileName", item.FilePath),
            new DocumentField("FormatFamily", fileType.FormatFamily.Name)
        };
    }

    public DocumentField[] GetMetadataFields()
    {
        return DocumentFieldReader.ReadMetadata(item.Metadata).ToArray();
    }

    public DocumentImage[] GetImages()
    {
        // Archives return null rather than an empty array, so callers must check for null.
        if (fileFormat == FileFormat.Archive)
        {
            return null;
        }
        return DocumentFieldReader.ReadImages(fileType, container, configuration, parser);
    }

    public CharSource GetText(string path, bool extractAttachments)
    {
        return DocumentFieldReader.ReadText(parser, extractAttachments, fileFormat);
    }

    public IRecordReader GetRecordReader()
    {
        return DocumentFieldReader.CreateRecordReader(fileType, parser);
    }
}
