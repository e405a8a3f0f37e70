/// <summary>
/// Finishes a signature operation on a PDF document. The three-argument overload does the work and
/// the other two forward to it with state false, ExportToImage also passing a null stream. When the
/// operation is a PdfSignatureHandler2 with pending changes, it saves the document, completes the
/// operation's progress tracker with the process result and logs the outcome. It then disposes the
/// document and returns the handler.
/// </summary>
internal sealed class ConversionHandler : TypeCache<ConversionHandler>, IDocumentReader
{
    public object ExportToStream(System.IO.Stream stream, SignatureOperation operation)
    {
        return ExportToStream(stream, operation, false);
    }

    public object ExportToImage(SignatureOperation operation)
    {
        return ExportToStream(null, operation, false);
    }

    public object ExportToStream(System.IO.Stream stream, SignatureOperation operation, object state)
    {
        PdfSignatureHandler2 handler = operation as PdfSignatureHandler2;
        // When the operation is not a PdfSignatureHandler2, handler is null, so the method returns
        // null.
        if (handler == null)
        {
            return handler;
        }
        DraneZo.Document document = handler.PdfDocument();
        if (handler.HasPendingChanges())
        {
            System.Exception error = null;
            try
            {
                handler.LogSaveStart();
                document.Save();
                // The tracker is completed only after Save returns, so a failed save never reports
                // completion.
                operation.GetProgressTracker().Complete(operation.GetProcessInput().GetResult());
            }
            catch (System.Exception ex)
            {
                error = ex;
                // The catch only records the exception for the finally block and rethrows with its
                // stack intact, so logging sees either null or the failure.
                throw;
            }
            finally
            {
                handler.LogSaveResult(error);
            }
        }
        // A save exception leaves the method before this line, so the document is disposed only on
        // the success path or when nothing was pending.
        document.Dispose();
        return handler;
    }
}
