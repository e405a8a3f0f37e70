/*
 * Renders one page into a stream obtained from a factory and then hands the stream back for
 * release. RenderPage asks the factory for a stream and rejects it if creation fails or the stream
 * is null, unseekable or read-only. It then calls the subclass's WritePageStream and rewinds the
 * stream to where it started. Failures are logged and surfaced as GalnoRasViewerException, except
 * cancellation, which passes through. GetTypedSource lets subclasses view the wrapped document as
 * a concrete type.
 */
#pragma warning disable 465

using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using System;
using System.IO;

internal abstract class PageStreamRenderer2 : IPageRenderer
{
    private readonly IViewerDocument document;

    protected internal abstract void WritePageStream(int page, Stream destinationStream);

    protected PageStreamRenderer2(IViewerDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678684756));
        }
        this.document = document;
    }

    /// <summary>
    /// The null, seek and write checks run before the try block, so ReleasePageStream only receives
    /// streams that reached WritePageStream, whether the write succeeds or throws.
    /// </summary>
    public void RenderPage(int page, IPageStreamFactory value, ILogger log)
    {
        Stream stream;
        string message, messageWarning, messageCannotSeek, messageCannotWrite;

        try
        {
            stream = value.CreatePageStream(page);
        }
        catch (Exception exception)
        {
            message = string.Format(StringTable.Lookup(678686625),
                value.GetType().Name, page, exception.GetType().Name, exception.Message);

            log.Error(message, exception);
            throw new GalnoRasViewerException(message);
        }
        if (stream == null)
        {
            messageCannotSeek = String.Format(StringTable.Lookup(678686534),
                value.GetType().Name, page);

            log.Error(messageCannotSeek, new NullReferenceException(String.Format(StringTable.Lookup(678686445),
                value.GetType().Name, page)));
            throw new GalnoRasViewerException(messageCannotSeek);
        }
        if (!stream.CanSeek)
        {
            message = string.Format(StringTable.Lookup(678686240),
                value.GetType().Name,
                stream.GetType().Name,
                page);

            log.Error(message, new InvalidOperationException(message));
            throw new GalnoRasViewerException(message);
        }
        if (!stream.CanWrite)
        {
            messageCannotWrite = string.Format(StringTable.Lookup(678686135),
                value.GetType().Name,
                stream.GetType().Name,
                page);

            log.Error(messageCannotWrite, new InvalidOperationException(messageCannotWrite));
            throw new GalnoRasViewerException(messageCannotWrite);
        }

        // Saved so the stream can be returned to this point after writing, letting a reader start
        // at the page data instead of at its end; the rewind is skipped when writing throws.
        long initialStreamPosition = stream.Position;
        try
        {
            WritePageStream(page, stream);
            if (stream.Position != initialStreamPosition)
            {
                stream.Position = initialStreamPosition;
            }
        }
        catch (OperationCanceledException)
        {
            // Cancellation and the viewer's own exceptions propagate untouched instead of being
            // rewrapped by the general handler below.
            throw;
        }
        catch (GalnoRasViewerException)
        {
            throw;
        }
        catch (Exception exception)
        {
            // An exception whose message matches this table entry is turned into cancellation and
            // is not logged as an error.
            if (exception.Message == StringTable.Lookup(678671661))
            {
                throw new OperationCanceledException();
            }

            message = exception.Message;
            // When the message matches this other entry and an inner exception exists, the inner
            // message and type are folded into the text; otherwise the outer message and type name
            // are used.
            if (message == StringTable.Lookup(678686000) && exception.InnerException != null)
            {
                message = string.Format(StringTable.Lookup(678685981), exception.Message, exception.InnerException.Message, exception.InnerException.GetType().Name);
            }
            else
            {
                message = string.Format(StringTable.Lookup(678686055), exception.Message, exception.GetType().Name);
            }

            log.Error(message, exception);
            throw new GalnoRasViewerException(message);
        }
        finally
        {
            try
            {
                value.ReleasePageStream(page, stream);
            }
            catch (Exception exception)
            {
                // Release failures are only logged as warnings, so they never replace an exception
                // that is already leaving the try block.
                messageWarning = string.Format(StringTable.Lookup(678686071),
                    value.GetType().Name, page, exception.GetType().Name, exception.Message);
                log.Warning(messageWarning);
            }
        }
    }

    protected T GetTypedSource<T>() where T : class
    {
        // The as cast yields null for a document of another type, which is reported as
        // InvalidCastException instead of being returned.
        T viewObject = document as T;
        if (viewObject == null)
        {
            throw new InvalidCastException(StringTable.Lookup(678685705));
        }
        return viewObject;
    }
}
