using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Search.Common;
using GalnoRas.Search.Dictionaries;
using GalnoRas.Search.Options;

/// <summary>
/// Indexing process
/// </summary>
internal sealed class DocumentIndexer
{
    /// <summary>
    /// The writer is cast to ISearchIndex2 wherever paths, terms, flags or pairs are needed, so it
    /// must implement that interface as well.
    /// </summary>
    private readonly IIndexStorage _indexWriter;
    private readonly IndexType _indexType;
    private readonly PasswordDictionary _passwordDictionary;
    private readonly SearchIndexOptions _indexingState;
    private readonly Dictionary<string, IFieldExtractor> _fieldExtractors;
    private readonly ISearchIndex _diagnostics;

    public static List<string> attrList = new List<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentIndexer"/> class
    /// </summary>
    /// <param name="diagnostics">
    /// Search index
    /// </param>
    /// <param name="indexType">
    /// Index type
    /// </param>
    /// <param name="passwordDictionary">
    /// Password dictionary. Can be null.
    /// </param>
    /// <param name="indexWriter">
    /// Index writer
    /// </param>
    /// <param name="indexingState">
    /// Search index options
    /// </param>
    public DocumentIndexer(ISearchIndex diagnostics, IndexType indexType, PasswordDictionary passwordDictionary, IIndexStorage indexWriter, SearchIndexOptions indexingState)
    {
        _diagnostics = diagnostics;
        _indexType = indexType;
        _passwordDictionary = passwordDictionary;
        _indexWriter = indexWriter;
        _indexingState = indexingState;
        // Built-in extractors keyed by extension. They are consulted only after the map passed to
        // ExtractDocument (see GetFieldExtractor).
        _fieldExtractors = ExtractorMaps.BuildExtractorMap();
    }

    public void FlushWriter()
    {
        _indexWriter.Clear();
    }

    public void WriteKeyValues(List<string> attrStringLists, List<string> attrKeyList)
    {
        ((ISearchIndex2)_indexWriter).AddPairs(attrStringLists, attrKeyList);
    }

    /// <summary>
    /// Indexes a document.
    /// </summary>
    /// <param name="document">
    /// Document
    /// </param>
    /// <param name="fieldExtractors">
    /// Field extractors by document name extension
    /// </param>
    /// <param name="fieldExtractor">
    /// A field extractor specified for document from search index
    /// </param>
    /// <param name="containerItemExtractorErrorMessage">
    /// A value passed on for plain text documents
    /// </param>
    public ValueFlagPair ExtractDocument(Document document, Dictionary<string, IFieldExtractor> fieldExtractors, IFieldExtractor fieldExtractor, string containerItemExtractorErrorMessage)
    {
        // Documents of kind ExtractedData must be StoredDocument. They are rebuilt from their
        // stored node tree instead of going through an extractor.
        if (document.DocumentSourceKind == DocumentSourceKind.ExtractedData)
        {
            return this.IndexExtractedData((StoredDocument)document);
        }

        return this.IndexInternal(document, fieldExtractors, fieldExtractor, containerItemExtractorErrorMessage);
    }

