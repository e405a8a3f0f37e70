namespace GalnoRas.Editor.HtmlCss.Resources.Images.Vector
{
    using GalnoRas.Editor.HtmlCss.Core.Exceptions;
    using GalnoRas.Editor.HtmlCss.Css.DataTypes;
    using SelneNo;
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base class for vector image resource implementations
    /// </summary>
    [ComVisible(false)]
    public abstract class VectorImageResourceBase : IImageResource
    {

        /// <summary>
        /// Stream position at which the content begins. Content getters rewind to this value rather
        /// than to zero, so content that does not start at byte 0 still reads correctly.
        /// </summary>
        protected Int64 _streamOrigPosition;

        #region IImage

        /// <summary>
        /// Name without extension. FilenameWithExtension appends a dot and Type.FileExtension, so
        /// 'logo' with extension 'wmf' gives 'logo.wmf'.
        /// </summary>
        protected String _name;

        /// <summary>
        /// Gets type of the image
        /// </summary>
        /// <value>Type of the image</value>
        public abstract ImageType Type { get; }

        /// <summary>
        /// Input content of the image as stream of bytes
        /// </summary>
        /// <value>Input content of the image as stream of bytes</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        /// <exception cref="InvalidOperationException">
        /// Internal error - Byte content of the image cannot be NULL before the image instance is disposed</exception>
        public abstract System.IO.Stream ByteContent { get; }

        /// <summary>
        /// Textual content of the image (there should be markup in XML, JSON or other similar markup format)
        /// </summary>
        /// <value>Textual content of the image (there should be markup in XML, JSON or other similar markup format).
        /// Returns NULL, if the image does not contain any text.</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public abstract string TextContent { get; }

        protected System.IO.Stream _binaryContent;
        /// <summary>
        /// Lazily filled cache of the text form of the content, cleared by derived classes on
        /// Dispose.
        /// </summary>
        protected String _textContent;

        /// <summary>
        /// Saves this image resource to specified location.
        /// </summary>
        /// <param name="fullPathToFile">Full path where this resource should be saved. Example: @"C:\folder1\folder2\" + <see cref="FilenameWithExtension"/></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException">Invalid file path</exception>
        /// <exception cref="UnauthorizedAccessException">You don't have permission to write into path</exception>
        /// <exception cref="IOException">Disk is full, file locked and so on</exception>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public abstract void Save(string fullPathToFile);

        /// <summary>
        /// Saves image
        /// </summary>
        /// <param name="outputPngContent"></param>
        /// <exception cref="ArgumentNullException">Argument is null</exception>
        /// <exception cref="ArgumentException">Stream should be writable</exception>
        public abstract void SaveToPng(System.IO.Stream outputPngContent);

        /// <summary>
        /// Gets name of image (without extension or any other text)
        /// </summary>
        /// <value>Name of image (without extension or any other text)</value>
        public String Name { get { return _name; } }

        /// <summary>
        /// Gets filename with extension
        /// </summary>
        /// <value>Filename with extension</value>
        public String FilenameWithExtension { get { return _name + "." + this.Type.FileExtension; } }

        #endregion

        #region IHtmlResource

        /// <summary>
        /// Gets type of HTML resource
        /// </summary>
        /// <value>Type of HTML resource</value>
        /// <remarks>
        /// Required for <see cref="ResourceTypeDetector"/> class
        /// </remarks>
        IResourceType IHtmlResource.Type { get { return Type; } }

        protected Ratio _aspectRatio;

        /// <summary>
        /// Returns relationship of height and width of image
        /// </summary>
        /// <value>Returns relationship of height and width of image. Zero if image's height is zero.</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public Ratio AspectRatio
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("WmfImage");
                return _aspectRatio;
            }
        }

        protected Dimensions _linearDimensions;

        /// <summary>
        /// Returns linear dimensions of image
        /// </summary>
        /// <value>Linear dimensions of image</value>
        /// <exception cref="ObjectDisposedException">Already called Dispose()</exception>
        public Dimensions LinearDimensions
        {
            get
            {
                if (_isDisposed) throw new ObjectDisposedException("WmfImage");
                return _linearDimensions;
            }
        }

        /// <summary>
        /// Indicates whether current HTML resource is equal to the specified one. Equality is based on underlying .NET object (reference) equality.
        /// </summary>
        /// <param name="other">HTML resource to compare with</param>
        /// <returns>True if HTML resource is equal to the specified one, otherwise false.</returns>
        public bool Equals(IHtmlResource other) { return this == other; }

        #endregion

        #region IAuxDisposable

        /// <summary>
        /// Set only at the end of Dispose, after the underlying objects are released. The content
        /// members check it before touching content.
        /// </summary>
        protected Boolean _isDisposed;

        /// <summary>
        /// Indicates whether image resource is already disposed
        /// </summary>
        /// <value>Indicates whether image resource is already disposed</value>
        public Boolean IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Hidden from the debugger's variable windows and raised through FireDisposedEvent.
        /// </summary>
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public event EventHandler Disposed;

        /// <inheritdoc />
        public abstract void Dispose();

        /// <summary>
        /// Raises the Disposed event
        /// </summary>
        protected void FireDisposedEvent()
        {
            // Copying the delegate to a local first means a handler that unsubscribes on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            var evt = Disposed;
            if (evt != null) evt(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Checks input stream, read required data and returns result
        /// </summary>
        /// <typeparam name="ImageT"></typeparam>
        /// <param name="content"></param>
        /// <returns>Image having type specified by type parameter</returns>
        internal static ImageT LoadImage<ImageT>(System.IO.Stream content) where ImageT : VectorImage
        {
            // Loading always starts at byte 0 of the stream, whatever position the caller left it
            // at or recorded as the origin.
            content.Position = 0;
            content.Seek(0, System.IO.SeekOrigin.Begin);
            // The direct cast throws InvalidCastException when the content loads as a different
            // image type than ImageT.
            var img = (ImageT)Image.Load(content);

            ImageHelper.ProcessImage(img, true, ProductInfo2.Instance().GetEvaluationNotice());

            return img;
        }
    }
}
