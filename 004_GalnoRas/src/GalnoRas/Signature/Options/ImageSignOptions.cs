using GalnoRas.Signature.Domain;
using System;
using System.Linq;
using System.IO;
using GalnoRas.Signature.Options.Appearances;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Represents options for image signature
    /// </summary>
    [ComVisible(false)]
    public class ImageSignOptions : SignOptions, IRectangle, IAlignment, IRotation, ITransparency, IDisposable
    {
        /// <summary>
        /// Position and size are plain numbers; the units come from LocationMeasureType and
        /// SizeMeasureType, and nothing here converts between them.
        /// </summary>
        private int _left;
        private int _top;
        private int _width;
        private int _height;
        private MeasureType _locationMeasureType;
        private MeasureType _sizeMeasureType;
        private StretchMode _stretch;
        private int _rotationAngle;
        private HorizontalAlignment _horizontalAlignment;
        private VerticalAlignment _verticalAlignment;
        private Padding _margin;
        private MeasureType _marginMeasureType;
        private ShapePosition _shapePosition;
        private Stream _imageStream;
        /// <summary>
        /// A border is always present but hidden by default, so GetBorder only falls back to the
        /// base border if a caller sets Border to null.
        /// </summary>
        private Border _border = new Border() { Visible = false, Color = System.Drawing.Color.Black, DashStyle = DashStyle.Solid, Transparency = 0.0, Weight = 1.0 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSignOptions"/> class with the specified signature type.
        /// </summary>
        public ImageSignOptions() : base(SignatureType.Image)
        {
            // The defaults place a 100 by 100 pixel image at (1, 1), with no alignment, margin or
            // stretch.
            Left = 1;
            Top = 1;
            Width = 100;
            Height = 100;
            AllPages = false;
            VerticalAlignment = VerticalAlignment.None;
            HorizontalAlignment = HorizontalAlignment.None;
            SizeMeasureType = MeasureType.Pixels;
            LocationMeasureType = MeasureType.Pixels;
            MarginMeasureType = MeasureType.Pixels;
            Margin = new Padding();
            Stretch = StretchMode.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSignOptions"/> class with the specified signature path on disk.
        /// </summary>
        /// <param name="imageFilePath">Image file path.</param>
        public ImageSignOptions(string imageFilePath) : this()
        {
            ImageFilePath = imageFilePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSignOptions"/> class with the specified signature image stream.
        /// </summary>
        /// <param name="imageStream">Image stream</param>
        public ImageSignOptions(Stream imageStream) : this()
        {
            ImageStream = imageStream;
        }

        /// <summary>
        /// The chained constructor stores the stream first; the flag then marks the stream as one
        /// this instance created and must release in Dispose.
        /// </summary>
        private ImageSignOptions(Stream imageStream, bool fromBase64) : this(imageStream)
        {
            _isStreamFromBase64 = fromBase64;
        }

        /// <summary>
        /// Gets or sets the file path where is located image.
        /// </summary>
        public string ImageFilePath
        {
            // The path, the stream and Transparency all live on the one lazily created renderer,
            // so they share a single image source.
            get { return GetImageSource().GetFilePath(); }
            set { GetImageSource().SetFilePath(value); }
        }

        /// <summary>
        /// Gets or sets the stream with image to add into document.
        /// </summary>
        public Stream ImageStream
        {
            get { return GetImageSource().GetContentStream(); }
            set { GetImageSource().SetContentStream(value); }
        }

        /// <summary>
        /// Gets or sets the image signature left.
        /// </summary>
        public virtual int Left
        {
            get { return _left; }
            set { _left = value; }
        }

        /// <summary>
        /// Gets or sets the image signature top.
        /// </summary>
        public virtual int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        /// <summary>
        /// Gets or sets the image signature width.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Gets or sets the image signature height.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Gets or sets the image signature horizontal and vertical resolution measure type.
        /// </summary>
        public virtual MeasureType LocationMeasureType
        {
            get { return _locationMeasureType; }
            set { _locationMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the image signature width and height measure type.
        /// </summary>
        public virtual MeasureType SizeMeasureType
        {
            get { return _sizeMeasureType; }
            set { _sizeMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the image signature stretch mode.
        /// </summary>
        public StretchMode Stretch
        {
            get { return _stretch; }
            set { _stretch = value; }
        }

        /// <summary>
        /// Gets or sets the image signature rotation angle in degrees.
        /// </summary>
        public int RotationAngle
        {
            get { return _rotationAngle; }
            // Unlike the other setters, this one also calls SetInitialized(true).
            set { _rotationAngle = value; SetInitialized(true); }
        }

        /// <summary>
        /// Gets or sets the image signature horizontal alignment.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets the image signature vertical alignment.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; }
        }

        /// <summary>
        /// Gets or sets signature margin.
        /// </summary>
        public virtual Padding Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        /// <summary>
        /// Gets or sets the image signature margin measure type.
        /// </summary>
        public virtual MeasureType MarginMeasureType
        {
            get { return _marginMeasureType; }
            set { _marginMeasureType = value; }
        }

        /// <summary>
        /// Gets or sets the image signature transparency.
        /// </summary>
        public double Transparency
        {
            get { return GetImageSource().Transparency; }
            set { GetImageSource().Transparency = value; }
        }

        /// <summary>
        /// Gets or sets the shape position.
        /// </summary>
        public ShapePosition ShapePosition
        {
            get { return _shapePosition; }
            set { _shapePosition = value; }
        }

        /// <summary>
        /// Returns image signature bounds.
        /// </summary>
        public System.Drawing.Rectangle Rectangle
        {
            // A new rectangle is built on each read from the current values, e.g. (1, 1, 100, 100)
            // with the defaults.
            get { return new System.Drawing.Rectangle(Left, Top, Width, Height); }
        }

        /// <summary>
        /// Gets or sets the shape border.
        /// </summary>
        public Border Border
        {
            get { return _border; }
            set { _border = value; }
        }

        private bool _isStreamFromBase64;
        private bool IsStreamFromBase64
        {
            get
            {
                return _isStreamFromBase64;
            }
        }

        /// <summary>
        /// Creates <see cref="ImageSignOptions"/> from Base64 string of image
        /// </summary>
        /// <param name="base64Content">Base64 content of image</param>
        public static ImageSignOptions FromBase64(string base64Content)
        {
            // A null argument throws ArgumentNullException and malformed text throws
            // FormatException, before any options object exists.
            byte[] base64EncodedBytes = Convert.FromBase64String(base64Content);
            return new ImageSignOptions(new MemoryStream(base64EncodedBytes), /*fromBase64*/ true);
        }

        private TransparentSignatureRenderer _signature;

        internal TransparentSignatureRenderer GetImageSource()
        {
            // The renderer is created on first use and then reused, so every property that reads
            // it sees the same instance.
            TransparentSignatureRenderer source = _signature ?? CreateStreamFactory();
            _signature = source;
            return source;
        }

        internal override TransparentSignatureRenderer CreateStreamFactory()
        {
            return new TransparentSignatureRenderer();
        }

        private Stream InternalImageStream
        {
            get { return _imageStream; }
            set { _imageStream = value; }
        }

        /// <summary>
        /// The rendered stream is built once and cached; later changes to these options do not
        /// reach it until UnloadFiles clears the cache.
        /// </summary>
        internal virtual Stream GetOrCreateStream()
        {
            Stream result = InternalImageStream;
            if (result == null)
            {
                InternalImageStream = GetImageSource().GetSignedStream(this);
                result = InternalImageStream;
            }
            return result;
        }

        internal void ClearImageSource()
        {
            GetImageSource().ResetSource();
        }

        internal override void UnloadFiles()
        {
            // The base unloads first, then the image source is reset, and the cached stream is
            // dropped so the next GetOrCreateStream renders again.
            base.UnloadFiles();
            ClearImageSource();
            InternalImageStream = null;
        }

        internal override void OnReset()
        {
            // Validation fails only when there is neither a non-empty path nor a stream; either
            // one alone is enough.
            if (string.IsNullOrEmpty(ImageFilePath) && ImageStream == null)
                // Image file/stream is missing
                throw new ArgumentNullException("GALNORAS.SIGNATURE.OPTIONS.VALIDATION.IMAGEISMISSING");
        }

        internal bool HasImageSourceData()
        {
            return GetImageSource().HasSource();
        }

        /// <summary>
        /// Determines whether this instance is digital signature
        /// </summary>
        /// <returns>true if signature is digital; otherwise false.</returns>
        internal bool IsDigitalSignatureAppearance()
        {
            return this.Appearance is DigitalSignatureAppearance;
        }

        internal override LineStyle2 GetEffectArtist()
        {
            // The layout is built on the first call and then cached, so a border changed after
            // that is not picked up here.
            if (layout == null)
            {
                layout = new LineStyle2();

                Border border = GetBorder();
                if (border != null)
                {
                    // An invisible border leaves the layout without any border style.
                    if (border.Visible)
                    {
                        TransparentSignatureRenderer.ApplyBorderStyle(border, layout);
                    }
                }
            }

            return layout;
        }

        internal override Border GetBorder()
        {
            Border border = Border;
            if (border == null)
            {
                border = base.GetBorder();
            }
            return border;
        }

        internal override BaseSignature CreateSignature()
        {
            // Each call gets a new GUID, so two signatures created from the same options never
            // share an id.
            ImageSignature imageSignature = new ImageSignature(Guid.NewGuid().ToString())
            {
                Left = this.Left,
                Top = this.Top,
                Width = this.Width,
                Height = this.Height,
                IsSignature = true
            };
            imageSignature.SetDeleted(false);
            return imageSignature;
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Only instances built by FromBase64 release the image source here; a stream passed in
            // by the caller is left for the caller to dispose.
            if (IsStreamFromBase64)
            {
                try
                {
                    if (GetImageSource().GetContentStream() != null)
                    {
                        GetImageSource().Dispose();
                    }
                }
                catch { }
            }
        }
    }
}