    private ValueFlagPair IndexInternal(Document document, Dictionary<string, IFieldExtractor> fieldExtractors, IFieldExtractor fieldExtractor, string containerItemExtractorErrorMessage)
    {
        // recognize extension
        string extension;
        string plainTextValue;
        if (document.Extension != null)
        {
            // Lowercased once, so both extractor maps are looked up by the lowercase form; for
            // example ".TXT" is looked up as ".txt".
            extension = document.Extension.ToLowerInvariant();
            switch (extension)
            {
                // Only .txt passes the last argument of ExtractDocument on as the plain-text value
                // given to AddDocument. Every other extension, and a missing one, passes null.
                case ".txt":
                    // plain text document can be with .txt extension
                    plainTextValue = containerItemExtractorErrorMessage;
                    break;
                default:
                    plainTextValue = null;
                    break;
            }
        }
        else
        {
            extension = null;
            plainTextValue = null;
        }

        ValueFlagPair indexingResult = null;
        ((ISearchIndex2)_indexWriter).AddDocument(document, document.Attributes, plainTextValue);
        // AddDocument runs before the try, so the finally can always record the flag. The flag is
        // true when indexing threw (result still null) or its result reports failure.
        try
        {
            // indexing data
            if (document.Extension == null)
            {
                // text of document and fields have been extracted by a user and they have been added to the index as document attributes
                indexingResult = this.IndexAttributes(document);
            }
            else
            {
                // what is the received field extractor: predefined for extension or specified manually
                IFieldExtractor documentFieldExtractor = fieldExtractor == null ? this.GetFieldExtractor(extension, fieldExtractors) : fieldExtractor;

                // there is no assigned field extractor
                if (documentFieldExtractor == null)
                {
                    // A missing extractor is logged, not thrown. The result counts the document
                    // once and marks it failed.
                    this.IndexErrorMessage("There is no extractor found for document " + document.DocumentKey);

                    // the extractor is missing for this document
                    indexingResult = new ValueFlagPair(false, 1);
                }
                else
                {
                    // the document has text that can be read and this text can be indexed
                    if (documentFieldExtractor is IFieldIndexer)
                    {
                        // IFieldIndexer is tested first, so an extractor that also implements
                        // IContainerItemExtractor is used as a text indexer.
                        indexingResult = this.IndexTextField(document, (IFieldIndexer)documentFieldExtractor, containerItemExtractorErrorMessage);
                    }

                    else if (documentFieldExtractor is IContainerItemExtractor)
                    {
                        // enumerate contents of supported archives
                        indexingResult = this.EnumerateArchive(document, (IContainerItemExtractor)documentFieldExtractor);
                    }

                    else
                    {
                        // we only need to index some fields from this document
                        indexingResult = this.IndexFields(document, documentFieldExtractor);
                    }
                }
            }
        }
        finally
        {
            ((ISearchIndex2)_indexWriter).AddDocumentFlag(document, indexingResult == null || !indexingResult.GetFlag());
        }

        return indexingResult;
    }

    /// <summary>
    /// Uses the signature as the plain-text value. There is no catch here: an exception still
    /// records the root node's flag, then propagates. The root node is both the flag source and the
    /// returned result.
    /// </summary>
    private ValueFlagPair IndexExtractedData(StoredDocument document)
    {
        ((ISearchIndex2)_indexWriter).AddDocument(document, document.Attributes, document.GetSignature());
        try
        {
            this.IndexFields(document.Fields());
            this.IndexImageFields(document.Images());
            this.IndexNodes(document.Children());
        }
        finally
        {
            ((ISearchIndex2)_indexWriter).AddDocumentFlag(document, !document.GetRootNode().GetFlag());
        }

        return document.GetRootNode();
    }

    /// <summary>
    /// Indexes document nodes
    /// </summary>
    /// <param name="nodes">
    /// Nodes for indexing
    /// </param>
    private void IndexNodes(IList<DocumentNode3> nodes)
    {
        // Depth-first, in list order. An exception in any node stops the remaining siblings.
        for (int i = 0; i < nodes.Count; ++i)
        {
            this.IndexNode(nodes[i]);
        }
    }

    /// <summary>
    /// Indexes a document node with its fields, images and child nodes
    /// </summary>
    /// <param name="node">
    /// Node for indexing
    /// </param>
    private void IndexNode(DocumentNode3 node)
    {
        ((ISearchIndex2)_indexWriter).AddTerm(node.GetName());
        // The node name is added as a term before its fields. Optimize runs after every node, even
        // when indexing it throws.
        try
        {
            this.IndexFields(node.Fields());
            this.IndexImageFields(node.Images());
            this.IndexNodes(node.Children());
        }
        finally
        {
            _indexWriter.Optimize();
        }
    }

