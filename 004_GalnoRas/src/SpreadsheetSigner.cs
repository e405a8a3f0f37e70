/*
 * Writes a workbook that was signed in memory back into the document's own input stream. Every
 * public entry point ends in the three-argument ExportToStream. That overload acts only when the
 * operation is a WorkbookSignatureProcessor2 with pending changes: it saves to a memory buffer,
 * copies the buffer into the rewound input stream and reports the buffer length as progress.
 * Save-start and save-result logging bracket the work.
 */
using System;
using System.IO;
using Aspose.Cells;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SpreadsheetSigner : TypeCache<SpreadsheetSigner>, IDocumentReader
{
    /// Writes the signed workbook.
    ///
    /// @param stream    document stream
    /// @param operation signature operation
    /// @return signature operation
    public object ExportToStream(Stream stream, SignatureOperation operation)
    {
        return this.ExportToStream(stream, operation, false);
    }

    /// Writes the signed workbook.
    ///
    /// @param operation signature operation
    /// @return signature operation
    public object ExportToImage(SignatureOperation operation)
    {
        // Passing null is harmless here, because the three-argument overload never reads its
        // stream parameter.
        return this.ExportToStream(null, operation, false);
    }

    /// <summary>
    /// Saves the signed workbook back to the source stream.
    /// </summary>
    /// <param name="stream">Document stream.</param>
    /// <param name="operation">Signature operation.</param>
    /// <param name="optimizeMemory">Not used.</param>
    /// <returns>The workbook processor.</returns>
    public object ExportToStream(Stream stream, SignatureOperation operation, object optimizeMemory)
    {
        WorkbookSignatureProcessor2 processor = operation as WorkbookSignatureProcessor2;
        // Any other operation type, or no pending changes, skips saving; the method then returns
        // the processor, which is null when the cast failed.
        if (processor != null && processor.HasPendingChanges())
        {
            Exception error = null;
            try
            {
                processor.LogSaveStart();
                Workbook workbook = processor.Workbook;
                // Xlsx is the fallback when there is no input document or no load options;
                // otherwise the format follows the load options.
                Aspose.Cells.SaveFormat saveFormat = Aspose.Cells.SaveFormat.Xlsx;
                SignatureDocument document = processor.GetProcessInput();
                GalnoRas.Signature.Options.LoadOptions loadOptions = document == null ? null : document.GetLoadOptions();
                if (loadOptions != null)
                {
                    saveFormat = GalnoRas.Signature.Options.SpreadsheetSaveOptions.ToSaveFormat(loadOptions);
                }

                var outputStream = new MemoryStream();

                try
                {
                    workbook.Save(outputStream, saveFormat);
                    processor.GetProcessInput().Rewind();
                    // The saved bytes go to the input document's own stream, not to the stream
                    // argument.
                    Stream destStream = processor.GetProcessInput().ReadSeekableStream();
                    StreamHelper.Copy(outputStream, destStream);
                    // The progress figure is the byte count of the saved buffer.
                    operation.GetProgressTracker().ReportProgress(outputStream.Length);
                }
                finally
                {
                    if (outputStream != null)
                    {
                        ((IDisposable)outputStream).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is kept only so that the finally block can pass it to
                // LogSaveResult, which gets null on success; the original exception is rethrown
                // unchanged.
                error = ex;
                throw;
            }
            finally
            {
                processor.LogSaveResult(error);
            }
        }

        return processor;
    }
}
