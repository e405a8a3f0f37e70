/*
 * Adapts a Document to the indexing handler base. The document key serves as the ID, and plain
 * fields come from DocumentFieldReader. Metadata and image data are read either from a file path
 * or from a stream document's content stream, chosen by the source kind; any other kind throws
 * NotSupportedException. Metadata is opened with the stored file format and password. Images are
 * returned only for formats the metadata lookup accepts, and then as the whole document's bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;

internal sealed class SearchDocumentWrapper : DocumentIndexingHandlerBase
{
    readonly Document _document;
    readonly FileFormat _fileFormat;
    readonly string _password;

    public SearchDocumentWrapper(
        ISearchIndex index,
        SearchIndexOptions options,
        Document document,
        FileFormat fileFormat,
        string password)
        : base(index, options)
    {
        _document = document;
        _fileFormat = fileFormat;
        _password = password;
    }

    /// <summary>
    /// Nothing is held open here: metadata is created and disposed within each GetMetadataFields
    /// call.
    /// </summary>
    public override void Dispose()
    {
    }

    public override string DocumentId
    {
        get
        {
            return _document.DocumentKey;
        }
    }

    public override DocumentField[] GetFields()
    {
        return DocumentFieldReader.GetFields(_document);
    }

    public override DocumentField[] GetMetadataFields()
    {
        // A new Metadata object is opened on every call and disposed before returning, even when
        // an exception is thrown.
        using (GalnoRas.Metadata.Metadata metadata = CreateMetadata())
        {
            List<DocumentField> metadataFields;
            RootMetadataPackage rootPackage = metadata.GetRootPackage();
            // A missing root package is reported as a plain Exception rather than an empty field
            // list.
            if (rootPackage == null)
                throw new Exception("Error opening file.");

            metadataFields = new List<DocumentField>();
            // Collection starts at the root package with an empty prefix and appends into this
            // list.
            CollectMetadataFields(string.Empty, rootPackage, metadataFields);
            return metadataFields.ToArray();
        }
    }

    public override DocumentImage[] GetImages()
    {
        // Formats that are neither metadata nor loadable formats yield null, not an empty array,
        // so callers must check for null.
        if (!(MetadataFormatLookup.IsMetadataFormat(_fileFormat) || MetadataFormatLookup.IsLoadableFormat(_fileFormat)))
            return null;

        byte[] imageData;
        ResourcePath imageUri;
        if (_document.DocumentSourceKind == DocumentSourceKind.File)
        {
            // The file opens read-only with FileShare.Read, so other readers are not locked out,
            // and it is closed right after all bytes are read.
            using (Stream sourceStream = File.Open(
                _document.DocumentKey, FileMode.Open, FileAccess.Read, FileShare.Read))
                    imageData = StreamHelper3.ReadAllBytes(sourceStream);
            imageUri = new ResourcePath(_document.DocumentKey);
        }
        else if (_document.DocumentSourceKind == DocumentSourceKind.Stream)
        {
            // The content stream is read but not disposed here.
            imageData = StreamHelper3.ReadAllBytes(((StreamDocument)_document).GetContentStream());
            imageUri = new ResourcePath(_document.DocumentKey);
        }
        else
            throw new NotSupportedException(
                "The document source kind is not supported: " + _document.DocumentSourceKind.ToString());

        // The whole document becomes a single image with index 0 and a separate location, under a
        // path built from the document key.
        DocumentImage image = GetDocumentImage(imageUri, 0, ImageLocation.Separate, imageData);
        return new DocumentImage[] { image };
    }

    public override CharSource GetPageInfo(string fieldName, bool singleLine)
    {
        return null;
    }

    public override IRecordReader GetRecordReader()
    {
        return null;
    }

    GalnoRas.Metadata.Metadata CreateMetadata()
    {
        GalnoRas.Metadata.Options.LoadOptions loadOptions = new GalnoRas.Metadata.Options.LoadOptions(_fileFormat);
        loadOptions.Password = _password;

        GalnoRas.Metadata.Metadata metadata;
        // This follows the same source-kind branching as GetImages: a path for files, the content
        // stream for stream documents, and NotSupportedException otherwise.
        if (_document.DocumentSourceKind == DocumentSourceKind.File)
            metadata = new GalnoRas.Metadata.Metadata(_document.DocumentKey, loadOptions);
        else if (_document.DocumentSourceKind == DocumentSourceKind.Stream)
            metadata = new GalnoRas.Metadata.Metadata(((StreamDocument)_document).GetContentStream(), loadOptions);
        else
            throw new NotSupportedException(
            "The document source kind is not supported: " + _document.DocumentSourceKind.ToString());

        return metadata;
    }
}
