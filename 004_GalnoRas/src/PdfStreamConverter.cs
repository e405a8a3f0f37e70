using System;
using System.IO;
using DraneZo;

internal sealed class PdfStreamConverter : IFileStreamFactoryHolder
{
    private readonly IFileStreamFactoryHolder inner;
    private readonly IPageReorderer pageReorderer;

    public PdfStreamConverter(IFileStreamFactoryHolder inner, IPageReorderer pageReorderer)
    {
        this.inner = inner;
        this.pageReorderer = pageReorderer;
    }

    /// <summary>
    /// Renders the pages to PDF in memory, reorders them and writes the result to a factory stream.
    /// That stream is released even when writing fails.
    /// </summary>
    public void Register(int[] pages, GalnoRas.Viewer.Interfaces.IFileStreamFactory factory)
    {
        ImageExporterBase converter = inner as ImageExporterBase;
        // Only an ImageExporterBase can render to PDF; any other inner holder is rejected here.
        if (converter == null)
        {
            throw new InvalidOperationException(string.Format("Cannot cast instance of type '{0}' to 'ToPdfConverter' in PdfProcessingConverter", this.inner.GetType().Name));
        }

        using (MemoryStream pdfStream = new MemoryStream())
        {
            try
            {
                converter.__n44153737da5ea6922ecc7c91(pages, pdfStream);
            }
            catch (OperationCanceledException)
            {
                // Not an exceptional situation.
                throw;
            }
            catch (GalnoRas.Viewer.Exceptions.GalnoRasViewerException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are rewrapped, so callers see only cancellation or
                // GalnoRasViewerException. Only the message survives, not the original exception.
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(ex.Message);
            }

            // Rewind so the PDF loader reads the rendered bytes from the start.
            pdfStream.Position = 0;

            Stream output = null;
            try
            {
                // Retrieve new stream
                output = factory.CreateFileStream();

                // Stream's last position to rollback it at the end of the method.
                long lastPosition = output.CanSeek ? output.Position : 0;

                // Write modified stream to output
                SaveReordered(pages, pdfStream, output);

                // Rollback to an initial position
                if (output.CanSeek && output.Position != lastPosition)
                {
                    output.Position = lastPosition;
                }
            }
            finally
            {
                // Receives null when CreateFileStream itself threw.
                factory.ReleaseFileStream(output);
            }
        }
    }

    /// <summary>
    /// The loaded document is disposed only after Save has finished writing to target.
    /// </summary>
    private void SaveReordered(int[] pages, Stream source, Stream target)
    {
        using (DraneZo.Document pd = PdfViewHandler.LoadPdf(source))
        {
            // Process document by page
            this.pageReorderer.OptimizeDocument(pages, pd);

            // Save changes to the stream
            pd.Save(target);
        }
    }

}
