using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Png;
using System;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Defines options for ico images.
    /// </summary>
    public class IcoOptions : ImageOptionsBase
    {
        private FileFormat _format;
        private int _bitsPerPixel;

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoOptions"/> class.
        /// </summary>
        public IcoOptions() : this(FileFormat.Png)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IcoOptions"/> class.
        /// </summary>
        public IcoOptions(FileFormat format, int bitsPerPixel = 32)
        {
            // The format and depth are checked as a pair before either is stored, so an instance
            // never holds an unsupported combination.
            ValidateFormatAndDepth(format, bitsPerPixel);

            _format = format;
            _bitsPerPixel = bitsPerPixel;
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>
        /// The format. <see cref="FileFormat.Png"/> by default.
        /// </value>
        public FileFormat Format
        {
            get { return _format; }
            set
            {
                // Each setter validates the new value against the current value of the other
                // property. Switching both settings may therefore need a particular order; for
                // example, BMP at 4 bits must set the format first only if 4 is valid under the
                // current format.
                ValidateFormatAndDepth(value, BitsPerPixel);
                _format = value;
            }
        }

        /// <summary>
        /// Gets or sets the channel bits.
        /// </summary>
        /// <value>
        /// The bits per pixel. 32 by default.
        /// </value>
        public int BitsPerPixel 
        {
            get 
            {
                return _bitsPerPixel;
            }

            set 
            {
                ValidateFormatAndDepth(Format, value);
                _bitsPerPixel = value;
            }
        }

        /// <summary>
        /// Gets the Png colortype based on BPP.
        /// </summary>
        internal PngColorType GetPngColorType()
        {
            switch (BitsPerPixel)
            {
                case 8: return PngColorType.IndexedColor;
                case 16: return PngColorType.GrayscaleWithAlpha;
                case 24: return PngColorType.Truecolor;
                case 32: return PngColorType.TruecolorWithAlpha;
                default: throw new ArgumentException("Unknown png colot type");
            }
        }

        /// <summary>
        /// Gets image options based on properties specified.
        /// </summary>
        internal ImageOptionsBase CreateSaveOptions(Image image)
        {
            var palette = Palette;
            var bitsPerPixel = BitsPerPixel;
            // The number of palette entries for this depth, for example 2^8 = 256 at 8 bits or 2^1
            // = 2 at 1 bit. At 24 or 32 bits the value is huge, so it is used only for depths of 8
            // bits or less.
            var entriesCount = (int)Math.Pow(2, bitsPerPixel);

            if (palette != null)
            {
                // Only BMP output at 8 bits or less has a supplied palette that is too short padded
                // up to 2^bpp entries. PNG gets the palette exactly as supplied.
                if (Format == FileFormat.Bmp && bitsPerPixel <= 8 && palette.EntriesCount < entriesCount)
                {
                    // Pad the palette with zeroes.
                    var entries = Palette.Argb32Entries;
                    // Array.Resize fills the new slots with zero, so the added entries are fully
                    // transparent black.
                    Array.Resize(ref entries, entriesCount);
                    palette = new ColorPalette(entries); 
                }
            }
            else if (bitsPerPixel > 1 && bitsPerPixel <= 8)
            {
                // When no palette is given and the depth is 2 to 8 bits, a palette of 2^bpp
                // colours close to the image is built. A non-raster image is passed as null here.
                palette = ColorPaletteHelper.GetCloseImagePalette(image as RasterImage, entriesCount);
            }
            else if (bitsPerPixel == 1)
            {
                // One-bit icons use a fixed monochrome palette.
                palette = ColorPaletteHelper.CreateMonochrome();
            }

            if (Format == FileFormat.Bmp)
            {
                BmpOptions bmpOptions = new BmpOptions()
                {
                    BitsPerPixel = bitsPerPixel,
                    Compression = BitmapCompression.Rgb
                };
                // BMP inside an icon is written with a plain BITMAPINFOHEADER and uncompressed
                // RGB.
                bmpOptions.SetDibHeader(new BitmapInfoHeader());
                bmpOptions.Palette = palette;

                return bmpOptions;
            }

            // This throws for any depth other than 8, 16, 24 or 32, which ValidateFormatAndDepth
            // already rules out for PNG.
            var colorType = GetPngColorType();

            return new PngOptions()
            {
                ColorType = colorType,
                Palette = palette
            };
        }

        internal static void ValidateFormatAndDepth(FileFormat format, int bitsPerPixel)
        {
            if (format == FileFormat.Bmp)
            {
                // BMP accepts 1, 4, 8, 24 and 32 bits per pixel; PNG accepts 8, 16, 24 and 32. Any
                // other format is rejected.
                if (!Array.Exists(new[] { 1, 4, 8, 24, 32 }, bpp => bpp == bitsPerPixel))
                    throw new ArgumentException("BMP can be encoded in 1, 4, 8, 24 or 32 bitsPerPixel but it is specified " + bitsPerPixel, "format");
            }
            else if (format == FileFormat.Png)
            {
                if (!Array.Exists(new[] { 8, 16, 24, 32 }, bpp => bpp == bitsPerPixel))
                    throw new ArgumentException("PNG can be encoded in 8, 16, 24 or 32 bitsPerPixel but it is specified " + bitsPerPixel, "format");
            }
            else
            {
                throw new ArgumentException("Unsupported format " + format, "format");
            }
        }
    }
}
