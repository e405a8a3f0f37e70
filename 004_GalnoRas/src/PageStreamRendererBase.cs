/*
 * Drives the rendering of one page into a caller-supplied stream. RenderPage gets the stream from
 * an IPageStreamFactory, validates it, lets the subclass's WritePage fill it and hands it back to
 * the factory for release. Errors from the factory or from WritePage are logged and rethrown as
 * GalnoRasViewerException, while cancellation passes through unchanged. Subclasses reach the
 * viewer document given to the constructor through GetDocument.
 */
using System;
using System.IO;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;

/// <summary>
/// Renders a page into a stream obtained from a page stream factory.
/// </summary>
internal abstract class PageStreamRendererBase : IPageRenderJob
{
    private readonly IDocumentViewer document;

    /// <summary>
    /// Implemented by subclasses to write the page content; it may move the stream position, which
    /// RenderPage restores afterwards.
    /// </summary>
    protected internal abstract void WritePage(int pageNumber, Stream pageStream);

    protected PageStreamRendererBase(IDocumentViewer document)
    {
        if (document == null)
        {
            throw new ArgumentNullException("document");
        }
        this.document = document;
    }

    /// <summary>
    /// The stream must be created without throwing, be non-null, and be seekable and writable. Each
    /// failure is logged and thrown as GalnoRasViewerException before rendering starts.
    /// </summary>
    public void RenderPage(int pageNumber, IPageStreamFactory pageStreamFactory, ILogger logger)
    {
        // The checks run in order: creation, null, seekability, then writability, and only the
        // last two have a stream to release before throwing.
        Stream pageStream;
        try
        {
            pageStream = pageStreamFactory.CreatePageStream(pageNumber);
        }
        catch (Exception ex)
        {
            string message = string.Format("IPageStreamFactory inheritor '{0}' has failed to create a page stream for a page #{1} — a {2} ({3}) was thrown", new object[] { pageStreamFactory.GetType().Name, pageNumber, ex.GetType().Name, ex.Message });
            logger.Error(message, ex);
            throw new GalnoRasViewerException(message);
        }

        if (pageStream == null)
        {
            string message = string.Format("IPageStreamFactory inheritor '{0}' has returned a null page stream for a page #{1}", pageStreamFactory.GetType().Name, pageNumber);
            logger.Error(message, new NullReferenceException(string.Format("{0}.CreatePageStream({1}) method has returned a null reference", pageStreamFactory.GetType().Name, pageNumber)));
            throw new GalnoRasViewerException(message);
        }

        // Seeking is required because the position is saved before WritePage and restored after
        // it.
        if (!pageStream.CanSeek)
        {
            string message = string.Format("IPageStreamFactory inheritor '{0}' has returned a stream '{1}' for a page #{2}, which does not support a seek operation (moving a pointer)", pageStreamFactory.GetType().Name, pageStream.GetType().Name, pageNumber);
            logger.Error(message, new InvalidOperationException(message));
            ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageStream, logger);
            throw new GalnoRasViewerException(message);
        }

        if (!pageStream.CanWrite)
        {
            string message = string.Format("IPageStreamFactory inheritor '{0}' has returned a stream '{1}' for a page #{2}, which does not support a write operation", pageStreamFactory.GetType().Name, pageStream.GetType().Name, pageNumber);
            logger.Error(message, new InvalidOperationException(message));
            ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageStream, logger);
            throw new GalnoRasViewerException(message);
        }

        // For example, a stream at position 0 that WritePage fills with 4096 bytes ends at 4096
        // and is reset to 0, so the consumer can read the page from its start.
        long position = pageStream.Position;
        try
        {
            WritePage(pageNumber, pageStream);
            if (pageStream.Position != position)
            {
                pageStream.Position = position;
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation and viewer errors that are already wrapped are rethrown as they are,
            // without logging or rewrapping.
            throw;
        }
        catch (GalnoRasViewerException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // A message of exactly "Interrupted by user" becomes a cancellation rather than a
            // logged error.
            if (ex.Message == "Interrupted by user")
            {
                throw new OperationCanceledException();
            }

            string message = ex.Message;
            // For "Image export failed." with an inner exception, the inner message and type are
            // appended, as in "Image export failed. - Out of memory (OutOfMemoryException)".
            // Otherwise only the outer type name is added.
            if (message == "Image export failed." && ex.InnerException != null)
            {
                message = string.Format("{0} - {1} ({2})", ex.Message, ex.InnerException.Message, ex.InnerException.GetType().Name);
            }
            else
            {
                message = string.Format("{0} ({1})", ex.Message, ex.GetType().Name);
            }
            logger.Error(message, ex);
            throw new GalnoRasViewerException(message);
        }
        finally
        {
            // Release runs on both success and failure. Streams rejected by the checks above are
            // released by those checks before they throw.
            // A release failure is only warned about, so it does not replace an exception
            // already propagating.
            ReleasePageStreamOrWarn(pageNumber, pageStreamFactory, pageStream, logger);
        }
    }

    /// <summary>
    /// Any exception of any type from ReleasePageStream becomes a Warning log entry, and the method
    /// returns normally.
    /// </summary>
    private static void ReleasePageStreamOrWarn(int pageNumber, IPageStreamFactory pageStreamFactory, Stream pageStream, ILogger logger)
    {
        try
        {
            pageStreamFactory.ReleasePageStream(pageNumber, pageStream);
        }
        catch (Exception ex)
        {
            logger.Warning(string.Format("IPageStreamFactory inheritor '{0}' has failed to release a page stream for a page #{1} — a {2} ({3}) was thrown", new object[] { pageStreamFactory.GetType().Name, pageNumber, ex.GetType().Name, ex.Message }));
        }
    }

    protected T GetDocument<T>() where T : class
    {
        // The as-cast yields null for an incompatible T, which is thrown as InvalidCastException
        // instead of being returned.
        T typedDocument = document as T;
        if (typedDocument == null)
        {
            throw new InvalidCastException("Could not cast document to the specified type.");
        }
        return typedDocument;
    }
}
