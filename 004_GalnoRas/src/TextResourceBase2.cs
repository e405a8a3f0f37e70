using GalnoRas.Viewer;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Holds its content either as text or as a seekable stream. The other form is built on first
/// request and cached, and the resource owns the stream from then on.
/// </summary>
internal abstract class TextResourceBase2 : IResourceHandle, IAuxDisposable, IDisposable, IEquatable<IResourceHandle>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long _initialPosition; // Position of the stream when it was first wrapped by this resource object

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream _binaryContent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _textualContent;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Encoding _originalEncoding;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isDisposed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventHandler _disposed;

    /// <summary>
    /// Gets the format of the text resource.
    /// </summary>
    /// <returns>The source file type.</returns>
    public abstract SourceFileType GetFormat();

    /// <summary>
    /// Initializes a new instance of the <see cref="TextResourceBase2"/> class.
    /// </summary>
    /// <param name="name">The name of the text file without extension.</param>
    /// <param name="textualContent">The textual content of the file.</param>
    /// <param name="originalEncoding">The encoding format of the text.</param>
    protected internal TextResourceBase2(string name, string textualContent, Encoding originalEncoding)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name of the text resource"), "name");
        if (TextDirectionHelper.IsWhiteSpaceOnly(textualContent))
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Textual content"), "textualContent");
        if (originalEncoding == null)
            throw new ArgumentNullException("originalEncoding");

        // Ensure no extension
        _name = Path.GetFileNameWithoutExtension(name);
        _textualContent = textualContent;
        _originalEncoding = originalEncoding;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextResourceBase2"/> class.
    /// </summary>
    /// <param name="name">The name of the text file without extension.</param>
    /// <param name="binaryContent">The binary content of the file.</param>
    /// <param name="originalEncoding">The document encoding.</param>
    protected internal TextResourceBase2(string name, Stream binaryContent, Encoding originalEncoding)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
            throw new ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", "Name of the text resource"), "name");
        if (originalEncoding == null)
            throw new ArgumentNullException("originalEncoding");
        if (binaryContent == null)
            throw new ArgumentNullException("binaryContent");
        if (!binaryContent.CanRead)
            throw new ArgumentException("Stream should be readable", "binaryContent");
        if (!binaryContent.CanSeek)
            throw new ArgumentException("Stream should be seekable", "binaryContent");
        if (binaryContent.Length < 1L)
            throw new ArgumentException("Stream cannot be empty", "binaryContent");
        // At least two bytes must remain from the current position. A 10-byte stream is accepted
        // only at positions 0 to 8.
        if (binaryContent.Position >= binaryContent.Length - 1)
            throw new ArgumentException("Stream position points to the last byte", "binaryContent");

        // Ensure no extension
        _name = Path.GetFileNameWithoutExtension(name);
        _originalEncoding = originalEncoding;
        _binaryContent = binaryContent;
        // Every later read rewinds to this position, so bytes before it are never decoded,
        // returned or saved.
        _initialPosition = binaryContent.Position;
    }

    #region IAuxDisposable members

    /// <inheritdoc cref="IAuxDisposable.IsDisposed"/>
    public bool IsDisposed
    {
        get
        {
            return _isDisposed;
        }
    }

    /// <inheritdoc cref="IAuxDisposable.Disposed"/>
    public event EventHandler Disposed
    {
        // The loop retries CompareExchange until no other thread has replaced the delegate in
        // between, so concurrent subscriptions are not lost.
        add
        {
            EventHandler handler = this._disposed;
            EventHandler comparan;
            do
            {
                comparan = handler;
                EventHandler oval = (EventHandler)Delegate.Combine(comparan, value);
                handler = Interlocked.CompareExchange(ref this._disposed, oval, comparan);
            }
            while ((object)handler != (object)comparan);
        }

        // Uses the same retry loop as add, so a concurrent add or remove is never overwritten.
        remove
        {
            EventHandler handler = this._disposed;
            EventHandler comparan;
            do
            {
                comparan = handler;
                EventHandler oval = (EventHandler)Delegate.Remove(comparan, value);
                handler = Interlocked.CompareExchange(ref this._disposed, oval, comparan);
            }
            while ((object)handler != (object)comparan);
        }
    }

    /// <inheritdoc cref="IAuxDisposable.Dispose"/>
    public void Dispose()
    {
        // A second call returns here, so Disposed is raised only once.
        if (_isDisposed)
            return;

        if (_binaryContent != null)
        {
            // The stream is disposed even when the caller passed it in, so the caller's stream
            // cannot be used after this resource is disposed.
            _binaryContent.Dispose();
            _binaryContent = null;
        }

        _textualContent = null;
        _isDisposed = true;
        // Copies the delegate to a local first, so an unsubscribe between the check and the call
        // cannot make it invoke null.
        EventHandler evt = _disposed;
        evt?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region IEquatable<IResourceHandle> members

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
    public bool Equals(IResourceHandle other)
    {
        // Reference equality only: two resources with the same name and content are not equal.
        return this == other;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the file format of the text resource.
    /// </summary>
    /// <returns>The format.</returns>
    IFormatDescriptor IResourceHandle.GetFileFormat()
    {
        return (IFormatDescriptor)this.GetFormat();
    }

    /// <summary>
    /// Gets a file name for the text resource without the extension.
    /// </summary>
    /// <returns>The name.</returns>
    public string ResourceName()
    {
        return this._name;
    }

    /// <summary>
    /// Gets a file name for the text resource including its original extension.
    /// </summary>
    /// <returns>The name.</returns>
    public string FullFileName()
    {
        var format = GetFormat();
        return this._name + "." + format.FileExtension;
    }

    /// <summary>
    /// Gets the original character encoding for the text.
    /// </summary>
    /// <returns>The character encoding.</returns>
    public Encoding GetOriginalEncoding()
    {
        if (_isDisposed)
            throw new ObjectDisposedException("TextResourceBase");
        return this._originalEncoding;
    }

    /// <summary>
    /// Gets a readable binary stream with the text using the original encoding format.
    /// </summary>
    /// <returns>The binary content.</returns>
    public Stream GetBinaryContent()
    {
        if (_isDisposed)
            throw new ObjectDisposedException("TextResourceBase");

        // Text-built resources are encoded once into a MemoryStream, which is cached and returned
        // by every later call.
        if (_binaryContent == null)
        {
            // If the original content was textual, then its binary representation was not provided, let's convert it from the textual form and wrap in memory stream
            _binaryContent = new MemoryStream();
            // The writer is flushed but never disposed, because disposing a StreamWriter closes
            // the stream it writes to.
            StreamWriter writer = new StreamWriter(_binaryContent, this._originalEncoding);
            writer.Write(this._textualContent);
            writer.Flush();
            _binaryContent.Position = 0L;
            _initialPosition = 0L;
        }
        else if (_binaryContent.Position != _initialPosition)
            _binaryContent.Position = _initialPosition;
        return _binaryContent;
    }

    /// <summary>
    /// Gets the desearialized textual content of the file.
    /// </summary>
    /// <returns>The textual content.</returns>
    public string GetTextualContent()
    {
        if (_isDisposed)
            throw new ObjectDisposedException("TextResourceBase");

        // Decoded once. Later calls return the cached string without touching the stream.
        if (this._textualContent == null)
        {
            // If the original content was binary, then textual content was not provided, and we need to deserialize it from the binary stream
            if (_binaryContent.Position != _initialPosition)
                _binaryContent.Position = _initialPosition;
            // StreamReader detects byte order marks by default, so a BOM in the stream takes
            // precedence over _originalEncoding. The reader is left undisposed so the stream stays
            // open.
            var reader = new StreamReader(_binaryContent, this._originalEncoding);
            _textualContent = reader.ReadToEnd();
            // Rewinds after reading, so the next GetBinaryContent or Save3 starts at the initial
            // position.
            _binaryContent.Position = _initialPosition;
        }

        return _textualContent;
    }

    #endregion

    #region Public members


    /// <summary>
    /// Saves the binary content of this resource to the specified file.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    public void Save3(string filePath)
    {
        if (_isDisposed)
            throw new ObjectDisposedException("TextResourceBase");

        using (var fileStream = File.Create(filePath))
        {
            // Writes from the initial position, not from wherever a caller last left the shared
            // stream. File.Create overwrites an existing file.
            StreamGuard.CopyStream(GetBinaryContent(), fileStream, true);
        }
    }
    #endregion
}
