/*
 * Owns a Viewer opened from a file path or from a caller's stream, and hands out three lazily
 * created accessor wrappers over it. Every getter throws ObjectDisposedException after disposal.
 * Dispose releases the viewer once, drops the cached accessors and raises the Disposed event.
 * Handlers for that event are added and removed without a lock.
 */
using System;
using System.IO;
using System.Threading;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal sealed class ViewerDocument : IAuxDisposable, IDisposable
{
    private Viewer _viewer;
    private bool _isDisposed;
    private ViewerHtmlRenderer _pageAccessor;
    private PdfViewAdapter _searchAccessor;
    private ViewerWrapper _exportAccessor;
    private EventHandler _disposedEventHandler;

    public ViewerDocument(string filePath, LoadOptions loadOptions)
    {
        if (!File.Exists(filePath))
            throw new FileNotFoundException("Specified file was not found", filePath);

        // The file stream is handed to Viewer with false, while the stream constructor passes
        // true.
        FileStream stream = File.OpenRead(filePath);
        _viewer = new Viewer(stream, loadOptions, false);
    }

    public ViewerDocument(Stream stream, LoadOptions loadOptions)
    {
        StreamGuard.ValidateReadableStream(stream, true);
        _viewer = new Viewer(stream, loadOptions, true);
    }

    internal Viewer GetViewer()
    {
        if (IsDisposed)
            throw new ObjectDisposedException("Document");
        return _viewer;
    }

    public ViewerHtmlRenderer GetPageAccessor()
    {
        if (IsDisposed)
            throw new ObjectDisposedException("Document");
        // The accessor is created on first request and cached. Later calls return the same
        // instance until Dispose clears it.
        if (_pageAccessor == null)
            _pageAccessor = new ViewerHtmlRenderer(this);
        return _pageAccessor;
    }

    public ViewerWrapper GetExportAccessor()
    {
        if (IsDisposed)
            throw new ObjectDisposedException("Document");
        if (_exportAccessor == null)
            _exportAccessor = new ViewerWrapper(this);
        return _exportAccessor;
    }

    public PdfViewAdapter GetSearchAccessor()
    {
        if (IsDisposed)
            throw new ObjectDisposedException("Document");
        if (_searchAccessor == null)
            _searchAccessor = new PdfViewAdapter(this);
        return _searchAccessor;
    }

    /// <summary>
    /// Goes through GetViewer, so it also throws ObjectDisposedException after disposal.
    /// </summary>
    public GalnoRas.Viewer.Results.FileInfo GetFileInfo2()
    {
        return GetViewer().GetFileInfo();
    }

    public bool IsDisposed
    {
        get { return _isDisposed; }
    }

    public void Dispose()
    {
        // Repeated calls return here, so the viewer is disposed and the event is raised only once.
        if (_isDisposed)
            return;

        _viewer.Dispose();
        _viewer = null;

        _pageAccessor = null;
        _exportAccessor = null;
        _searchAccessor = null;
        _isDisposed = true;

        // The handler is read into a local variable so that a concurrent remove between the null
        // check and the call cannot leave it null.
        EventHandler disposedEventHandler = _disposedEventHandler;
        if (disposedEventHandler != null)
            disposedEventHandler(this, EventArgs.Empty);
    }

    public event EventHandler Disposed
    {
        add
        {
            EventHandler newEventHandler;
            EventHandler oldEventHandler;
            // Compare-and-swap loop: it combines the current delegate with the new handler and
            // retries if another thread changed the field in the meantime, so no subscription is
            // lost without taking a lock.
            do
            {
                oldEventHandler = _disposedEventHandler;
                newEventHandler = (EventHandler) Delegate.Combine(oldEventHandler, value);
            }
            while (Interlocked.CompareExchange(ref _disposedEventHandler, newEventHandler, oldEventHandler) != oldEventHandler);
        }
        remove
        {
            EventHandler oldEventHandler;
            EventHandler newEventHandler;
            // Same retry loop as add, but using Delegate.Remove.
            do
            {
                oldEventHandler = _disposedEventHandler;
                newEventHandler = (EventHandler) Delegate.Remove(oldEventHandler, value);
            }
            while (Interlocked.CompareExchange(ref _disposedEventHandler, newEventHandler, oldEventHandler) != oldEventHandler);
        }
    }
}
