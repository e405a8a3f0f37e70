/*
 * Records the outcome of processing one file: file details captured at construction, then either a
 * result with an output stream, a result without one, or an error. Each outcome is mirrored into
 * the DocumentResultSignature built from the same file info. SaveTo writes the stored stream under
 * the file's name, so a result with a stream must be set first, and Dispose14 releases that stream
 * afterwards.
 */
using System;
using System.IO;
using GalnoRas.Signature.Domain;

internal sealed class DocumentResultHolder
{
    private DateTime timestamp;
    private string title;
    private string author;
    private readonly long startOffset;
    private readonly long endOffset;
    private Stream stream;
    private IResult result;
    private DocumentResultSignature resultSignature;
    private bool hasError;
    private string errorMessage;

    internal DocumentResultHolder(IFileInfo syncProcessor)
    {
        SetTimestamp(syncProcessor.Modified());
        // Title holds the file path and Author holds the file name, as taken from the file info.
        SetTitle(syncProcessor.FilePath());
        SetAuthor(syncProcessor.FileName());
        startOffset = syncProcessor.Offset();
        // endOffset stores Size() as is; it is not added to the start offset.
        endOffset = syncProcessor.Size();
        SetResultSignature(new DocumentResultSignature(syncProcessor));
    }

    internal DateTime Timestamp()
    {
        return timestamp;
    }

    private void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    internal string Title()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }

    internal string Author()
    {
        return author;
    }

    private void SetAuthor(string value)
    {
        author = value;
    }

    internal long StartOffset()
    {
        return startOffset;
    }

    internal long EndOffset()
    {
        return endOffset;
    }

    internal Stream Stream()
    {
        return stream;
    }

    internal void SetStream(Stream value)
    {
        stream = value;
    }

    internal IResult Result()
    {
        return result;
    }

    internal void SetResult(IResult value)
    {
        result = value;
    }

    internal DocumentResultSignature ResultSignature()
    {
        return resultSignature;
    }

    internal void SetResultSignature(DocumentResultSignature value)
    {
        resultSignature = value;
    }

    internal bool HasError()
    {
        return hasError;
    }

    private void SetHasError(bool value)
    {
        hasError = value;
    }

    internal string ErrorMessage()
    {
        return errorMessage;
    }

    private void SetErrorMessage(string value)
    {
        errorMessage = value;
    }

    internal void SetResult(IResult result, Stream resultStream)
    {
        SetStream(resultStream);
        SetResult(result);

        // Rewinds the output so SaveTo writes it from the start; a non-seekable stream is left at
        // its current position.
        if ((Stream() != null) && Stream().CanSeek)
        {
            Stream().Seek(0, SeekOrigin.Begin);
        }

        ResultSignature().SetDestinDocumentSize(resultStream.Length);
        ResultSignature().CopyFrom(result);
    }

    internal void SetResultWithoutStream(IResult result)
    {
        SetStream((Stream) null);
        SetResult(result);

        // Size 0 records that no output document was produced.
        ResultSignature().SetDestinDocumentSize(0);

        ResultSignature().CopyFrom(result);
    }

    internal void SetError(Exception exception)
    {
        // Only the error fields change; any earlier result and stream stay as they were.
        SetHasError(true);
        SetErrorMessage(exception.Message);
        ResultSignature().SetErrorMessage(exception.Message);
    }

    internal void SaveTo(IDocumentWriter archiveAndFile)
    {
        archiveAndFile.Save(Author(), Stream());
    }

    internal DocumentResultSignature GetResultSignature()
    {
        return ResultSignature();
    }

    public void Dispose14()
    {
        // Clearing the field after disposing makes a second call a no-op.
        Stream()?.Dispose();
        SetStream((Stream) null);
    }
}
