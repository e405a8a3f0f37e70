/*
 * Presents a Document through IDocumentHandle. The key, the fields and the text come from the
 * wrapped document via reader helpers, while metadata is always empty and images and the record
 * reader are null. Dispose does nothing, so disposing the adapter leaves the document untouched.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Search.Common;

internal sealed class SearchDocumentAdapter : IDocumentHandle, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Document document;

    public SearchDocumentAdapter(Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// One shared empty array is returned on every call instead of allocating a new one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly DocumentField[] emptyFields = Array.Empty<DocumentField>();

    public void Dispose()
    {
    }

    [SpecialName]
    public String DocumentKey()
    {
        return document.DocumentKey;
    }

    public DocumentField[] GetFields()
    {
        return DocumentFieldReader.asnp(document);
    }

    public DocumentField[] GetMetadataFields()
    {
        return emptyFields;
    }

    /// <summary>
    /// This returns null rather than an empty array, so callers must check for it.
    /// </summary>
    public DocumentImage[] GetImages()
    {
        return null;
    }

    /// <summary>
    /// Only fieldName is passed on. The flag argument does not affect the result.
    /// </summary>
    public CharSource GetText(String fieldName, bool flag)
    {
        return new FieldReference(DocumentTextReader2.FromDocument(document, fieldName));
    }

    public IRecordReader __n34b6ad365e6fdd5c4c21ccba()
    {
        return null;
    }
}
