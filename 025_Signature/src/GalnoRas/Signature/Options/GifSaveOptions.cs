using SelneNo;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The GifOptions class is used to set the properties that are specific to gif images.
    /// </summary>
    public sealed class GifSaveOptions : ImagesSaveOptions
    {
        private byte backgroundColorIndex;
        private byte colorResolution;
        private bool doPaletteCorrection;
        private bool hasTrailer;
        private bool interlaced;
        private bool isPaletteSorted;
        private byte pixelAspectRatio;
        private ImagesSaveFileFormat fileFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="GifSaveOptions" /> class.
        /// </summary>
        public GifSaveOptions()
        {
            FileFormat = ImagesSaveFileFormat.Gif;
            // read default values
            SelneNo.ImageOptions.GifOptions option = new SelneNo.ImageOptions.GifOptions();
            // Defaults are copied from a fresh SelneNo GifOptions so they match the
            // library's own.
            BackgroundColorIndex = option.BackgroundColorIndex;
            ColorResolution = option.ColorResolution;
            DoPaletteCorrection = option.DoPaletteCorrection;
            HasTrailer = option.HasTrailer;
            Interlaced = option.Interlaced;
            IsPaletteSorted = option.IsPaletteSorted;
            PixelAspectRatio = option.PixelAspectRatio;
        }
        /// <summary>
        /// Gets or sets the background color index.
        /// </summary>
        public byte BackgroundColorIndex
        {
            get { return backgroundColorIndex; }
            set { backgroundColorIndex = value; }
        }

        /// <summary>
        /// Gets or sets the color resolution in bits/pixel in the original image before it was quantized.
        /// </summary>
        public byte ColorResolution
        {
            get { return colorResolution; }
            set { colorResolution = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [do palette correction].
        /// </summary>
        public bool DoPaletteCorrection
        {
            get { return doPaletteCorrection; }
            set { doPaletteCorrection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has trailer.
        /// </summary>
        public bool HasTrailer
        {
            get { return hasTrailer; }
            set { hasTrailer = value; }
        }

        /// <summary>
        /// Gets or sets the graphic is interlaced.
        /// </summary>
        public bool Interlaced
        {
            get { return interlaced; }
            set { interlaced = value; }
        }

        /// <summary>
        /// Gets or sets the global color tabl is sorted.
        /// </summary>
        public bool IsPaletteSorted
        {
            get { return isPaletteSorted; }
            set { isPaletteSorted = value; }
        }

        /// <summary>
        /// Gets or sets the pixel aspect ratio.
        /// </summary>
        /// <value>
        /// The pixel aspect ratio.
        /// </value>
        public byte PixelAspectRatio
        {
            get { return pixelAspectRatio; }
            set { pixelAspectRatio = value; }
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <returns></returns>
        internal ImagesSaveFileFormat GetOutputFormat()
        {
            return fileFormat;
        }

        /// <summary>
        /// Sets the file format.
        /// </summary>
        /// <param name="fileFormat">The file format.</param>
        internal void SetOutputFormat(ImagesSaveFileFormat fileFormat)
        {
            this.fileFormat = fileFormat;
        }

        /// <summary>
        /// Gets the image save options.
        /// </summary>
        /// <param name="defaultOptions">The default options.</param>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        internal override ImageOptionsBase BuildImageOptions(ImageOptionsBase defaultOptions, Image image)
        {
            // A new GifOptions is built on every call from the current property values, so changes
            // made after construction are used.
            return new SelneNo.ImageOptions.GifOptions
            {
                BackgroundColorIndex = BackgroundColorIndex,
                ColorResolution = ColorResolution,
                DoPaletteCorrection = DoPaletteCorrection,
                HasTrailer = HasTrailer,
                Interlaced = Interlaced,
                IsPaletteSorted = IsPaletteSorted,
                PixelAspectRatio = PixelAspectRatio
            };
        }
    }
}
