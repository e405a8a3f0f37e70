/*
 * Picks and builds the object that turns packed 32-bit pixels into TIFF sample bytes for one set
 * of TiffOptions. CreateWriter reads BitsPerSample, Photometric and Predictor and returns one
 * ScanlineWriter subclass, throwing TiffImageException when no combination fits;
 * CreateSeparatedWriter does the same for CMYK raw data. Each WriteScanline reads a run of ints,
 * writes bytes into OutputBuffer from OutputOffset and moves OutputOffset past them, so successive
 * calls append. Predictor writers store byte differences from the previous pixel and keep the last
 * samples in fields between calls, clearing them at run or row ends.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal abstract partial class TiffWriterFactory : TiffRasterBase
    {
        /// <summary>
        /// Passes options and image size straight to TiffRasterBase; choosing a writer is left to
        /// the static factory methods.
        /// </summary>
        protected TiffWriterFactory(TiffOptions options, int width, int height) : base(options, width, height)
        {
        }

        /// <summary>
        /// Chooses a writer in three steps: the number of BitsPerSample entries picks the family
        /// (one sample, three, or four and more), their values pick the depth, and Photometric plus
        /// Predictor pick the concrete class. Any combination that leaves dataHandler null, such as
        /// three 8-bit samples with MinIsBlack photometric, ends in the TiffImageException built at
        /// the bottom. resourcePool is handed to the chosen writer, which removes itself from it
        /// when disposed.
        /// </summary>
        protected static ScanlineWriter CreateWriter(TiffOptions options, int width, int height, int samplesPerPixel, BlockKind resourcePool)
        {
            var bitsPerPixel = options.BitsPerPixel;
            var bits = options.BitsPerSample;
            // BitsPerSample is required, because both the sample count and the depth that drive
            // every branch below come from it.
            if (bits == null)
            {
                throw new TiffImageException("Canot operate without BitsPerSample");
            }

            var predictor = options.Predictor;

            ScanlineWriter dataHandler = null;

            var photometrics = options.Photometric;
            // A single sample is written as a palette index; for non-palette photometrics a gray
            // table is generated below so the same nearest-color writers can serve grayscale.
            if (bits.Length == 1)
            {
                var palette = options.Palette;
                // A palette image must bring its own colors; every other photometric gets a
                // generated table below instead.
                if (photometrics == TiffPhotometrics.Palette && palette == null)
                {
                    throw new TiffImageException("Images of the Palette photometric must have the Palette field");
                }

                // Only depths 1, 4, 8 and 16 get a generated table; any other depth keeps
                // options.Palette, which may be null, and then finds no writer and throws.
                if (photometrics != TiffPhotometrics.Palette)
                {
                    var bitsPerSample = bits[0];
                    switch (bitsPerSample)
                    {
                        case 1:
                            // With MinIsBlack the 1-bit table is black then white, so index 0 is
                            // black; with MinIsWhite or any other non-palette photometric index 0
                            // is white.
                            palette = new ColorPalette(photometrics == TiffPhotometrics.MinIsBlack
                                ? new[] { ColorConversionHelper.BlackArgb(), ColorConversionHelper.WhiteArgb() }
                                : new[] { ColorConversionHelper.WhiteArgb(), ColorConversionHelper.BlackArgb() });

                            break;

                        case 4:
                            // The flag passed to the helper is true only for MinIsWhite; 16-bit
                            // samples reuse the 8-bit gray table.
                            palette = ColorPaletteHelper.Create4BitGrayscale(photometrics == TiffPhotometrics.MinIsWhite);

                            break;

                        case 8:
                        case 16:
                            palette = ColorPaletteHelper.Create8BitGrayscale(photometrics == TiffPhotometrics.MinIsWhite);

                            break;
                    }
                }

                // With horizontal prediction only 8- and 16-bit single samples have writers; 1- or
                // 4-bit samples with a predictor leave dataHandler null and throw.
                if (predictor == TiffPredictor.Horizontal)
                {
                    if (bits[0] == 8)
                    {
                        dataHandler = new PalettePredictorWriter(options, width, height, palette, resourcePool);
                    }
                    else if (bits[0] == 16)
                    {
                        dataHandler = new Palette16PredictorWriter(options, width, height, samplesPerPixel, palette, resourcePool);
                    }
                }
                else
                {
                    // Without a predictor each supported depth maps to its own writer, using the
                    // palette chosen above.
                    switch (bits[0])
                    {
                        case 1:
                            dataHandler = new PalettePackedWriter(options, width, height, samplesPerPixel, palette, resourcePool);
                            break;

                        case 4:
                            dataHandler = new Palette4Writer(options, width, height, samplesPerPixel, palette, resourcePool);

                            break;

                        case 8:
                            dataHandler = new Palette8Writer(options, width, height, samplesPerPixel, palette, resourcePool);
                            break;
                        case 16:
                            // 16-bit input splits on photometric: true palette images and
                            // grayscale images using the generated gray table get different
                            // writers.
                            dataHandler = photometrics == TiffPhotometrics.Palette
                                ? (ScanlineWriter)new Palette16Writer(options, width, height, samplesPerPixel, palette, resourcePool)
                                : new Gray16PaletteWriter(options, width, height, samplesPerPixel, palette, resourcePool);

                            break;
                    }
                }
            }
            else if (bits.Length == 3)
            {
                // Three samples need all three at 8 bits or all at 16; mixed depths such as 8, 8,
                // 16 fall through to the exception.
                if (bits[0] == 8 && bits[1] == 8 && bits[2] == 8)
                {
                    // 8-bit RGB and YCbCr each have a predictor and a plain writer; any other
                    // photometric with three 8-bit samples gets none.
                    if (photometrics == TiffPhotometrics.Rgb)
                    {
                        if (predictor == TiffPredictor.Horizontal)
                        {
                            dataHandler = new Rgb24PredictorWriter(options, width, height, resourcePool);
                        }
                        else
                        {
                            dataHandler = new Rgb24AlphaWriter(options, width, height, samplesPerPixel, resourcePool);
                        }
                    }
                    else if (photometrics == TiffPhotometrics.Ycbcr)
                    {
                        if (predictor == TiffPredictor.Horizontal)
                        {
                            dataHandler = new YCbCrPredictorWriter(width, height, bitsPerPixel, options, resourcePool);
                        }
                        else
                        {
                            dataHandler = new YCbCrWriter(width, height, samplesPerPixel, options, resourcePool);
                        }
                    }
                }
                else if (bits[0] == 16 && bits[1] == 16 && bits[2] == 16)
                {
                    // At 16 bits only RGB is handled, so 16-bit YCbCr throws.
                    if (photometrics == TiffPhotometrics.Rgb)
                    {
                        if (predictor == TiffPredictor.Horizontal)
                        {
                            dataHandler = new Rgb16PredictorWriter(options, width, height, samplesPerPixel, resourcePool);
                        }
                        else
                        {
                            dataHandler = new Rgb48Writer(options, width, height, samplesPerPixel, resourcePool);
                        }
                    }
                }
            }
            else if (bits.Length == 4 && photometrics == TiffPhotometrics.Separated)
            {
                // Exactly four samples with Separated photometric always go to CmykWriter whatever
                // their depths or predictor, and the caller's options object has its AlphaStorage
                // overwritten to Unspecified before the writer is built.
                options.AlphaStorage = TiffAlphaStorage.Unspecified;

                dataHandler = new CmykWriter(options, width, height, samplesPerPixel, resourcePool);
            }
            else if (bits.Length >= 4)
            {
                // Four or more samples otherwise, including Separated with five: all-8-bit and
                // all-16-bit are tested separately, at most one can match because a depth cannot
                // be both, and mixed depths such as 8, 8, 8, 16 match neither.
                var cmyk = true;
                foreach (var bit in bits)
                {
                    if (bit != 8)
                    {
                        cmyk = false;
                        break;
                    }
                }

                if (cmyk)
                {
                    // Both 8-bit writers receive bits.Length as the byte stride per pixel, e.g. 5
                    // for five samples, while writing only four bytes of each pixel.
                    if (predictor == TiffPredictor.Horizontal)
                    {
                        dataHandler = new Predictor32Writer(options, width, height, bitsPerPixel, bits.Length, resourcePool);
                    }
                    else
                    {
                        dataHandler = new PixelStrideWriter(options, width, height, samplesPerPixel, bits.Length, bitsPerPixel, resourcePool);
                    }
                }

                cmyk = true;
                foreach (var bit in bits)
                {
                    if (bit != 16)
                    {
                        cmyk = false;
                        break;
                    }
                }

                if (cmyk)
                {
                    // The 16-bit writers derive their stride as bits.Length * 2 bytes, e.g. 8 for
                    // four samples.
                    if (predictor == TiffPredictor.Horizontal)
                    {
                        dataHandler = new Rgba16PredictorWriter(options, width, height, samplesPerPixel, bitsPerPixel, bits.Length, resourcePool);
                    }
                    else
                    {
                        dataHandler = new Rgba16Writer(options, width, height, samplesPerPixel, bits.Length, bitsPerPixel, resourcePool);
                    }
                }
            }

            if (dataHandler == null)
            {
                // Lists the sample depths joined by commas, e.g. bits {8, 8, 16} gives "Files with
                // BitsPerPixel equal to '8, 8, 16' is not supported".
                var bitsExMsg = "Files with BitsPerPixel equal to '";
                for (var i = 0; i < bits.Length; i++)
                {
                    bitsExMsg = bitsExMsg + bits[i];
                    if (i < bits.Length - 1)
                    {
                        bitsExMsg += ", ";
                    }
                }

                bitsExMsg += "' is not supported";
                throw new TiffImageException(bitsExMsg);
            }

            return dataHandler;
        }

        /// <summary>
        /// Only Separated photometric with Cmyk or Cmyka raw pixel data yields a writer, a
        /// CmykaPixelLoader given the raw settings; every other case, including Separated with
        /// another pixel format, throws NotSupportedException naming the photometric value.
        /// </summary>
        protected static ScanlineWriter CreateSeparatedWriter(
            TiffOptions options,
            int width,
            int height,
            int samplesPerPixel,
            RawDataSettings raw,
            BlockKind functionConstructionHelper)
        {
            if (options.Photometric == TiffPhotometrics.Separated)
            {
                if (raw.PixelDataFormat == PixelDataFormat.Cmyka || raw.PixelDataFormat == PixelDataFormat.Cmyk)
                {
                    return new CmykaPixelLoader(options, width, height, samplesPerPixel, raw, functionConstructionHelper);
                }
            }

            throw new System.NotSupportedException("CMYK format doesn't support '" + options.Photometric + "' Photometrics.");
        }

        internal abstract partial class ScanlineWriter : DisposableObject
        {
            /// <summary>
            /// Pool passed in at construction; ReleaseManagedResources removes this writer from it.
            /// </summary>
            protected readonly BlockKind ResourcePool;
            /// <summary>
            /// Row width in pixels; the 16-bit RGB and RGBA predictor writers reset their previous
            /// samples whenever their countdown from RemainingPixels reaches a multiple of it.
            /// </summary>
            protected int PixelsPerRow;
            /// <summary>
            /// Pixels left, as read at the start of each WriteScanline by the predictor writers to
            /// decide when to clear their carried samples; PredictorWriterBase and
            /// YCbCrPredictorWriter set it to the image width.
            /// </summary>
            protected long RemainingPixels;
            /// <summary>
            /// Destination bytes and the next write position in them; every WriteScanline starts at
            /// OutputOffset and leaves it just past its last byte.
            /// </summary>
            protected ChunkedByteArray OutputBuffer;
            protected long OutputOffset;
            protected int TileCount;
            protected TiffOptions Options;
            private int _pixelLength;
            private int _inputImageWidth;
            private int rawPixelsLineLength;
            private bool ycBrRaw;

            /// <summary>
            /// Converts pixels ints from buffer, starting at offset, into sample bytes at
            /// OutputOffset; the writers here read the top byte as alpha or the fourth channel and
            /// the lower three bytes as color channels.
            /// </summary>
            protected abstract void WriteScanline(int[] buffer, int offset, int pixels);

            protected ScanlineWriter(TiffOptions options, int inputImageWidth, int inputImageHeight, int samplesPerPixel, int bitsPerPixel, BlockKind functionConstructionHelper)
            {
                this.Options = options;
                // True only for YCbCr photometric whose compression is neither Jpeg nor Ojpeg.
                ycBrRaw = this.Options.Photometric == TiffPhotometrics.Ycbcr && (this.Options.Compression != TiffCompressions.Jpeg && this.Options.Compression != TiffCompressions.Ojpeg);
                this.ResourcePool = functionConstructionHelper;
                // Runs after Options, ycBrRaw and ResourcePool are set; bitsPerPixel comes from
                // the subclass, e.g. a fixed 48 for Rgb48Writer or 8 for PalettePredictorWriter.
                SetPropertiesValues(inputImageWidth, inputImageHeight, samplesPerPixel, bitsPerPixel);
            }
            protected override void ReleaseManagedResources()
            {
                // The writer removes itself from the pool before the base release runs.
                this.ResourcePool.Remove(this); 
                base.ReleaseManagedResources();
            }
        }
    /// <summary>
    /// Writes 8-bit RGB into 48-bit pixels: each channel byte goes first in its two-byte slot, the
    /// second byte is zero, and alpha is dropped. For 0x00FF8000 the six bytes are FF 00 80 00 00
    /// 00.
    /// </summary>
    private sealed class Rgb48Writer : ScanlineWriter
        {
            public Rgb48Writer(TiffOptions options, int width, int height, int samplesPerPixel, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 48, resourcePool)
            {

            }
            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var rawData = OutputBuffer;
                var index = this.OutputOffset;
                for (var i = 0; i < pixels; i++)
                {
                    var v = buffer[offset++];
                    var r = (v >> 16) & 0xff;
                    var g = (v >> 8) & 0xff;
                    var b = v & 0xff;

                    rawData[index] = (byte)r;
                    rawData[index + 1] = (byte)0;

                    rawData[index + 2] = (byte)g;
                    rawData[index + 3] = (byte)0;

                    rawData[index + 4] = (byte)b;
                    rawData[index + 5] = (byte)0;

                    index += 6;
                }

                this.OutputOffset = index;
            }
        }

    /// <summary>
    /// Horizontal predictor over 8-bit palette indexes: each pixel becomes its nearest palette
    /// index and is written as the difference from the previous index, modulo 256.
    /// </summary>
    private sealed class PalettePredictorWriter : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette palette;
            /// <summary>
            /// Last index from the previous call, so a row split across calls keeps its prediction
            /// chain; starts at 0.
            /// </summary>
            private byte red;
            private readonly CachedColorPalette nearestColorSearch;

            public PalettePredictorWriter(TiffOptions options, int width, int height, Aspose.PSD.IColorPalette palette, BlockKind resourcePool) : base(options, width, height, 1, 8, resourcePool)
            {
                if (palette == null)
                {
                    throw new ArgumentNullException("Expected non-null colorTable parameter");
                }

                this.palette = palette;
                this.nearestColorSearch = new CachedColorPalette(palette);
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var searcher = this.nearestColorSearch;
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                var prevSample = red;
                for (var i = 0; i < pixels; i++)
                {
                    // E.g. from a fresh state, indexes 5 then 3 are written as 5 and 254, since 3
                    // - 5 = -2 wraps to 254.
                    var sample = (byte)searcher.GetNearestColorIndex(buffer[offset++]);
                    rawDataBuffer[index++] = (byte)(sample - prevSample);
                    prevSample = sample;
                }

                this.OutputOffset = index;
                // The chain is cleared only when this call consumes exactly RemainingPixels;
                // otherwise the last index carries into the next call.
                if (RemainingPixels - pixels == 0)
                {
                    red = 0;
                }
                else
                {
                    red = prevSample;
                }
            }
        }

    private sealed partial class PalettePackedWriter : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette colorTable;
            private readonly CachedColorPalette colorSearch;

            /// <summary>
            /// Rejects a null table; keeps it plus a CachedColorPalette over it, the nearest-color
            /// lookup the other palette writers query per pixel, at 1 bit per pixel.
            /// </summary>
            public PalettePackedWriter(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette colorTable, BlockKind resourcePool)
                : base(options, width, height, samplesPerPixel, 1, resourcePool)
            {
                if (colorTable == null)
                {
                    throw new ArgumentNullException("colorTable");
                }

                this.colorTable = colorTable;
                this.colorSearch = new CachedColorPalette(colorTable);
            }
        }
    private sealed class Palette8Writer : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette palette;
            private readonly CachedColorPalette colorSearch;

            /// <summary>
            /// Same null check and cached lookup as the other palette writers, at 8 bits per pixel.
            /// </summary>
            public Palette8Writer(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette palette, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 8, resourcePool)
            {
                if (palette == null)
                {
                    throw new ArgumentNullException("palette");
                }

                this.palette = palette;
                this.colorSearch = new CachedColorPalette(palette);
            }

            /// <summary>
            /// One byte per pixel holding the nearest palette index; no prediction and no state
            /// kept between calls.
            /// </summary>
            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var searcher = colorSearch;
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                for (var i = 0; i < pixels; i++)
                {
                    rawDataBuffer[index++] = (byte)searcher.GetNearestColorIndex(buffer[offset++]);
                }

                this.OutputOffset = index;
            }
        }

    private sealed partial class Palette16Writer : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette palette;
            private readonly CachedColorPalette colorTable;

            /// <summary>
            /// Same null check and cached lookup as the other palette writers, at 16 bits per pixel
            /// for palette photometric.
            /// </summary>
            public Palette16Writer(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette palette, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 16, resourcePool)
            {
                if (palette == null)
                {
                    throw new ArgumentNullException("palette");
                }

                this.palette = palette;
                this.colorTable = new CachedColorPalette(palette);
            }
        }
    private sealed partial class Palette16PredictorWriter : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette colorTable;
            private readonly CachedColorPalette searcher;
            private int sample;

            /// <summary>
            /// Null check and cached lookup as in the other palette writers, for 16-bit samples
            /// chosen when the horizontal predictor is on.
            /// </summary>
            public Palette16PredictorWriter(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette palette, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 16, resourcePool)
            {
                if (palette == null)
                {
                    throw new ArgumentNullException("Expected non-null colorTable parameter");
                }

                this.colorTable = palette;
                this.searcher = new CachedColorPalette(palette);
            }
        }

    private sealed class PixelStrideWriter : ScanlineWriter
        {
            private readonly int bpp;

            /// <summary>
            /// The bits argument is the sample count and becomes the byte stride; bitsPerPixel goes
            /// to the base.
            /// </summary>
            public PixelStrideWriter(TiffOptions options, int width, int height, int samplesPerPixel, int bits, int bitsPerPixel, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, bitsPerPixel, resourcePool)
            {
                this.bpp = bits;
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                for (var i = 0; i < pixels; i++)
                {
                    // Moves the top byte to the end: 0x80102030 is written as 10 20 30 80, then
                    // index skips bpp bytes, so any bytes after the fourth in a pixel are not
                    // written here.
                    var color = buffer[offset++];
                    var k = (byte)(color >> 24);
                    var c = (byte)(color >> 16);
                    byte m = (byte)(color >> 8);
                    byte y = (byte)color;
                    rawDataBuffer[index] = c;
                    rawDataBuffer[index + 1] = m;
                    rawDataBuffer[index + 2] = y;
                    rawDataBuffer[index + 3] = k;
                    index += this.bpp;
                }

                this.OutputOffset = index;
            }
        }

    /// <summary>
    /// 16-bit RGB with horizontal prediction: the byte difference of each 8-bit channel goes in the
    /// first byte of its two-byte slot, second byte zero.
    /// </summary>
    private sealed class Rgb16PredictorWriter : ScanlineWriter
        {
            private int previousR;
            private int previousG;
            private int previousB;

            public Rgb16PredictorWriter(TiffOptions options, int width, int height, int samplesPerPixel, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 48, resourcePool)
            {
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                long index = this.OutputOffset;
                var rawData = OutputBuffer;
                var previousR = this.previousR;
                var previousG = this.previousG;
                var previousB = this.previousB;
                // counter counts down from RemainingPixels; each time it reaches a multiple of
                // PixelsPerRow the next pixel starts a row and is predicted from zero. E.g. width
                // 4 and RemainingPixels 8: after the fourth pixel counter is 4, so the fifth is
                // written raw.
                var counter = RemainingPixels;
                for (var i = 0; i < pixels; i++)
                {
                    int pixel = buffer[offset++], r, g, b;

                    r = (byte)(pixel >> 16);
                    g = (byte)(pixel >> 8);
                    b = (byte)pixel;

                    // Differences are ints cast to bytes, so r 10 following r 20 is stored as 246.
                    var ri = r - previousR;
                    var gi = g - previousG;
                    var bi = b - previousB;

                    rawData[index] = (byte)ri;
                    rawData[index + 1] = (byte)0;

                    rawData[index + 2] = (byte)gi;
                    rawData[index + 3] = (byte)0;

                    rawData[index + 4] = (byte)bi;
                    rawData[index + 5] = (byte)0;

                    index += 6;
                    counter--;
                    if (counter % this.PixelsPerRow == 0)
                    {
                        previousR = 0;
                        previousG = 0;
                        previousB = 0;
                    }
                    else
                    {
                        previousR = r;
                        previousG = g;
                        previousB = b;
                    }
                }

                // Stores the running predictions back so the next call continues the same row.
                this.OutputOffset = index;
                this.previousR = previousR;
                this.previousG = previousG;
                this.previousB = previousB;
            }
        }

    private sealed partial class Gray16PaletteWriter : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette palette;
            private readonly CachedColorPalette colorSearch;

            /// <summary>
            /// Same null check and cached lookup as the other palette writers, used for 16-bit
            /// grayscale with the generated gray table.
            /// </summary>
            public Gray16PaletteWriter(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette colorTable, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 16, resourcePool)
            {
                if (colorTable == null)
                {
                    throw new ArgumentNullException("palette");
                }

                this.palette = colorTable;
                this.colorSearch = new CachedColorPalette(colorTable);
            }
        }
        /// <summary>
        /// Writes three bytes per pixel, each channel multiplied by alpha/255 and truncated, with
        /// alpha itself dropped; an opaque pixel keeps its channels and a fully transparent one
        /// becomes 0 0 0.
        /// </summary>
        private sealed class Rgb24AlphaWriter : ScanlineWriter
        {
            public Rgb24AlphaWriter(TiffOptions options, int width, int height, int samplesPerPixel, BlockKind resourcePool)
                : base(options, width, height, samplesPerPixel, 24, resourcePool)
            {
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                for (var i = 0; i < pixels; i++)
                {
                    var color = buffer[offset++];
                    var alpha = ((color >> 24) & 0xff) / 255f;
                    var red = (byte)(((color >> 16) & 0xff) * alpha);
                    var green = (byte)(((color >> 8) & 0xff) * alpha);
                    var blue = (byte)((color & 0xff) * alpha);

                    rawDataBuffer[index++] = red;
                    rawDataBuffer[index++] = green;
                    rawDataBuffer[index++] = blue;
                }

                this.OutputOffset = index;
            }
        }
    /// <summary>
    /// Four 16-bit samples with horizontal prediction: the three color bytes and alpha, each as a
    /// byte difference in the first byte of a two-byte slot.
    /// </summary>
    private sealed class Rgba16PredictorWriter : ScanlineWriter
        {
            private readonly int _rawPixelsLineLength;
            private byte prevK;
            private byte prevC;
            private byte prevM;
            private byte prevY;
            private readonly bool associatedAlpha;

            public Rgba16PredictorWriter(TiffOptions options, int width, int height, int samplesPerPixel, int bitsPerPixel, int bits, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, bitsPerPixel, resourcePool)
            {    
                // Bytes per pixel: two per sample, e.g. 8 for four samples; each pixel writes only
                // its first 8 bytes.
                _rawPixelsLineLength = bits * 2;
                // Associated alpha premultiplies the color channels before differencing; other
                // storage modes write them unchanged.
                associatedAlpha = this.Options.AlphaStorage == TiffAlphaStorage.Associated;
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                long iterator = this.OutputOffset;
                var rawPixelsLine = this.OutputBuffer;
                var prevC = this.prevC;
                var prevM = this.prevM;
                var prevY = this.prevY;
                var prevK = this.prevK;
                var pixelLength = this.RemainingPixels;
                for (var i = 0; i < pixels; i++)
                {
                    var pixel = buffer[offset++];
                    var alpha = (pixel >> 24) & 0xff;
                    var c = (pixel >> 16) & 0xff;
                    var m = (pixel >> 8) & 0xff;
                    var y = pixel & 0xff;
                    if (associatedAlpha)
                    {
                        // Integer premultiply: c 200 with alpha 128 gives 25600 / 255 = 100.
                        c = (c * alpha) / 255;
                        m = (m * alpha) / 255;
                        y = (y * alpha) / 255;
                    }

                    // Alpha is predicted through prevK; all four differences wrap modulo 256.
                    rawPixelsLine[iterator] = (byte)(c - prevC);
                    rawPixelsLine[iterator + 1] = (byte)0;
                    rawPixelsLine[iterator + 2] = (byte)(m - prevM);
                    rawPixelsLine[iterator + 3] = (byte)0;
                    rawPixelsLine[iterator + 4] = (byte)(y - prevY);
                    rawPixelsLine[iterator + 5] = (byte)0;
                    rawPixelsLine[iterator + 6] = (byte)(alpha - prevK);
                    rawPixelsLine[iterator + 7] = (byte)0;

                    iterator += _rawPixelsLineLength;
                    // Same row countdown as Rgb16PredictorWriter: when the remaining count is a
                    // multiple of PixelsPerRow, the next pixel is predicted from zero.
                    pixelLength--;
                    if (pixelLength % this.PixelsPerRow == 0)
                    {
                        prevK = 0;
                        prevC = 0;
                        prevM = 0;
                        prevY = 0;
                    }
                    else
                    {
                        prevK = (byte)alpha;
                        prevC = (byte)c;
                        prevM = (byte)m;
                        prevY = (byte)y;
                    }
                }

                // Saves position and predictions so the next call continues where this one
                // stopped.
                this.OutputOffset = iterator;
                this.prevC = prevC;
                this.prevM = prevM;
                this.prevY = prevY;
                this.prevK = prevK;
            }
        }

    /// <summary>
    /// Non-predicted counterpart: the same premultiply and two-byte slot layout, writing values
    /// instead of differences.
    /// </summary>
    private sealed class Rgba16Writer : ScanlineWriter
        {
            private readonly int _rawPixelsLineLength;
            private readonly bool associatedAlpha;

            public Rgba16Writer(TiffOptions options, int width, int height, int samplesPerPixel, int bitsLength, int bitsPerPixel, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, bitsPerPixel, resourcePool)
            {
                // Stride of two bytes per sample, e.g. 10 for five samples, of which each pixel
                // writes the first 8.
                _rawPixelsLineLength = bitsLength * 2;
                associatedAlpha = this.Options.AlphaStorage == TiffAlphaStorage.Associated;
            }
            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var rawPixelsLine = this.OutputBuffer;
                var iterator = this.OutputOffset;
                for (var i = 0; i < pixels; i++)
                {
                    var pixel = buffer[offset++];
                    var alpha = (pixel >> 24) & 0xff;
                    var c = (pixel >> 16) & 0xff;
                    var m = (pixel >> 8) & 0xff;
                    var y = pixel & 0xff;
                    if (associatedAlpha)
                    {
                        c = (c * alpha) / 255;
                        m = (m * alpha) / 255;
                        y = (y * alpha) / 255;
                    }

                    rawPixelsLine[iterator] = (byte)c;
                    rawPixelsLine[iterator + 1] = (byte)0;
                    rawPixelsLine[iterator + 2] = (byte)m;
                    rawPixelsLine[iterator + 3] = (byte)0;
                    rawPixelsLine[iterator + 4] = (byte)y;
                    rawPixelsLine[iterator + 5] = (byte)0;
                    rawPixelsLine[iterator + 6] = (byte)alpha;
                    rawPixelsLine[iterator + 7] = (byte)0;

                    iterator += _rawPixelsLineLength;
                }

                this.OutputOffset = iterator;
            }
        }

    /// <summary>
    /// Hands conversion of the whole run to CmykColorHelper and copies its result into
    /// OutputBuffer.
    /// </summary>
    private sealed class CmykWriter : ScanlineWriter
        {
            private readonly Stream iccProfileStream;

            public CmykWriter(TiffOptions options, int width, int height, int samplesPerPixel, BlockKind resourcePool)
            : base(options, width, height, samplesPerPixel, 32, resourcePool)
            {
                // Profile stream from the options, read once here; null selects the conversion
                // without profiles.
                iccProfileStream = options.IccProfile;
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixelLength)
            {
                ChunkedByteArray cmykRaw;
                if (this.iccProfileStream == null)
                {
                    cmykRaw = CmykColorHelper.ToCmykBytes(buffer, offset, pixelLength);
                }
                else
                {
                    // With a profile, an embedded-resource stream is opened for each call and
                    // disposed after it, while the options' profile stream is passed as is and not
                    // disposed here.
                    using (var sourceProfile = EmbeddedResourceSources.CreateAltStreamSource().Stream)
                    {
                        cmykRaw = CmykColorHelper.ToCmykBytes(buffer, offset, pixelLength, sourceProfile, this.iccProfileStream);
                    }
                }

                // OutputOffset advances by the returned length, so the helper's output size
                // decides how far each call moves.
                ChunkedByteArray.Copy(cmykRaw, 0, OutputBuffer, OutputOffset, cmykRaw.GetLength());
                this.OutputOffset += cmykRaw.GetLength();
            }
        }

    private sealed partial class Palette4Writer : ScanlineWriter
        {
            private readonly Aspose.PSD.IColorPalette palette;
            private readonly CachedColorPalette colorSearch;
            /// <summary>
            /// Same null check and cached lookup as the other palette writers, at 4 bits per pixel.
            /// </summary>
            public Palette4Writer(TiffOptions options, int width, int height, int samplesPerPixel, Aspose.PSD.IColorPalette palette, BlockKind resourcePool)
                : base(options, width, height, samplesPerPixel, 4, resourcePool)
            {
                if (palette == null)
                {
                    throw new ArgumentNullException("palette");
                }

                this.palette = palette;
                this.colorSearch = new CachedColorPalette(palette);
            }
        }
        /// <summary>
        /// Flattens alpha onto the default background color, converts through the lookup table and
        /// writes three 16-bit slots with the value byte first and a zero byte second.
        /// </summary>
        private sealed class AlphaBlendRgb48Writer : BaseYCbCrConverter
        {
            public AlphaBlendRgb48Writer(int width, int height, int samplesPerPixel, TiffOptions options, BlockKind resourcePool)
                : base(width, height, samplesPerPixel, 48, options, resourcePool)
            { }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var tab = LookupTable;
                var index = this.OutputOffset;
                var rawDataBuffer = OutputBuffer;
                int pixel, alpha, r, g, b, y, i, q;
                // The background is read from the options at the start of each call, not per
                // pixel.
                var defaultBackgroundColor = Options.GetDefaultBackgroundColor();
                var backR = defaultBackgroundColor.R;
                var defaultBackgroundColor2 = Options.GetDefaultBackgroundColor();
                var backG = defaultBackgroundColor2.G;
                var bacB = Options.GetDefaultBackgroundColor().B;
                for (var x = 0; x < pixels; x++)
                {
                    pixel = buffer[offset++];
                    alpha = (pixel >> 24) & 0xff;
                    r = (pixel >> 16) & 0xff;
                    g = (pixel >> 8) & 0xff;
                    b = pixel & 0xff;

                    // Integer blend: alpha 255 keeps the channel and alpha 0 gives the background,
                    // e.g. r 200 over background 100 at alpha 0 yields (0 + 100 * 255) / 255 =
                    // 100.
                    r = (r * alpha + backR * (255 - alpha)) / 255;
                    g = (g * alpha + backG * (255 - alpha)) / 255;
                    b = (b * alpha + bacB * (255 - alpha)) / 255;

                    // The table holds nine 256-entry blocks, one per input channel per output, so
                    // it needs at least 2304 entries; y reads blocks starting at 0, 256 and 512, q
                    // at 768, 1024 and 1280, i at 1536, 1792 and 2048, and the sums are shifted
                    // right 16 bits, so entries carry 16 fractional bits. i is written before q.
                    y = (tab[r] + tab[g + 256] + tab[b + 512]) >> 16;
                    i = (tab[r + 1536] + tab[g + 1792] + tab[b + 2048]) >> 16;
                    q = (tab[r + 768] + tab[g + 1024] + tab[b + 1280]) >> 16;

                    // Table sums can fall outside a byte, so each result is clamped to 0..255
                    // before being stored.
                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y > 255)
                    {
                        y = 255;
                    }

                    if (i < 0)
                    {
                        i = 0;
                    }
                    else if (i > 255)
                    {
                        i = 255;
                    }

                    if (q < 0)
                    {
                        q = 0;
                    }
                    else if (q > 255)
                    {
                        q = 255;
                    }

                    rawDataBuffer[index] = (byte)y;
                    rawDataBuffer[index + 1] = (byte)0;

                    rawDataBuffer[index + 2] = (byte)i;
                    rawDataBuffer[index + 3] = (byte)0;

                    rawDataBuffer[index + 4] = (byte)q;
                    rawDataBuffer[index + 5] = (byte)0;

                    index += 6;
                }

                this.OutputOffset = index;
            }
        }

    /// <summary>
    /// Shared state for the 8-bit horizontal predictor writers: up to four previous samples,
    /// cleared by ResetAtEnd.
    /// </summary>
    private abstract class PredictorWriterBase : ScanlineWriter
        {
            protected byte PreviousFirst;
            protected byte PreviousSecond;
            protected byte PreviousThird;
            protected byte PreviousFourth;

            protected PredictorWriterBase(TiffOptions options, int width, int height, int bitsPerPixel, BlockKind functionConstructionHelper)
                : base(options, width, height, 1, bitsPerPixel, functionConstructionHelper)
            {
                // The base gets samplesPerPixel 1; RemainingPixels is then set to width, replacing
                // any value the base constructor set since this body runs afterwards.
                RemainingPixels = width;
            }

            /// <summary>
            /// Clears the four previous samples only when length equals RemainingPixels; with
            /// RemainingPixels at a width of 100, a 100-pixel call resets and a 60-pixel call keeps
            /// them.
            /// </summary>
            protected void ResetAtEnd(int length)
            {
                if (RemainingPixels - length == 0)
                {
                    PreviousFourth = 0;
                    PreviousFirst = 0;
                    PreviousSecond = 0;
                    PreviousThird = 0;
                }
            }
        }

        /// <summary>
        /// Three bytes per pixel, each the difference from the same channel of the previous pixel,
        /// with alpha dropped.
        /// </summary>
        private sealed class Rgb24PredictorWriter : PredictorWriterBase
        {
            public Rgb24PredictorWriter(TiffOptions options, int width, int height, BlockKind resourcePool)
                : base(options, width, height, 24, resourcePool)
            {
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixelLength)
            {
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                // PreviousFirst, PreviousSecond and PreviousThird hold the last red, green and
                // blue despite the local names.
                var previousB = this.PreviousFirst;
                var previousG = this.PreviousSecond;
                var previousR = this.PreviousThird;
                for (var i = 0; i < pixelLength; i++)
                {
                    var rgb = buffer[offset++];
                    var r = (byte)(rgb >> 16);
                    var g = (byte)(rgb >> 8);
                    var b = (byte)rgb;

                    // E.g. from a zero state, pixels (10, 20, 30) then (15, 18, 30) are written as
                    // 10 20 30 and 5 254 0.
                    rawDataBuffer[index] = (byte)(r - previousB);
                    rawDataBuffer[index + 1] = (byte)(g - previousG);
                    rawDataBuffer[index + 2] = (byte)(b - previousR);
                    index += 3;

                    previousB = r;
                    previousG = g;
                    previousR = b;
                }

                this.OutputOffset = index;
                // Saved before ResetAtEnd, so a call covering RemainingPixels ends with cleared
                // state and a shorter one carries its last pixel on.
                this.PreviousFirst = previousB;
                this.PreviousSecond = previousG;
                this.PreviousThird = previousR;
                this.ResetAtEnd(pixelLength);
            }
        }

        /// <summary>
        /// Converts each RGB pixel through the lookup table to three clamped bytes, stored in the
        /// order y, i, q, without prediction.
        /// </summary>
        private sealed class YCbCrWriter : BaseYCbCrConverter
        {
            public YCbCrWriter(int width, int height, int samplesPerPixel, TiffOptions options, BlockKind resourcePool)
                : base(width, height, samplesPerPixel, 24, options, resourcePool)
            {
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var tab = LookupTable;
                long index = this.OutputOffset;
                var rawDataBuffer = OutputBuffer;
                int y, i, q;
                for (var x = 0; x < pixels; x++)
                {
                    var pixel = buffer[offset++];

                    var r = (byte)(pixel >> 16);
                    var g = (byte)(pixel >> 8);
                    var b = (byte)pixel;

                    // Same table blocks and 16-bit shift as AlphaBlendRgb48Writer, applied to the
                    // unblended channels.
                    y = (tab[r] + tab[g + 256] + tab[b + 512]) >> 16;
                    i = (tab[r + 1536] + tab[g + 1792] + tab[b + 2048]) >> 16;
                    q = (tab[r + 768] + tab[g + 1024] + tab[b + 1280]) >> 16;

                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y > 255)
                    {
                        y = 255;
                    }

                    if (i < 0)
                    {
                        i = 0;
                    }
                    else if (i > 255)
                    {
                        i = 255;
                    }

                    if (q < 0)
                    {
                        q = 0;
                    }
                    else if (q > 255)
                    {
                        q = 255;
                    }

                    rawDataBuffer[index++] = (byte)y;
                    rawDataBuffer[index++] = (byte)i;
                    rawDataBuffer[index++] = (byte)q;
                }

                this.OutputOffset = index;
            }
        }

        /// <summary>
        /// YCbCr with horizontal prediction: converts and clamps as YCbCrWriter, then writes each
        /// byte as the difference from the previous pixel's clamped value.
        /// </summary>
        private sealed class YCbCrPredictorWriter : BaseYCbCrConverter
        {
            private byte previousC;
            private byte previousM;
            private byte previousY;

            public YCbCrPredictorWriter(int width, int height, int bitsPerPixel, TiffOptions options, BlockKind resourcePool)
            : base(width, height, 1, bitsPerPixel, options, resourcePool)
            {
                // Set to width after the base constructor runs, as in PredictorWriterBase.
                this.RemainingPixels = width;
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var tab = LookupTable;
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                // previousC, previousM and previousY carry the last y, i and q between calls.
                var previousB = this.previousC;
                var previousG = previousM;
                var previousR = previousY;
                int y, i, q;

                for (var x = 0; x < pixels; x++)
                {
                    var pixel = buffer[offset++];

                    var r = (byte)(pixel >> 16);
                    var g = (byte)(pixel >> 8);
                    var b = (byte)pixel;

                    y = (tab[r] + tab[g + 256] + tab[b + 512]) >> 16;
                    i = (tab[r + 1536] + tab[g + 1792] + tab[b + 2048]) >> 16;
                    q = (tab[r + 768] + tab[g + 1024] + tab[b + 1280]) >> 16;

                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y > 255)
                    {
                        y = 255;
                    }

                    if (i < 0)
                    {
                        i = 0;
                    }
                    else if (i > 255)
                    {
                        i = 255;
                    }

                    if (q < 0)
                    {
                        q = 0;
                    }
                    else if (q > 255)
                    {
                        q = 255;
                    }

                    // Differences use the clamped bytes, so a y clamped from 300 to 255 predicts
                    // the next pixel from 255.
                    rawDataBuffer[index++] = (byte)((byte)y - previousB);
                    rawDataBuffer[index++] = (byte)((byte)i - previousG);
                    rawDataBuffer[index++] = (byte)((byte)q - previousR);

                    previousB = (byte)y;
                    previousG = (byte)i;
                    previousR = (byte)q;
                }

                this.OutputOffset = index;
                // Cleared only when this call covers exactly RemainingPixels pixels; otherwise the
                // last values carry into the next call.
                if (RemainingPixels - pixels == 0)
                {
                    previousC = 0;
                    previousM = 0;
                    previousY = 0;
                }
                else
                {
                    previousC = previousB;
                    previousM = previousG;
                    previousY = previousR;
                }
            }
        }

        /// <summary>
        /// Four-byte horizontal predictor for 8-bit samples, ordered like PixelStrideWriter: bits
        /// 16 to 23, 8 to 15, 0 to 7, then the top byte, each as a difference.
        /// </summary>
        private sealed class Predictor32Writer : PredictorWriterBase
        {
            private readonly int samplesPerPixel;

            /// <summary>
            /// samplesPerPixel here is the factory's bits.Length and serves only as the byte
            /// stride; the base still receives 1.
            /// </summary>
            public Predictor32Writer(TiffOptions options, int width, int height, int bitsPerPixel, int samplesPerPixel, BlockKind resourcePool)
            : base(options, width, height, bitsPerPixel, resourcePool)
            {
                this.samplesPerPixel = samplesPerPixel;
            }

            protected override void WriteScanline(int[] buffer, int offset, int pixels)
            {
                var rawDataBuffer = OutputBuffer;
                var index = this.OutputOffset;
                var previousC = this.PreviousFirst;
                var previousM = this.PreviousSecond;
                var previousY = this.PreviousThird;
                var previousK = this.PreviousFourth;
                for (var i = 0; i < pixels; i++)
                {
                    var pixel = buffer[offset++];
                    var k = (byte)(pixel >> 24);
                    var c = (byte)(pixel >> 16);
                    var m = (byte)(pixel >> 8);
                    var y = (byte)pixel;

                    // E.g. from a zero state, 0x80102030 is written as 10 20 30 80, and a
                    // following 0x80122030 gives 02 00 00 00.
                    rawDataBuffer[index] = (byte)(c - previousC);
                    rawDataBuffer[index + 1] = (byte)(m - previousM);
                    rawDataBuffer[index + 2] = (byte)(y - previousY);
                    rawDataBuffer[index + 3] = (byte)(k - previousK);
                    index += samplesPerPixel;

                    previousK = k;
                    previousC = c;
                    previousM = m;
                    previousY = y;
                }

                this.OutputOffset = index;
                this.PreviousFirst = previousC;
                this.PreviousSecond = previousM;
                this.PreviousThird = previousY;
                this.PreviousFourth = previousK;
                // ResetAtEnd runs after the fields are saved, so a call covering RemainingPixels
                // leaves all four at zero.
                ResetAtEnd(pixels);
            }
        }
    }
