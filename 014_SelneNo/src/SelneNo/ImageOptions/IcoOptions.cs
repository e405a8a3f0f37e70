namespace SelneNo.ImageOptions
{
    using System;
    using SelneNo.FileFormats.Bmp;
    using SelneNo.FileFormats.Png;

    /// <summary>
    /// Provides options for serialization to Ico format
    /// </summary>
    public partial class IcoOptions : ImageOptionsBase
    {
        FileFormat format;
        int bitsPerPixel;

        /// <summary>
        /// Initializes a new instance of the IcoOptions class.
        /// </summary>
        /// <param name="format">The serialization format.</param>
        /// <param name="bitsPerPixel">Bits per pixel count.</param>
        public IcoOptions(FileFormat format, int bitsPerPixel = 32)
        {
            // The format and bit depth are checked together before either field is stored.
            this.CheckFormat(format, bitsPerPixel);

            this.format = format;
            this.bitsPerPixel = bitsPerPixel;
        }

        /// <summary>
        /// Gets or sets the format of embedded icon.
        /// </summary>
        public FileFormat Format
        {
            get { return this.format; }
            set
            {
                // The new format is checked against the current BitsPerPixel, so changing both may
                // depend on which is set first.
                this.CheckFormat(value, this.BitsPerPixel);

                this.format = value;
            }
        }

        /// <summary>
        /// Maps bit depth to a PNG color type: 16 means 8-bit gray plus 8-bit alpha. Any depth
        /// other than 8, 16, 24 or 32 throws.
        /// </summary>
        internal SelneNo.FileFormats.Png.PngColorType GetPngColorType()
        {
            switch (this.BitsPerPixel)
            {
                case 8:
                    return PngColorType.IndexedColor;
                case 16:
                    return PngColorType.GrayscaleWithAlpha;
                case 24:
                    return PngColorType.Truecolor;
                case 32:
                    return PngColorType.TruecolorWithAlpha;
                default:
                    throw new ArgumentException("Invalid color type.");
            }
        }

        /// <summary>
        /// Gets or sets bits per pixel count.
        /// </summary>
        public int BitsPerPixel
        {
            get { return this.bitsPerPixel; }
            set
            {
                // The new depth is checked against the current Format before being stored.
                this.CheckFormat(this.Format, value);
                this.bitsPerPixel = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="ImageOptionsBase"/> 
        /// instance appropriate for the <see cref="Format"/>
        /// and <see cref="BitsPerPixel"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="Palette"/> is copied to the appropriate image options instance.
        /// For the Bmp format the <see cref="Palette"/> will be resized if the <see cref="BitsPerPixel"/>
        /// indicates a larger color range.
        /// </remarks>
        internal ImageOptionsBase CreateExportOptions(Image image)
        {
            var palette = base.Palette;

            int bitOnPixel = this.BitsPerPixel;
            // The entry count a palette needs for this depth, e.g. 8 bits gives 256 and 4 bits
            // gives 16.
            var paletteSize = (int)Math.Pow(2, bitOnPixel);

            if (palette != null)
            {
                // Only Bmp output at 8 bits or less pads a short palette; Png keeps the palette as
                // given.
                if (this.Format == FileFormat.Bmp && bitOnPixel <= 8 && palette.EntriesCount < paletteSize)
                {
                    var argb32Entries = Palette.Argb32Entries;
                    // The added entries are zero, so a 16-entry palette at 8 bits gains 240 zero
                    // entries.
                    Array.Resize(ref argb32Entries, paletteSize);
                    palette = new ColorPalette(argb32Entries);
                }
            }
            else if (bitOnPixel > 1 && bitOnPixel <= 8)
            {
                // Without a palette, depths of 2 to 8 bits get one built from the image's colors.
                // Depths above 8 keep a null palette.
                palette = ColorPaletteHelper.GetCloseImagePalette(image as RasterImage, paletteSize);
            }
            else if (bitOnPixel == 1)
            {
                palette = ColorPaletteHelper.CreateMonochrome();
            }

            ImageOptionsBase options;
            if (this.Format == FileFormat.Bmp)
            {
                var bmpOptions = new BmpOptions()
                                     {
                                         BitsPerPixel = bitOnPixel,
                                         Compression = BitmapCompression.Rgb
                                     };
                // Bmp output is always uncompressed RGB with a new info header.
                bmpOptions.SetBitmapInfoHeader(new BitmapInfoHeader());
                bmpOptions.Palette = palette;

                options = bmpOptions;
            }
            else
            {
                options = new PngOptions()
                              {
                                  ColorType = this.GetPngColorType(),
                                  Palette = palette
                              };
            }

            return options;
        }
    }
}
