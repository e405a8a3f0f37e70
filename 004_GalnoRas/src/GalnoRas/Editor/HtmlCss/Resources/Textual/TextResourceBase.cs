namespace GalnoRas.Editor.HtmlCss.Resources.Textual
{
    using GalnoRas.Editor.HtmlCss.Core.Exceptions;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Base class for all HMTL resource implementations
    /// </summary>
    [ComVisible(false)]
    // Attention! I implement more general interface (IHtmlResource), than less general (IResource) : considering the requirement
    // that my Textual related classes can used for both HTML-dependent, CSS-dependent, and other standalone similar textual markup resources
    public abstract class TextResourceBase : IHtmlResource
    {
        /// <summary>
        /// Supplies the extension used by FilenameWithExtension.
        /// </summary>
        public abstract TextType Type { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly String _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int64 _streamOrigPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Stream _binaryContent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _textualContent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Encoding _origEncoding;

        /// <summary>
        /// With this constructor, the stream is built from the text on first use of ByteContent.
        /// The name is reduced to the file name without extension, so 'web/site.css' gives 'site'.
        /// </summary>
        protected internal TextResourceBase(String name, String textualContent, Encoding originalEncoding)
        {
            if (name.IsNullEmptyOrWhitespaces())
                throw new ArgumentException(String.Format("{0} cannot be NULL, empty or whitespaces", "Name of the text resource"), "name");
            // Whitespace-only text is rejected as well, so _textualContent is never null on this
            // path and TextContent never has to read the stream.
            if (textualContent.IsNullEmptyOrWhitespaces())
                throw new ArgumentException(String.Format("{0} cannot be NULL, empty or whitespaces", "Textual content"), "textualContent");
            if (originalEncoding == null)
                throw new ArgumentNullException("originalEncoding");

            _name = Path.GetFileNameWithoutExtension(name);
            _textualContent = textualContent;
            _origEncoding = originalEncoding;
        }

        /// <summary>
        /// With this constructor, the stream is kept rather than copied. Its current position
        /// becomes the origin, and this instance disposes it.
        /// </summary>
        protected internal TextResourceBase(String name, Stream binaryContent, Encoding originalEncoding)
        {
            if (name.IsNullEmptyOrWhitespaces())
                throw new ArgumentException(String.Format("{0} cannot be NULL, empty or whitespaces", "Name of the text resource"), "name");
            if (originalEncoding == null)
                throw new ArgumentNullException("originalEncoding");
            if (binaryContent == null) throw new ArgumentNullException("binaryContent");
            if (binaryContent.CanRead == false) throw new ArgumentException("Stream should be readable", "binaryContent");
            if (binaryContent.CanSeek == false) throw new ArgumentException("Stream should be seekable", "binaryContent");
            if (binaryContent.Length < 1) throw new ArgumentException("Stream cannot be empty", "binaryContent");
            // At least two bytes must remain after the position. With Length 10, position 8 is
            // accepted and 9 is rejected, and a one-byte stream is always rejected.
            if (binaryContent.Position >= binaryContent.Length - 1)
                throw new ArgumentException("Stream position points to the last byte", "binaryContent");

            _name = Path.GetFileNameWithoutExtension(name);
            _origEncoding = originalEncoding;
            this._binaryContent = binaryContent;
            this._streamOrigPosition = binaryContent.Position;
        }

        /// <summary>
        /// Name of text resource (without extension)
        /// </summary>
        /// <value>
        /// Name of text resource (without extension)
        /// </value>
        public String Name { get { return _name; } }

        /// <summary>
        /// Filename (with extension) of this text resource
        /// </summary>
        /// <value>Filename (with extension) of this text resource</value>
        public String FilenameWithExtension { get { return _name + "." + Type.FileExtension; } }

        /// <summary>
        /// Gets encoding of resource
        /// </summary>
        /// <value>Encoding of resource</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public Encoding Encoding
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("TextResourceBase");
                return _origEncoding;
            }
        }

        /// <summary>
        /// Content of document as stream of bytes
        /// </summary>
        /// <value>Content of document as stream of bytes</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public Stream ByteContent
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("TextResourceBase");

                if (_binaryContent == null)
                {
                    // Built lazily from the text, so the origin of the new stream is 0.
                    _binaryContent = new MemoryStream();
                    // The writer is flushed but not disposed, since disposing it would close the
                    // stream kept in _binaryContent. An encoding with a preamble, such as
                    // Encoding.UTF8, writes its byte order mark first.
                    var wr = new StreamWriter(_binaryContent, _origEncoding);
                    wr.Write(_textualContent);
                    wr.Flush();
                    _binaryContent.Position = 0;
                    _streamOrigPosition = 0;
                }
                else if (_binaryContent.Position != _streamOrigPosition)
                    _binaryContent.Position = _streamOrigPosition;

                return _binaryContent;
            }
        }

        /// <summary>
        /// Gets textual content (original text) of the resource
        /// </summary>
        /// <value>Textual content (original text) of the resource</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public String TextContent
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("TextResourceBase");
                // Reached only for stream-built resources, since the text constructor always sets
                // the text.
                if (_textualContent == null)
                {
                    if (_binaryContent.Position != _streamOrigPosition)
                        _binaryContent.Position = _streamOrigPosition;

                    // The reader is left undisposed for the same reason as the writer in
                    // ByteContent. Reading runs from the origin to the end and then rewinds.
                    var reader = new StreamReader(_binaryContent, _origEncoding);
                    _textualContent = reader.ReadToEnd();
                    _binaryContent.Position = _streamOrigPosition;
                }
                return _textualContent;
            }
        }

        /// <summary>
        /// Saves this text resource to specified location.
        /// </summary>
        /// <param name="fullPathToFile">Full path where this resource should be saved. Example: @"C:\folder1\folder2\" + <see cref="FilenameWithExtension"/></param>
        /// <exception cref="UnauthorizedAccessException">You don't have permission to write into path</exception>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException">Invalid file path</exception>
        /// <exception cref="IOException">Disk is full, file locked and so on</exception>
        /// <exception cref="UnauthorizedAccessException">You don't have permission to write into path</exception>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public void Save(String fullPathToFile)
        {
            if (_isDisposed) throw new ObjectDisposedException("TextResourceBase");

            // File.Create overwrites any existing file, and ByteContent rewinds to the origin
            // before the copy.
            using (var fileStream = File.Create(fullPathToFile))
            {
                var myStm = ByteContent;
                StreamUtilities.CopyStream(myStm, fileStream, true);
            }
        }

        /// <summary>
        /// Indicates whether current HTML resource is equal to the specified one. Equality is based on underlying .NET object (reference) equality.
        /// </summary>
        /// <param name="other">HTML resource to compare with</param>
        /// <returns>True if HTML resource is equal to the specified one, otherwise false.</returns>
        public bool Equals(IHtmlResource other) { return this == other; }

        /// <summary>
        /// Indicates whether resource is already disposed
        /// </summary>
        /// <value>Indicates whether resource is already disposed</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDisposed;

        /// <summary>
        /// Disposes all allocated unmanaged resources and all declared managed resources onto which this resource depends
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed) return;

            // The stream is disposed here for stream-built resources too, so the stream passed to
            // the constructor is closed.
            if (_binaryContent != null) { _binaryContent.Dispose(); _binaryContent = null; }
            _textualContent = null;
            _isDisposed = true;

            // Raised after the state is cleared and IsDisposed is true, and only once.
            var evt = Disposed;
            if (evt != null) evt(this, EventArgs.Empty);
        }

        public bool IsDisposed { get { return _isDisposed; } }

        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public event EventHandler Disposed;
        
        /// <summary>
        /// The explicit implementation lets the typed Type property be exposed as IResourceType.
        /// </summary>
        IResourceType IHtmlResource.Type { get { return Type; } }
    }
}