    /// <summary>
    /// The third argument is passed to GetText as given. The count starts at 1 for this document
    /// and grows by the nested items walked.
    /// </summary>
    private ValueFlagPair IndexTextField(Document document, IFieldIndexer textFieldExtractor, string innerPathIndex)
    {
        bool successful = true;

        // document counter
        int documentCount = 1;
        string documentKey = document.DocumentKey;
        try
        {
            string password = this.GetPasswordForDocument(documentKey);
            IDocumentHandle data = textFieldExtractor.CreateField(_diagnostics, _indexingState, document, password);
            try
            {
                // The writer's field list is read as the requested inner item path (see
                // IndexExtractedData). When it is empty, this document's own fields, metadata,
                // text and images are indexed; otherwise only nested items are walked toward that
                // path.
                if (((ISearchIndex2)_indexWriter).GetFields().Length == 0)
                {
                    this.IndexAdditionalFields(document);
                    DocumentField[] fields = data.GetFields();
                    this.IndexFields((IList<DocumentField>)fields);
                    DocumentField[] additionalFields = data.GetMetadataFields();
                    this.IndexFields((IList<DocumentField>)additionalFields);
                    // A metadata index keeps fields and metadata but skips text and images.
                    if (_indexType != IndexType.MetadataIndex)
                    {
                        using (CharSource content = data.GetText(innerPathIndex, _indexingState.GetIgnoreErrors()))
                        {
                            if (content != null)
                            {
                                this.SendContent(content);
                            }
                        }
                        DocumentImage[] images = data.GetImages();
                        this.IndexImageFields((IList<DocumentImage>)images);
                    }
                }
                // Nested items are walked only while the writer reports it is open.
                if (((ISearchIndex2)_indexWriter).GetIsOpen())
                {
                    IRecordReader subitemData = data.GetSubitemData();
                    if (subitemData != null)
                    {
                        // Depth 0: nested items are matched against the first segment of the inner
                        // path.
                        ValueFlagPair result = this.IndexExtractedData(0, subitemData);
                        documentCount += result.GetValue();
                        if (!result.GetFlag())
                        {
                            successful = false;
                        }
                    }
                }
            }
            finally
            {
                if (data != null)
                {
                    data.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            // we ignore any exceptions because we must index other documents in search index
            successful = false;
            // Any failure, including CreateField throwing, is logged and marks this document
            // failed, and other documents keep being indexed.
            this.IndexExceptionMessage(documentKey, ex);
        }

        // set status of indexing operation
        return new ValueFlagPair(successful, documentCount);
    }

    /// <summary>
    /// innerPathIndex is the depth in the inner path, and documentCount is the path length at which
    /// an item at this depth is the target. The returned count covers every item read here,
    /// including ones the path filter skipped, plus those counted by deeper levels.
    /// </summary>
    private ValueFlagPair IndexExtractedData(int innerPathIndex, IRecordReader data)
    {
        // document counter
        int documentCount = innerPathIndex + 1;
        bool result = true;
        int num = 0;
        int itemCount = 0;
        ResourcePath document;
        while ((document = data.GetNextSubitem()) != null)
        {
            // Passwords are looked up by the item's full path, so a nested item can have its own.
            string password = this.GetPasswordForDocument(document.GetFullPath());
            ItemHandle extractedData = data.GetExtractedData(_diagnostics, _indexingState, password);
            try
            {
                string subitemFileName = GetInnerPath(extractedData.Directory(), extractedData.DocumentName());
                string[] docInnerPath = ((ISearchIndex2)_indexWriter).GetFields();
                // An item is visited when no path is set or its inner path equals the segment at
                // this depth. Ancestors on the path are visited only to reach their children.
                if (docInnerPath.Length == 0 || (docInnerPath.Length > innerPathIndex && docInnerPath[innerPathIndex] == subitemFileName))
                {
                    // Indexed only when no path is set, or when the path ends at this depth.
                    // Example: a two-segment path visits the matching item at depth 0 without
                    // indexing it, then indexes the matching item at depth 1.
                    bool isIndexing = docInnerPath.Length == 0 || (docInnerPath.Length == documentCount && docInnerPath[innerPathIndex] == subitemFileName);
                    try
                    {
                        try
                        {
                            if (isIndexing)
                            {
                                ((ISearchIndex2)_indexWriter).AddTerm(subitemFileName);
                                DocumentField[] fields = extractedData.GetFields();
                                this.IndexFields((IList<DocumentField>)fields);
                                DocumentField[] additionalFields = extractedData.GetMetadataFields();
                                this.IndexFields((IList<DocumentField>)additionalFields);
                                if (_indexType != IndexType.MetadataIndex)
                                {
                                    using (CharSource content = ((IDocumentHandle)extractedData).GetText(null, _indexingState.GetIgnoreErrors()))
                                    {
                                        if (content != null)
                                        {
                                            this.SendContent(content);
                                        }
                                    }
                                    DocumentImage[] images = extractedData.GetImages();
                                    this.IndexImageFields((IList<DocumentImage>)images);
                                }
                            }
                            // Children are walked even when this item is not indexed itself, so
                            // deeper path segments can be reached.
                            IRecordReader subitemData = extractedData.GetSubitemData();
                            if (subitemData != null)
                            {
                                ValueFlagPair indexingResult = this.IndexExtractedData(documentCount, subitemData);
                                num += indexingResult.GetValue();
                                if (!indexingResult.GetFlag())
                                {
                                    result = false;
                                }
                            }
                        }
                        finally
                        {
                            if (isIndexing)
                            {
                                // Paired with the AddTerm above, so it runs only when the item was
                                // indexed.
                                _indexWriter.Optimize();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing item is logged and marks this level failed, but the loop goes
                        // on with the next item.
                        result = false;
                        // we ignore any exceptions because we must index other documents in search index
                        this.IndexExceptionMessage(((IDocumentHandle)extractedData).DocumentKey(), ex);
                    }
                }
            }
            finally
            {
                if (extractedData != null)
                {
                    extractedData.Dispose();
                }
            }
            // Counted whether or not the item matched the path.
            itemCount++;
        }
        num += itemCount;
        return new ValueFlagPair(result, num);
    }

    /// <summary>
    /// Text content is written under the fixed field name "Content".
    /// </summary>
    private void SendContent(CharSource content)
    {
        ((ISearchIndex2)this._indexWriter).Open("Content");
        this._indexWriter.ReadFieldText(content);
        this._indexWriter.Close();
    }

    /// <summary>
    /// Indexes a container document that contains other documents (.zip etc.)
    /// </summary>
    /// <param name="document">
    /// Document
    /// </param>
    /// <param name="containerItemExtractor">
    /// Item extractor for this container document type
    /// </param>
    /// <returns>
    /// Result of indexing
    /// </returns>
    private ValueFlagPair EnumerateArchive(Document document, IContainerItemExtractor containerItemExtractor)
    {
        bool successful = true;

        // document counter
        int documentCount = 1;

        // looking for documents
        try
        {
            // Same rule as in IndexTextField: the archive's own fields are indexed only when no
            // inner path is set.
            if (((ISearchIndex2)this._indexWriter).GetFields().Length == 0)
            {
                this.IndexAdditionalFields(document);
                this.IndexFields((IList<DocumentField>)GetFields((IFieldExtractor)containerItemExtractor, document));
            }
            if (((ISearchIndex2)_indexWriter).GetIsOpen())
            {
                ExtractedItemInfo[] items = GetContainerItems(containerItemExtractor, document);
                ValueFlagPair indexingResult = this.IndexNestedDocuments(items);
                // Adds items.Length, so the count is 1 for the archive plus every item returned,
                // including skipped ones.
                documentCount += indexingResult.GetValue();
                if (!indexingResult.GetFlag())
                {
                    successful = false;
                }
            }
        }
        catch (Exception ex)
        {
            // we ignore any exceptions because we must index other documents in search index
            successful = false;
            this.IndexExceptionMessage(document.DocumentKey, ex);
        }

        // set status of indexing operation
        return new ValueFlagPair(successful, documentCount);
    }

    /// <summary>
    /// Indexes fields of document
    /// </summary>
    /// <param name="document">
    /// Document 
    /// </param>
    /// <param name="fieldExtractor">
    /// Field extractor
    /// </param>
    /// <returns>
    /// Result of indexing
    /// </returns>
    private ValueFlagPair IndexFields(Document document, IFieldExtractor fieldExtractor)
    {
        bool successful = true;

        // document counter
        int documentCount = 1;

        // enumeration of document metadata
        try
        {
            this.IndexAdditionalFields(document);
            this.IndexFields((IList<DocumentField>)GetFields(fieldExtractor, document));
        }
        catch (Exception ex)
        {
            // we ignore any exceptions because we must index other documents in search index
            successful = false;
            this.IndexExceptionMessage(document.DocumentKey, ex);
        }

        // set status of indexing operation
        return new ValueFlagPair(successful, documentCount);
    }

    /// <summary>
    /// Gets string representation of document fields using external extractor 
    /// </summary>
    /// <param name="fieldExtractor">
    /// Field extractor
    /// </param>
    /// <param name="document">
    /// A type of this document is defined by IDocumentKey or Stream interface
    /// </param>
    /// <returns>
    /// A string containing document's fields
    /// </returns>
    private static DocumentField[] GetFields(IFieldExtractor fieldExtractor, Document document)
    {
        // Files are read by key and streams through their content stream. Any other kind throws,
        // which the calling methods catch and log.
        switch (document.DocumentSourceKind)
        {
            case DocumentSourceKind.File:
                return fieldExtractor.GetFields(document.DocumentKey);

            case DocumentSourceKind.Stream:
                {
                    Stream stream = ((StreamDocument)document).GetContentStream();
                    return fieldExtractor.GetFields(stream);
                }
        }

        throw new InvalidOperationException("Invalid document source kind: " + document.DocumentSourceKind);
    }

    /// <summary>
    /// Gets string representation of container item using external extractor 
    /// </summary>
    /// <param name="containerItemExtractor">
    /// Container item extractor
    /// </param>
    /// <param name="document">
    /// A type of this document is defined by IDocumentKey or Stream interface
    /// </param>
    /// <returns>
    /// ContainerItemInfo obects array
    /// </returns>
    /// 
    private static ExtractedItemInfo[] GetContainerItems(IContainerItemExtractor containerItemExtractor, Document document)
    {
        switch (document.DocumentSourceKind)
        {
            case DocumentSourceKind.File:
                return containerItemExtractor.GetContainerItems(document.DocumentKey);

            case DocumentSourceKind.Stream:
                {
                    Stream stream = ((StreamDocument)document).GetContentStream();
                    return containerItemExtractor.GetContainerItems(stream);
                }
        }

        throw new InvalidOperationException("Invalid document source kind: " + document.DocumentSourceKind);
    }

    /// <summary>
    /// Indexes image fields
    /// </summary>
    /// <param name="imageFieldsByImageNumber">
    /// Image fields by an image number in document
    /// </param>
    private void IndexImageFields(IList<DocumentImage> imageFieldsByImageNumber)
    {
        // A null list is ignored and null entries are skipped.
        if (imageFieldsByImageNumber == null)
        {
            return;
        }

        for (int i = 0; i < imageFieldsByImageNumber.Count; ++i)
        {
            var imageField = imageFieldsByImageNumber[i];

            // if there is field
            if (imageField != null)
            {
                this.IndexImageFields(imageField);
            }
        }
    }

    private void IndexImageFields(DocumentImage imageFields)
    {
        ((ISearchIndex2)_indexWriter).AddFrames(imageFields.ImageIndex, imageFields.Frames);

        // The image's frames are added before its fields.
        var fields = imageFields.Fields;
        this.IndexFields((IList<DocumentField>)fields);
    }

    /// <summary>
    /// Indexes fields
    /// </summary>
    /// <param name="fields">
    /// Fields for indexing
    /// </param>
    private void IndexFields(IList<DocumentField> fields)
    {
        // Fields with a null or empty name or value are skipped, so no empty field is opened in
        // the writer.
        if (fields == null)
        {
            return;
        }

        for (int i = 0; i < fields.Count; ++i)
        {
            DocumentField field = fields[i];

            // if there is field
            if (field != null)
            {
                string fieldName = field.Name;
                string fieldValue = field.Value;

                // if the field has non-empty name and value
                if (!string.IsNullOrEmpty(fieldName))
                {
                    if (!string.IsNullOrEmpty(fieldValue))
                    {
                        this.IndexField(fieldName, fieldValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Indexes a document when it has been extracted by a user and it have been added to the search index
    /// </summary>
    /// <param name="document">
    /// Document for indexing
    /// </param>
    private ValueFlagPair IndexAttributes(Document document)
    {
        // A document without an extension must be a StructuredDocument. The cast is outside the
        // try, so another type throws out of ExtractDocument.
        StructuredDocument structuredDocument = (StructuredDocument)document;
        bool successful = true;
        int documentCount = 1;
        try
        {
            // Fields are indexed only when no inner path is set.
            if (((ISearchIndex2)_indexWriter).GetFields().Length == 0)
            {
                this.IndexAdditionalFields(document);
                DocumentField[] fields = structuredDocument.GetFields();
                this.IndexFields((IList<DocumentField>)fields);
            }
        }
        catch (Exception ex)
        {
            // we ignore any exceptions because we must index other documents in search index
            successful = false;
            this.IndexExceptionMessage(structuredDocument.DocumentKey, ex);
        }

        return new ValueFlagPair(successful, documentCount);
    }

    /// <summary>
    /// Indexes additional fields of a document
    /// </summary>
    /// <param name="document">
    /// Document for indexing
    /// </param>
    private void IndexAdditionalFields(Document document)
    {
        // Unlike IndexFields, entries are passed to IndexField without checking for null or empty
        // name and value.
        DocumentField[] attributes = document.AdditionalFields;
        if (attributes != null)
        {
            for (int i = 0; i < attributes.Length; i++)
            {
                DocumentField attribute = attributes[i];
                this.IndexField(attribute.Name, attribute.Value);
            }
        }
    }

    /// <summary>
    /// Indexes nested documents of a container document
    /// </summary>
    /// <param name="items">
    /// Nested documents
    /// </param>
    private ValueFlagPair IndexNestedDocuments(ExtractedItemInfo[] items)
    {
        // Only the first path segment is compared, since these items are matched at a single
        // level.
        const int startInnerPathIndex = 0;
        for (int i = 0; i < items.Length; ++i)
        {
            ExtractedItemInfo item = items[i];
            // Items with a null or empty ItemInfo are skipped but still counted in the result.
            if (item != null && !string.IsNullOrEmpty(item.ItemInfo))
            {
                string nestedDocumentInnerPath = GetInnerPath(item.InnerPath, item.ItemInfo);
                // An item is indexed when no inner path is set or its path equals the first
                // segment.
                if (((ISearchIndex2)_indexWriter).GetFields().Length == 0 || ((ISearchIndex2)_indexWriter).GetFields()[startInnerPathIndex] == nestedDocumentInnerPath)
                {
                    ((ISearchIndex2)_indexWriter).AddTerm(nestedDocumentInnerPath);
                    try
                    {
                        for (int nameIndex = 0; nameIndex < item.Fields.Length; ++nameIndex)
                        {
                            DocumentField field = item.Fields[nameIndex];

                            // if there is field
                            if (field != null)
                            {
                                string fieldName = field.Name;
                                string fieldValue = field.Value;

                                // if the field has non-empty name and value
                                if (!string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(fieldValue))
                                {
                                    this.IndexField(fieldName, fieldValue);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs after each matched item, even if indexing its fields throws.
                        _indexWriter.Optimize();
                    }
                }
            }
        }

        // Always reports success. The count is items.Length, whatever was skipped.
        return new ValueFlagPair(true, items.Length);
    }

    /// <summary>
    /// Indexes a field
    /// </summary>
    /// <param name="fieldName">
    /// Name of field
    /// </param>
    /// <param name="fieldValue">
    /// Value of field
    /// </param>
    private void IndexField(string fieldName, string fieldValue)
    {
        // send name of field to the index
        ((ISearchIndex2)_indexWriter).Open(fieldName);

        // enumeration of chars of field's value
        StringCharReader charEnumerator = new StringCharReader(fieldValue);
        // Each field is written as Open(name), its text, then Close. The reader is disposed even
        // if reading throws.
        try
        {
            // index text content
            _indexWriter.ReadFieldText(charEnumerator);
        }
        finally
        {
            ((IDisposable)charEnumerator).Dispose();
        }

        // complete indexing of field's value
        _indexWriter.Close();
    }

    /// <summary>
    /// The password dictionary may be null. Keys not in it fall back to _diagnostics.Search with
    /// the same key.
    /// </summary>
    private string GetPasswordForDocument(string documentKey)
    {
        string password;
        if (_passwordDictionary != null && _passwordDictionary.Contains(documentKey))
        {
            password = _passwordDictionary.GetPassword(documentKey);
        }
        else
        {
            password = _diagnostics.Search(documentKey);
        }
        return password;
    }

    /// <summary>
    /// Gets suitable field extractor by document name extension
    /// </summary>
    /// <param name="documentNameExtension">
    /// Document name extension
    /// </param>
    /// <param name="fieldExtractors">
    /// Field extractors dictionary
    /// </param>
    /// <returns>
    /// Field extractor or null if field extractor for document with received document name extension is not found
    /// </returns>
    private IFieldExtractor GetFieldExtractor(string documentNameExtension, Dictionary<string, IFieldExtractor> fieldExtractors)
    {
        // Extractors passed by the caller take precedence over the built-in ones. Returns null
        // when neither map has the extension.
        if (fieldExtractors != null && fieldExtractors.ContainsKey(documentNameExtension))
        {
            return fieldExtractors[documentNameExtension];
        }

        if (this._fieldExtractors.ContainsKey(documentNameExtension))
        {
            return this._fieldExtractors[documentNameExtension];
        }

        return null;
    }

    /// <summary>
    /// Constructs and outputs special message about exception during extraction of document's contents
    /// </summary>
    /// <param name="documentKey">
    /// Document's key 
    /// </param>
    /// <param name="exception">
    /// Exception
    /// </param>
    private void IndexExceptionMessage(string documentKey, Exception exception)
    {
        // constructing a message about this error
        StringBuilder exceptionMessage = new StringBuilder();
        // The message is the fixed prefix and document key on one line, then the full exception
        // text including the stack trace.
        exceptionMessage.Append("Error during text extraction from ");
        exceptionMessage.Append(documentKey);
        exceptionMessage.AppendLine();
        exceptionMessage.Append(exception.ToString());
        this.IndexErrorMessage(exceptionMessage.ToString());
    }

    /// <summary>
    /// Outputs error message
    /// </summary>
    /// <param name="errorMessage">
    /// Error message
    /// </param>
    private void IndexErrorMessage(string errorMessage)
    {
        // Always passes false as the second argument.
        _diagnostics.Index(errorMessage, false);
    }

    private static string GetInnerPath(string path, string name)
    {
        // Joins with the index's separator; for example "docs" and "a.txt" become "docs",
        // separator, "a.txt". A null path gives the separator followed by the name.
        string result = path + GalnoRas.Search.Index.DirectorySeparatorText + name;
        return result;
    }
}
