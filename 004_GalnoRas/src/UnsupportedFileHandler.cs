/*
 * Always throws FileTypeNotSupportedException, formatting the requested format into a message
 * taken from the FieldNames singleton; nothing is merged.
 */
using GalnoRas.Merger.Exceptions;
using System.Collections.Generic;
using System.IO;

internal sealed class UnsupportedFileHandler : IStreamProvider3
{
    public Stream MergeWorkbooks(List<SourceItem> documents, DocumentFormat format)
    {
        string message = Singleton<FieldNames>.Instance().AlbumField;
        throw new FileTypeNotSupportedException(string.Format(message, format));
    }
}
