using System;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;

/// <summary>
/// Auxiliary context class for <see cref="GalnoRas.Viewer.Viewer"/>
/// </summary>
internal sealed class DocumentViewer : IAuxDisposable, IDisposable
{
    /// <summary>
    /// Disposed with the wrapper. The service objects below are created on first use and dropped on
    /// Dispose.
    /// </summary>
    private Viewer context;
    private bool isDisposed;
    private HtmlViewer pages;
    private PdfViewHandler2 printing;
    private ViewService search;

    private EventHandler disposed;

    /// <summary>
    /// Opens a file with default load options.
    /// </summary>
    public DocumentViewer(string filePath) : this(filePath, LoadOptions.Default)
    {
    }

    /// <summary>
    /// Opens a stream with default load options.
    /// </summary>
    public DocumentViewer(Stream stream) : this(stream, LoadOptions.Default)
    {
    }

    /// <summary>
    /// Opens a file.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <param name="loadOptions">Load options.</param>
    public DocumentViewer(string filePath, LoadOptions loadOptions)
    {
        // Check the file exists
        if (!File.Exists(filePath)) { throw new FileNotFoundException(StringTable.Lookup(678713671), filePath); }

        // Create the internal base viewer context from opened stream
        var fileStream = File.OpenRead(filePath);
        // The file stream is opened here, so the viewer is passed false. The stream constructor
        // passes true for a caller's stream instead.
        try
        {
            context = new Viewer(fileStream, loadOptions, false);
        }
        catch
        {
            fileStream.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Opens a stream.
    /// </summary>
    /// <param name="stream">Stream.</param>
    /// <param name="loadOptions">Load Options.</param>
    public DocumentViewer(Stream stream, LoadOptions loadOptions)
    {
        // The stream is checked for readability before any viewer is created.
        StreamUtilities.ValidateReadable(stream, true);

        // Do not close given stream internally
        context = new Viewer(stream, loadOptions, true);
    }

    /// <summary>
    /// Hidden internal access to the viewer context.
    /// </summary>
    internal Viewer GetViewer()
    {
        // Every accessor, GetFileInfo2 included, throws once the wrapper is disposed.
        if (IsDisposed) throw new ObjectDisposedException(StringTable.Lookup(678683754));
        return context;
    }

    public HtmlViewer Pages()
    {
        if (IsDisposed) throw new ObjectDisposedException(StringTable.Lookup(678683754));
        // The same instance is returned on every call until Dispose.
        if (pages == null) pages = new HtmlViewer(this);
        return pages;
    }

    public ViewService Search()
    {
        if (IsDisposed) throw new ObjectDisposedException(StringTable.Lookup(678683754));
        if (search == null) search = new ViewService(this);
        return search;
    }

    public PdfViewHandler2 Printing()
    {
        if (IsDisposed) throw new ObjectDisposedException(StringTable.Lookup(678683754));
        if (printing == null) printing = new PdfViewHandler2(this);
        return printing;
    }

    public GalnoRas.Viewer.Results.FileInfo GetFileInfo2()
    {
        return GetViewer().GetFileInfo();
    }

    /// <summary>
    /// Gets a value indicating whether the instance is disposed.
    /// </summary>
    public bool IsDisposed
    {
        get { return isDisposed; }
    }

    public void Dispose()
    {
        // A second Dispose does nothing, so the Disposed event fires at most once.
        if (isDisposed) return;
        context.Dispose();
        context = null;
        pages = null;
        search = null;
        printing = null;
        isDisposed = true;
        // Copying to a local keeps a concurrent remove from nulling the delegate between the check
        // and the call.
        EventHandler handler = disposed;
        if (handler != null) handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Occurs when the instance is disposed.
    /// </summary>
    public event EventHandler Disposed
    {
        // Lock-free add and remove: each retries until no other thread has changed the delegate
        // between the read and the compare-exchange.
        add
        {
            EventHandler original, combined;
            do
            {
                original = disposed;
                combined = (EventHandler)Delegate.Combine(original, value);
            }
            while (original != System.Threading.Interlocked.CompareExchange(ref disposed, combined, original));
        }
        remove
        {
            EventHandler original, combined;
            do
            {
                original = disposed;
                combined = (EventHandler)Delegate.Remove(original, value);
            }
            while (original != System.Threading.Interlocked.CompareExchange(ref disposed, combined, original));
        }
    }
}
