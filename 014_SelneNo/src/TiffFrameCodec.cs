/*
 * Holds the decoding state of one TIFF frame and picks the ScanlineReader that turns its raw
 * samples into pixels. The constructor splits the background colour into channels, reads the strip
 * or tile offsets and byte counts, and detects tiling from the options' tags. The resulting tile
 * flag and sizes, or the frame size, set the width and height that every reader is built with.
 * CreateRowReader dispatches on the snapshot's photometric interpretation, then on bit depths,
 * alpha storage and predictor. For gray and palette images it expects the lookup table made by
 * CreateColorMap. Two blend methods composite 32-bit and 64-bit ARGB pixels over the background,
 * and the ReverseBits helpers map bytes through a lookup table when the fill order is not Msb2Lsb.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using SelneNo.Sources;

internal abstract class TiffFrameCodec : IImageSource
{
    /// <summary>
    /// Red, green and blue bytes of backgroundArgb, set once by the constructor and read by both
    /// blend methods.
    /// </summary>
    [Serialized]
    private int backgroundRed = 0;

    [Serialized]
    private int backgroundGreen = 0;

    [Serialized]
    private int backgroundBlue = 0;

    /// <summary>
    /// Full background colour including its alpha byte; BlendArgbWithBackground writes it unchanged
    /// over fully transparent pixels.
    /// </summary>
    [Serialized]
    private int backgroundArgb = 0;

    private ImageHolder<TiffFrame> frame = null;

    /// <summary>
    /// Stream copied out and replaced by PrimaryData; fallbackSource plays the same part for
    /// SecondaryData.
    /// </summary>
    private StreamSource streamSource = null;

    private StreamSource fallbackSource = null;

    private bool isLoaded = false;

    /// <summary>
    /// Frame size given to the constructor; readers use it instead of the tile size when the codec
    /// is not tiled.
    /// </summary>
    private readonly int width;

    private readonly int height;

    private TiffOptions options;

    private readonly TiffCompressions compression;

    private bool isTiled = false;

    private int tileWidth = 0;

    private int tileHeight = 0;

    /// <summary>
    /// Start offsets of the data blocks, taken from the strip tag unless the options carry a
    /// TileOffsets tag; dataByteCounts follows the same rule with the byte-count tags.
    /// </summary>
    private ulong[] dataOffsets = null;

    private ulong[] dataByteCounts = null;

    [DefaultConstructor]
    protected TiffFrameCodec()
    {
    }

    /// <summary>
    /// Throws for null options or a BitsPerPixel of 0. Width and height are stored as given, while
    /// the tiling flag, tile size and block offsets come only from the options.
    /// </summary>
    protected TiffFrameCodec(TiffOptions options, int width, int height)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522753855));
        }
        if (options.BitsPerPixel == 0)
        {
            throw new TiffImageException(StringTable.GetString(1522753824));
        }
        // Splits the background ARGB into channels; e.g. 0xFF336699 gives red 0x33, green 0x66 and
        // blue 0x99.
        this.backgroundArgb = options.domy().ToArgb();
        this.backgroundRed = this.backgroundArgb >> 16 & 0xFF;
        this.backgroundGreen = this.backgroundArgb >> 8 & 0xFF;
        this.backgroundBlue = this.backgroundArgb & 0xFF;
        this.compression = options.Compression;
        this.Options = options;
        // Strip offsets and counts are read first and overwritten inside the loop when tile tags
        // are present, so a tiled layout ends with tile offsets and counts whatever order the tags
        // come in.
        this.DataOffsets = options.donl(TiffTags.StripOffsets);
        this.DataByteCounts = options.donl(TiffTags.StripByteCounts);
        TiffDataType[] tags = this.Options.Tags;
        Array array;
        Array array2;
        foreach (TiffDataType tiffDataType in tags)
        {
            if (tiffDataType.TagId == TiffTags.TileOffsets)
            {
                this.DataOffsets = this.Options.donl(TiffTags.TileOffsets);
            }
            else if (tiffDataType.TagId == TiffTags.TileByteCounts)
            {
                this.DataByteCounts = this.Options.donl(TiffTags.TileByteCounts);
            }
            else if (tiffDataType.TagId == TiffTags.TileWidth)
            {
                // Only the first element of an array value is used; a value that is not an array,
                // or an empty one, leaves the size at 0.
                array = (tiffDataType.Value as Array);
                if (array != null && array.Length > 0)
                {
                    this.tileWidth = Convert.ToInt32(array.GetValue(0));
                }
            }
            else if (tiffDataType.TagId == TiffTags.TileLength)
            {
                array2 = (tiffDataType.Value as Array);
                if (array2 != null && array2.Length > 0)
                {
                    this.tileHeight = Convert.ToInt32(array2.GetValue(0));
                }
            }
        }
        // Both sizes must be positive: a TileWidth of 256 without a TileLength leaves the codec
        // untiled, so readers get the frame width and height.
        this.isTiled = (this.tileWidth > 0 && this.tileHeight > 0);
        this.width = width;
        this.height = height;
    }

    [Serialized]
    public TiffFrame Frame
    {
        // Returns null while no holder exists, otherwise the value read back from the holder
        // through apby.
        get
        {
            TiffFrame result;
            if (this.frame == null)
            {
                result = null;
            }
            else
            {
                result = this.frame.apby();
            }
            return result;
        }
        set
        {
            // Every assignment, null included, creates a new holder.
            this.frame = new ImageHolder<TiffFrame>(value);
        }
    }

    /// <summary>
    /// True only when all three hold: the options ask for premultiplied components, carry extra
    /// samples and store alpha as associated.
    /// </summary>
    public bool HasAssociatedAlpha()
    {
        return this.Options.PremultiplyComponents && this.Options.IsExtraSamplesPresent && this.Options.AlphaStorage == TiffAlphaStorage.Associated;
    }

    public RasterImage GetImage()
    {
        return this.Frame;
    }

    /// <summary>
    /// An image that is not a TiffFrame reaches the Frame setter as null.
    /// </summary>
    public void SetImage(RasterImage image)
    {
        this.Frame = image as TiffFrame;
    }

    public StreamSource GetStreamSource()
    {
        return this.streamSource;
    }

    public void SetStreamSource(StreamSource source)
    {
        this.streamSource = source;
    }

    [Serialized]
    private protected byte[] PrimaryData
    {
        // Copies the whole stream from offset 0 into a new array and then restores the previous
        // position, so reading the property leaves the stream where the caller had it; without a
        // source the result is null.
        get
        {
            byte[] result;
            if (this.GetStreamSource() == null)
            {
                result = null;
            }
            else
            {
                byte[] array = new byte[this.GetStreamSource().Stream.Length];
                long position = this.GetStreamSource().Stream.Position;
                this.GetStreamSource().Stream.Position = 0L;
                StreamHelpers2.ReadFully(this.GetStreamSource().Stream, array, 0, array.Length);
                this.GetStreamSource().Stream.Position = position;
                result = array;
            }
            return result;
        }
        set
        {
            // A null value keeps the current source; any other value replaces it with a new
            // temporary-file stream holding those bytes.
            if (value != null)
            {
                this.SetStreamSource(new StreamSource(new TempFileStream()));
                this.GetStreamSource().Stream.Write(value, 0, value.Length);
            }
        }
    }

    public StreamSource GetFallbackSource()
    {
        return this.fallbackSource;
    }

    public void SetFallbackSource(StreamSource source)
    {
        this.fallbackSource = source;
    }

    [Serialized]
    private protected byte[] SecondaryData
    {
        // Same copy-and-restore as PrimaryData, applied to the fallback source.
        get
        {
            byte[] result;
            if (this.GetFallbackSource() == null)
            {
                result = null;
            }
            else
            {
                byte[] array = new byte[this.GetFallbackSource().Stream.Length];
                long position = this.GetFallbackSource().Stream.Position;
                this.GetFallbackSource().Stream.Position = 0L;
                StreamHelpers2.ReadFully(this.GetFallbackSource().Stream, array, 0, array.Length);
                this.GetFallbackSource().Stream.Position = position;
                result = array;
            }
            return result;
        }
        set
        {
            if (value != null)
            {
                this.SetFallbackSource(new StreamSource(new TempFileStream()));
                this.GetFallbackSource().Stream.Write(value, 0, value.Length);
            }
        }
    }

    [Serialized]
    public bool IsLoaded
    {
        get
        {
            return this.isLoaded;
        }
        set
        {
            this.isLoaded = value;
        }
    }

    [Serialized]
    public int Width
    {
        get
        {
            return this.width;
        }
    }

    [Serialized]
    public int Height
    {
        get
        {
            return this.height;
        }
    }

    [Serialized]
    public TiffOptions Options
    {
        get
        {
            return this.options;
        }
        set
        {
            this.options = value;
        }
    }

    [Serialized]
    public TiffCompressions Compression
    {
        get
        {
            return this.compression;
        }
    }

    [Serialized]
    public bool IsTiled
    {
        get
        {
            return this.isTiled;
        }
        private set
        {
            this.isTiled = value;
        }
    }

    [Serialized]
    public int TileWidth
    {
        get
        {
            return this.tileWidth;
        }
        private set
        {
            this.tileWidth = value;
        }
    }

    [Serialized]
    public int TileHeight
    {
        get
        {
            return this.tileHeight;
        }
        private set
        {
            this.tileHeight = value;
        }
    }

    [Serialized]
    public ulong[] DataOffsets
    {
        get
        {
            return this.dataOffsets;
        }
        private set
        {
            this.dataOffsets = value;
        }
    }

    [Serialized]
    public ulong[] DataByteCounts
    {
        get
        {
            return this.dataByteCounts;
        }
        private set
        {
            this.dataByteCounts = value;
        }
    }

    /// <summary>
    /// Height of one data block: TileLength for tiled options, otherwise RowsPerStrip when it lies
    /// in 1..ImageLength, else the whole ImageLength. E.g. with ImageLength 1000, a RowsPerStrip of
    /// 16 gives 16, while 0 or 2000 gives 1000. Tiling here comes from options.IsTiled, not from
    /// the codec's own flag.
    /// </summary>
    public static int GetBlockHeight(TiffOptions options)
    {
        int result;
        if (options.IsTiled)
        {
            result = (int)options.TileLength;
        }
        else
        {
            int num = (int)options.ImageLength;
            int num2 = (int)options.RowsPerStrip;
            if (num2 > 0 && num2 <= num)
            {
                result = num2;
            }
            else
            {
                result = num;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null for floating-point samples, where the first chno entry is IeeeFp, and for
    /// photometrics other than MinIsWhite, MinIsBlack and Palette; CreateRowReader later hands the
    /// result to the gray and palette readers.
    /// </summary>
    public static int[][] CreateColorMap(TiffOptionsSnapshot snapshot)
    {
        int[][] array = null;
        if (snapshot.chno[0] == TiffSampleFormats.IeeeFp)
        {
            return array;
        }
        TiffPhotometrics tiffPhotometrics = snapshot.photometric;
        if (tiffPhotometrics == TiffPhotometrics.MinIsWhite || tiffPhotometrics == TiffPhotometrics.MinIsBlack)
        {
            array = BuildGrayscaleMap(snapshot);
        }
        else if (tiffPhotometrics == TiffPhotometrics.Palette)
        {
            array = BuildPaletteMap(snapshot);
        }
        return array;
    }

    public int GetBlockHeight()
    {
        return TiffFrameCodec.GetBlockHeight(this.Options);
    }

    /// <summary>
    /// Each photometric case calls a factory, which picks a concrete decoder from bit depths, alpha
    /// storage and predictor. Gray and palette images with integer samples share
    /// CreatePaletteReader and need the table from CreateColorMap. For Rgb, premultiply selects the
    /// premultiplied path, and in the palette factory it is passed to the 16-bit non-predictor
    /// decoder.
    /// </summary>
    public ScanlineReader CreateRowReader(TiffOptionsSnapshot snapshot, int[][] palette, Rectangle rectangle, bool premultiply)
    {
        ScanlineReader result = null;
        TiffPhotometrics tiffPhotometrics = snapshot.photometric;
        switch (tiffPhotometrics)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
            case TiffPhotometrics.Palette:
                if (snapshot.chno[0] == TiffSampleFormats.IeeeFp)
                {
                    result = this.CreateFloatingPointGrayReader(rectangle, snapshot.photometric);
                }
                else
                {
                    result = this.CreatePaletteReader(snapshot, palette, rectangle, premultiply);
                }
                break;
            case TiffPhotometrics.Rgb:
                if (premultiply)
                {
                    result = this.CreatePremultipliedRgbReader(snapshot, rectangle);
                }
                else
                {
                    result = this.CreateRgbReader(snapshot, rectangle);
                }
                break;
            case TiffPhotometrics.Separated:
                // Separated data with ink names leaves result null, which makes the method throw.
                if (snapshot.inkNames == null)
                {
                    result = this.CreateSeparatedReader(snapshot, rectangle);
                }
                break;
            case TiffPhotometrics.Cielab:
                result = this.CreateCieLabReader(snapshot, rectangle);
                break;
            case TiffPhotometrics.Ycbcr:
                result = this.CreateYCbCrReader(snapshot, rectangle);
                break;
        }
        // Reached when no case matches the photometric value, or when a factory finds no matching
        // decoder and returns null, as the RGB, separated, CIE Lab and YCbCr factories can.
        if (result == null)
        {
            throw new TiffImageException(StringTable.GetString(1522754037));
        }

        // Each reader is configured with the snapshot's rowsPerStrip and samplesPerPixel before it
        // is returned.
        result.SetFillValue(snapshot.rowsPerStrip);
        result.SetCursor(snapshot.samplesPerPixel);
        return result;
    }

    /// <summary>
    /// Composites each pixel in argb[start, start + count) over the background in place. Alpha 0
    /// becomes the background colour and alpha 255 stays as it is. Any other alpha is blended per
    /// channel as c * a / 255 + bg * (255 - a) / 255, and the result is made opaque.
    /// </summary>
    public virtual void BlendArgbWithBackground(int[] argb, int start, int count)
    {
        int num = start + count;
        for (int i = start; i < num; i++)
        {
            // Right shift on an int is arithmetic, so the mask is what keeps only the alpha byte
            // when the top bit is set.
            int num2 = argb[i] >> 24 & 0xFF;
            if (num2 == 0)
            {
                argb[i] = this.backgroundArgb;
            }
            else if (num2 != 255)
            {
                int num3 = argb[i] >> 16 & 0xFF;
                int num4 = argb[i] >> 8 & 0xFF;
                int num5 = argb[i] & 0xFF;
                // E.g. red 200 with alpha 128 over background red 0: 200 * 128 / 255 = 100 in
                // integer division, plus 0 * 127 / 255 = 0, gives 100.
                num3 = (byte)(num3 * num2 / 0xFF + this.backgroundRed * (0xFF - num2) / 0xFF);
                num4 = (byte)(num4 * num2 / 0xFF + this.backgroundGreen * (0xFF - num2) / 0xFF);
                num5 = (byte)(num5 * num2 / 0xFF + this.backgroundBlue * (0xFF - num2) / 0xFF);
                if (num3 < 0)
                {
                    num3 = 0;
                }
                else if (num3 > 0xFF)
                {
                    num3 = 0xFF;
                }
                if (num4 < 0)
                {
                    num4 = 0;
                }
                else if (num4 > 0xFF)
                {
                    num4 = 0xFF;
                }
                if (num5 < 0)
                {
                    num5 = 0;
                }
                else if (num5 > 0xFF)
                {
                    num5 = 0xFF;
                }
                // OR-ing with -16777216 sets all eight alpha bits, so a blended pixel comes out
                // fully opaque.
                argb[i] = (-16777216 | num3 << 16 | num4 << 8 | num5);
            }
        }
    }

    /// <summary>
    /// Same compositing for pixels with 16 bits per channel: alpha sits in bits 48 to 63 with red,
    /// green and blue below it, and 65535 is full alpha.
    /// </summary>
    public virtual void BlendArgb64WithBackground(long[] argb, int start, int count)
    {
        int num = start + count;
        // Each 8-bit background channel is widened to 16 bits by repeating its byte, e.g. 0x80
        // becomes 0x8080 (128 * 257 = 32896), so 0xFF maps to 65535.
        long num2 = this.backgroundRed << 8 | this.backgroundRed;
        long num3 = this.backgroundGreen << 8 | this.backgroundGreen;
        long num4 = this.backgroundBlue << 8 | this.backgroundBlue;
        // Unlike the 32-bit version, a fully transparent pixel is replaced by the background with
        // full 16-bit alpha rather than with the background's own alpha.
        long num5 = -281474976710656L | num2 << 32 | num3 << 16 | num4;
        for (int i = start; i < num; i++)
        {
            // The long shift is arithmetic, so the 65535 mask keeps only the alpha when bit 63 is
            // set.
            long num6 = argb[i] >> 48 & 65535L;
            if (num6 == 0L)
            {
                argb[i] = num5;
            }
            else if (num6 != 65535L)
            {
                long num7 = argb[i] >> 32 & 65535L;
                long num8 = argb[i] >> 16 & 65535L;
                long num9 = argb[i] & 65535L;
                // E.g. red 0xFFFF at alpha 0x8000 over background red 0: 65535 * 32768 / 65535 =
                // 32768, and the background term is 0.
                num7 = num7 * num6 / 65535L + num2 * (65535L - num6) / 65535L;
                num8 = num8 * num6 / 65535L + num3 * (65535L - num6) / 65535L;
                num9 = num9 * num6 / 65535L + num4 * (65535L - num6) / 65535L;
                if (num7 < 0L)
                {
                    num7 = 0L;
                }
                else if (num7 > 65535L)
                {
                    num7 = 65535L;
                }
                if (num8 < 0L)
                {
                    num8 = 0L;
                }
                else if (num8 > 65535L)
                {
                    num8 = 65535L;
                }
                if (num9 < 0L)
                {
                    num9 = 0L;
                }
                else if (num9 > 65535L)
                {
                    num9 = 65535L;
                }
                argb[i] = (-281474976710656L | num7 << 32 | num8 << 16 | num9);
            }
        }
    }

    /// <summary>
    /// Replaces each of length bytes from offset, in place, with the entry of the table from
    /// PhotometricMapper.uql() at that byte's value.
    /// </summary>
    internal static void ReverseBits(byte[] buffer, int offset, int length)
    {
        while (length-- > 0)
        {
            buffer[offset] = PhotometricMapper.uql()[(int)buffer[offset]];
            offset++;
        }
    }

    /// <summary>
    /// Leaves the buffer untouched and returns false for Msb2Lsb; every other fill order transforms
    /// the bytes in place and returns true, so the caller can tell whether the data changed.
    /// </summary>
    internal static bool ReverseBitsIfNeeded(TiffFillOrders fillOrder, byte[] buffer, int offset, int length)
    {
        bool result;
        if (fillOrder == TiffFillOrders.Msb2Lsb)
        {
            result = false;
        }
        else
        {
            TiffFrameCodec.ReverseBits(buffer, offset, length);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Single-byte form: returns the byte unchanged for Msb2Lsb, otherwise its table entry.
    /// </summary>
    internal static byte ReverseBitsIfNeeded(TiffFillOrders fillOrder, byte bit)
    {
        byte result;
        if (fillOrder == TiffFillOrders.Msb2Lsb)
        {
            result = bit;
        }
        else
        {
            result = PhotometricMapper.uql()[(int)bit];
        }
        return result;
    }

    /// <summary>
    /// The index width is bitsPerPixel, minus bitsPerSample[0] * rowsPerStrip when that field is
    /// non-zero. It must be positive, and the palette must have exactly 2^width entries, e.g. 16
    /// for 4-bit indices. With the horizontal predictor or an irregular width the result is one row
    /// holding the palette. Otherwise rows are indexed by a whole byte, or a whole 16-bit value,
    /// and each row lists the colours packed in that value.
    /// </summary>
    public static int[][] BuildPaletteMap(TiffOptionsSnapshot snapshot)
    {
        int num;
        if (snapshot.rowsPerStrip == 0U)
        {
            num = snapshot.bitsPerPixel;
        }
        else
        {
            // E.g. bitsPerPixel 16 with bitsPerSample[0] 8 and rowsPerStrip 1 leaves an 8-bit
            // index.
            num = snapshot.bitsPerPixel - (int)snapshot.bitsPerSample[0] * (int)snapshot.rowsPerStrip;
        }
        if (num <= 0)
        {
            throw new TiffImageException(StringTable.GetString(1522753824));
        }
        // Indices per byte: 8 / 4 = 2 for 4-bit and 8 for 1-bit; for 16 bits the division gives 0,
        // so the next block switches to one index per row over 65536 rows.
        int num2 = 8 / num;
        int num3 = 256;
        int num4 = 8;
        int num5;
        if (num == 16)
        {
            num2 = 1;
            num3 = 65536;
            num4 = 16;
        }
        int num6 = (int)Math.Pow(2.0, (double)num);
        IColorPalette colorPalette = snapshot.palette;
        if (colorPalette == null)
        {
            throw new TiffImageException(StringTable.GetString(1522753925));
        }
        if (colorPalette.EntriesCount != num6)
        {
            throw new TiffImageException(StringTable.GetString(1522753625));
        }
        int[] array = colorPalette.Argb32Entries;
        // Widths 1, 2, 4, 8 and 16 divide a byte or fill 16 bits exactly; any other width, such as
        // 3 or 12, gets the single-row form.
        bool flag = num == 1 || num == 2 || num == 4 || num == 8 || num == 16;
        int[][] result;
        if (snapshot.predictor == TiffPredictor.Horizontal || !flag)
        {
            result = new int[][]
            {
                new int[num6]
            };
            for (num5 = 0; num5 < num6; num5++)
            {
                result[0][num5] = array[num5];
            }
        }
        else
        {
            // Row i holds the indices packed in i, most significant first; e.g. for 4-bit indices
            // 0x3A gives (0x3A >> 4) & 15 = 3 and 0x3A & 15 = 10, so row 0x3A is palette[3],
            // palette[10].
            result = new int[num3][];
            int num7 = (1 << num) - 1;
            for (int i = 0; i < num3; i++)
            {
                result[i] = new int[num2];
                for (int j = 0; j < num2; j++)
                {
                    int num8 = i >> num4 - (j + 1) * num & num7;
                    result[i][j] = array[num8];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the same index width and table shapes as BuildPaletteMap, but is limited to widths 1 to
    /// 16 and filled with a computed ramp of 2^width opaque gray levels instead of palette entries.
    /// </summary>
    private static int[][] BuildGrayscaleMap(TiffOptionsSnapshot snapshot)
    {
        int num;
        if (snapshot.rowsPerStrip == 0U)
        {
            num = snapshot.bitsPerPixel;
        }
        else
        {
            num = snapshot.bitsPerPixel - (int)snapshot.bitsPerSample[0] * (int)snapshot.rowsPerStrip;
        }
        if (num <= 0 || num > 16)
        {
            throw new TiffImageException(StringTable.GetString(1522753824));
        }
        int num2 = (int)Math.Pow(2.0, (double)num);
        int num3 = 8 / num;
        double num4 = 1.0;
        int num5 = 256;
        int num6 = 255;
        int num7 = 8;
        if (num == 16)
        {
            // For 16-bit samples the ramp runs over 0..65535, and each level is divided by 257 to
            // get an 8-bit gray.
            num4 = 257.0;
            num3 = 1;
            num5 = 65536;
            num7 = 16;
            num6 = 65535;
        }
        int[] array = new int[num2];
        // The step between levels is 255 * scale / (levels - 1), negative for MinIsWhite so the
        // ramp runs from white down to black; MinIsBlack starts at 0 and steps up. E.g. 2-bit
        // MinIsWhite gives 255, 170, 85, 0.
        double num8 = -(255.0 * num4) / (num2 - 1);
        if (snapshot.photometric == TiffPhotometrics.MinIsBlack)
        {
            num6 = 0;
            num8 *= -1.0;
        }
        double level = num6;
        for (int num9 = 0; num9 < num2; num9++)
        {
            // Adding 0.5 before truncation rounds to the nearest value; e.g. a 16-bit level of
            // 32896 / 257 = 128.0 gives 128.
            int num10 = (int)(level / num4 + 0.5);
            // The gray value goes into red, green and blue with full alpha.
            int num11 = num10 << 8 | num10 << 16 | num10 | -16777216;
            array[num9] = num11;
            level += num8;
        }
        bool flag = num == 1 || num == 2 || num == 4 || num == 8 || num == 16;
        int[][] result;
        if (snapshot.predictor == TiffPredictor.Horizontal || !flag)
        {
            result = new int[][]
            {
                array
            };
        }
        else
        {
            result = new int[num5][];
            int num12 = (1 << num) - 1;
            for (int num9 = 0; num9 < num5; num9++)
            {
                result[num9] = new int[num3];
                for (int i = 0; i < num3; i++)
                {
                    int num13 = num9 >> num7 - (i + 1) * num & num12;
                    result[num9][i] = array[num13];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Serves both gray and palette images. Whether a decoder gets the flat first row or the whole
    /// table matches the table shape BuildPaletteMap and BuildGrayscaleMap produce for the same
    /// width and predictor. Throws when no table is given.
    /// </summary>
    private ScanlineReader CreatePaletteReader(TiffOptionsSnapshot snapshot, int[][] palette, Rectangle rectangle, bool premultiply)
    {
        if (palette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522753563));
        }
        // Tile size replaces frame size when the codec is tiled, here and in every other factory.
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num = this.IsTiled ? this.TileHeight : this.Height;
        int scanLine = snapshot.bitsPerPixel;
        int num2;
        if (snapshot.rowsPerStrip == 0U)
        {
            num2 = scanLine;
        }
        else
        {
            // Same index width as in the map builders, so the decoder choice follows the table
            // shape.
            num2 = scanLine - (int)snapshot.bitsPerSample[0] * (int)snapshot.rowsPerStrip;
        }
        ScanlineReader result;
        if (num2 == 16)
        {
            if (snapshot.predictor == TiffPredictor.Horizontal)
            {
                result = new Delta16LookupDecoder(scanLine, snapshot.rowsPerStrip, width, num, palette[0], rectangle);
            }
            else
            {
                result = new LookupRowDecoder(scanLine, width, num, palette, rectangle, snapshot.chni, premultiply);
            }
        }
        else if (num2 == 1 || num2 == 2 || num2 == 4 || num2 == 8)
        {
            if (snapshot.predictor == TiffPredictor.Horizontal)
            {
                result = new PackedIndexDecoder(scanLine, width, num, palette[0], rectangle);
            }
            else
            {
                result = new IndexedPaletteDecoder(scanLine, width, num, palette, rectangle);
            }
        }
        else
        {
            // Irregular widths need exactly one sample per pixel; the error message includes the
            // sample count found.
            ushort[] bitsPerSample = snapshot.bitsPerSample;
            if (bitsPerSample.Length != 1)
            {
                throw new TiffImageException(StringTable.GetString(1522753548) + bitsPerSample.Length.ToString() + StringTable.GetString(1522753719));
            }
            // The palette source gets a single scale factor of 1.0 for the one sample.
            result = new PaletteDecoder2(scanLine, width, num, palette[0], rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, new double[]
            {
                1.0
            }));
        }
        return result;
    }

    /// <summary>
    /// With four or more samples, the alpha storage picks one of two decoder families. In each
    /// family, 8-bit channels at 32 or more bits per pixel (a multiple of 8) and 16-bit channels at
    /// exactly 64 get dedicated decoders, with the horizontal predictor choosing the delta variant.
    /// All other depths get a generic decoder scaled by ComputeScaleFactors. Three samples follow
    /// the same pattern at 24 and 48 bits. Fewer than three samples, or any other alpha storage,
    /// return null.
    /// </summary>
    private ScanlineReader CreateRgbReader(TiffOptionsSnapshot snapshot, Rectangle rectangle)
    {
        ScanlineReader result = null;
        ushort[] bitsPerSample = snapshot.bitsPerSample;
        int num = snapshot.bitsPerPixel;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num2 = this.IsTiled ? this.TileHeight : this.Height;
        if (bitsPerSample.Length >= 4)
        {
            TiffAlphaStorage alphaStorage = snapshot.alphaStorage;
            if (alphaStorage == TiffAlphaStorage.Associated)
            {
                if (num >= 32 && num % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (snapshot.predictor == TiffPredictor.Horizontal)
                    {
                        result = new DeltaRowDecoder(num, width, num2, rectangle);
                    }
                    else
                    {
                        result = new PremultipliedRowDecoder(num, width, num2, rectangle);
                    }
                }
                else if (num == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (snapshot.predictor == TiffPredictor.Horizontal)
                    {
                        result = new Rgba64AssociatedDeltaDecoder(num, width, num2, rectangle, snapshot.chni);
                    }
                    else
                    {
                        result = new SixteenBitToArgbDecoder(num, width, num2, rectangle, snapshot.chni);
                    }
                }
                else
                {
                    // E.g. four 10-bit samples land here with a scale factor of 255 / 1023 each.
                    result = new UnpremultiplyingDecoder(num, width, num2, rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
                }
            }
            else if (alphaStorage == TiffAlphaStorage.Unassociated || alphaStorage == TiffAlphaStorage.Unspecified)
            {
                if (num >= 32 && num % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
                {
                    if (snapshot.predictor == TiffPredictor.Horizontal)
                    {
                        result = new DeltaFilterDecoder(num, width, num2, rectangle);
                    }
                    else
                    {
                        result = new Argb32RowDecoder(num, width, num2, rectangle);
                    }
                }
                else if (num == 64 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
                {
                    if (snapshot.predictor == TiffPredictor.Horizontal)
                    {
                        result = new TiffRgbaDeltaDecoder(num, width, num2, rectangle, snapshot.chni);
                    }
                    else
                    {
                        result = new Color16Decoder(num, width, num2, rectangle, snapshot.chni);
                    }
                }
                else
                {
                    result = new GenericRgbaDecoder(num, width, num2, rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
                }
            }
        }
        else if (bitsPerSample.Length >= 3)
        {
            if (num >= 24 && num % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new DeltaRowDecoder2(num, width, num2, rectangle);
                }
                else
                {
                    result = new Argb32RowLoader(num, width, num2, rectangle);
                }
            }
            else if (num == 48 && bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new Rgb48PredictorDecoder(num, width, num2, rectangle, snapshot.chni);
                }
                else
                {
                    result = new Rgb48Decoder(num, width, num2, rectangle, snapshot.chni);
                }
            }
            else
            {
                // E.g. 5, 6 and 5 bits get factors 255 / 31, 255 / 63 and 255 / 31.
                result = new GenericRgbDecoder(num, width, num2, rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
            }
        }
        return result;
    }

    /// <summary>
    /// Only 16-bit channels with exactly three or four samples are supported. With four, associated
    /// alpha and every other storage use separate decoders, and the horizontal predictor picks the
    /// delta variant. Anything else throws.
    /// </summary>
    private ScanlineReader CreatePremultipliedRgbReader(TiffOptionsSnapshot snapshot, Rectangle rectangle)
    {
        ushort[] array;
        ScanlineReader result = null;
        array = snapshot.bitsPerSample;
        string text;
        int num = snapshot.bitsPerPixel;
        int num2 = this.IsTiled ? this.TileWidth : this.Width;
        int num3 = this.IsTiled ? this.TileHeight : this.Height;
        if (array.Length == 4 && array[0] == 16 && array[1] == 16 && array[2] == 16 && array[3] == 16)
        {
            if (snapshot.alphaStorage == TiffAlphaStorage.Associated)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new RowAccumulatorDecoder2(num, num2, num3, rectangle, snapshot.chni);
                }
                else
                {
                    result = new Tiff16BitRowReader(num, num2, num3, rectangle, snapshot.chni);
                }
            }
            else if (snapshot.predictor == TiffPredictor.Horizontal)
            {
                result = new Rgba64UnassociatedDeltaDecoder(num, num2, num3, rectangle, snapshot.chni);
            }
            else
            {
                result = new ByteOrderedLongReader(num, num2, num3, rectangle, snapshot.chni);
            }
        }
        else if (array.Length == 3 && array[0] == 16 && array[1] == 16 && array[2] == 16)
        {
            if (snapshot.predictor == TiffPredictor.Horizontal)
            {
                result = new HorizontalDifferencingPredictor(num, num2, num3, rectangle, snapshot.chni);
            }
            else
            {
                result = new SixteenBitPixelDecoder(num, num2, num3, rectangle, snapshot.chni);
            }
        }
        // The message lists every bit depth joined by the table separator, e.g. three 8-bit
        // samples put 8, 8 and 8 between the two fixed parts.
        if (result == null)
        {
            text = StringTable.GetString(1522753710);
            for (int i = 0; i < array.Length; i++)
            {
                text += array[i].ToString();
                if (i < array.Length - 1)
                {
                    text += StringTable.GetString(1522931808);
                }
            }
            text += StringTable.GetString(1522753674);
            throw new TiffImageException(text);
        }
        return result;
    }

    /// <summary>
    /// Every decoder here receives the snapshot's ICC profile. Associated alpha needs four or more
    /// samples whose first four are 8-bit. Unspecified alpha has a generic fallback for other
    /// depths. Unassociated alpha needs more than four samples with the first five at 8 bits. Any
    /// other case returns null.
    /// </summary>
    private ScanlineReader CreateSeparatedReader(TiffOptionsSnapshot snapshot, Rectangle rectangle)
    {
        ScanlineReader result = null;
        ushort[] bitsPerSample = snapshot.bitsPerSample;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num = this.IsTiled ? this.TileHeight : this.Height;
        // Associated alpha with depths other than 8-bit leaves result null, unlike the unspecified
        // branch, which has a generic fallback.
        if (snapshot.alphaStorage == TiffAlphaStorage.Associated && bitsPerSample.Length >= 4)
        {
            int scanLine = snapshot.bitsPerPixel;
            if (scanLine >= 32 && scanLine % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new ArgbDeltaDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
                }
                else
                {
                    result = new ArgbRowDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
                }
            }
        }
        else if (snapshot.alphaStorage == TiffAlphaStorage.Unspecified && bitsPerSample.Length >= 4)
        {
            int scanLine2 = snapshot.bitsPerPixel;
            if (scanLine2 >= 32 && scanLine2 % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new RowAccumulatorDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
                }
                else
                {
                    result = new PackedScanlineDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
                }
            }
            else
            {
                result = new Argb32RowDecoder2(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
            }
        }
        else if (snapshot.alphaStorage == TiffAlphaStorage.Unassociated && bitsPerSample.Length > 4 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8 && bitsPerSample[4] == 8)
        {
            if (snapshot.predictor == TiffPredictor.Horizontal)
            {
                result = new CmykAlphaDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
            }
            else
            {
                result = new ScanlineArgbDecoder(snapshot.iccProfile, snapshot.bitsPerPixel, width, num, rectangle);
            }
        }
        return result;
    }

    /// <summary>
    /// Needs at least three samples and unspecified alpha. 8-bit channels at 24 or more bits per
    /// pixel (a multiple of 8) use the dedicated decoders, other depths use LabPixelReader, and
    /// anything else returns null.
    /// </summary>
    private ScanlineReader CreateCieLabReader(TiffOptionsSnapshot snapshot, Rectangle rectangle)
    {
        ScanlineReader result = null;
        ushort[] bitsPerSample = snapshot.bitsPerSample;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num = this.IsTiled ? this.TileHeight : this.Height;
        if (bitsPerSample.Length >= 3 && snapshot.alphaStorage == TiffAlphaStorage.Unspecified)
        {
            int scanLine = snapshot.bitsPerPixel;
            if (scanLine >= 24 && scanLine % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new DeltaRgbRowDecoder(snapshot.bitsPerPixel, width, num, rectangle);
                }
                else
                {
                    result = new LabScanlineConverter(snapshot.bitsPerPixel, width, num, rectangle);
                }
            }
            else
            {
                result = new LabPixelReader(snapshot.bitsPerPixel, width, num, rectangle, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
            }
        }
        return result;
    }

    /// <summary>
    /// Same selection rules as CreateCieLabReader; each decoder here also receives the whole
    /// snapshot.
    /// </summary>
    private ScanlineReader CreateYCbCrReader(TiffOptionsSnapshot snapshot, Rectangle rectangle)
    {
        ScanlineReader result = null;
        ushort[] bitsPerSample = snapshot.bitsPerSample;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num = this.IsTiled ? this.TileHeight : this.Height;
        if (bitsPerSample.Length >= 3 && snapshot.alphaStorage == TiffAlphaStorage.Unspecified)
        {
            int scanLine = snapshot.bitsPerPixel;
            if (scanLine >= 24 && scanLine % 8 == 0 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (snapshot.predictor == TiffPredictor.Horizontal)
                {
                    result = new DeltaRgbDecoder(snapshot.bitsPerPixel, width, num, rectangle, snapshot);
                }
                else
                {
                    result = new Rgb24ToArgbConverter(snapshot.bitsPerPixel, width, num, rectangle, snapshot);
                }
            }
            else
            {
                result = new YcbcrScanlineDecoder(snapshot.bitsPerPixel, width, num, rectangle, snapshot, this.CreatePaletteSource(snapshot, bitsPerSample, this.ComputeScaleFactors(bitsPerSample)));
            }
        }
        return result;
    }

    /// <summary>
    /// Used for floating-point samples of MinIsWhite, MinIsBlack and Palette photometrics;
    /// invertPixels is true only for MinIsBlack.
    /// </summary>
    private ScanlineReader CreateFloatingPointGrayReader(Rectangle rectangle, TiffPhotometrics photometricInterpretation)
    {
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int num = this.IsTiled ? this.TileHeight : this.Height;
        bool invertPixels = photometricInterpretation == TiffPhotometrics.MinIsBlack;
        // Bits per pixel come from Frame.FrameOptions rather than the snapshot, so Frame must be
        // set before this path is taken.
        return new TiffGrayscaleDecoder(this.Frame.FrameOptions.BitsPerPixel, width, num, rectangle, this.Options.ByteOrder, invertPixels);
    }

    /// <summary>
    /// Multiplier that maps a channel's maximum to 255: 255 / (2^bits - 1), e.g. 1.0 for 8 bits,
    /// 255 / 31 for 5 bits and 255 / 65535 for 16 bits.
    /// </summary>
    protected double[] ComputeScaleFactors(ushort[] bitsPerSample)
    {
        double[] array = new double[bitsPerSample.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = 255.0 / (Math.Pow(2.0, (double)bitsPerSample[i]) - 1.0);
        }
        return array;
    }

    /// <summary>
    /// The horizontal predictor selects ByteMaskBuffer and any other predictor selects
    /// BitPackingQuantizer; both get the bit depths and per-channel factors.
    /// </summary>
    private IPaletteSource CreatePaletteSource(TiffOptionsSnapshot snapshot, ushort[] bitsPerSample, double[] max)
    {
        IPaletteSource result;
        if (snapshot.predictor == TiffPredictor.Horizontal)
        {
            result = new ByteMaskBuffer(bitsPerSample, max);
        }
        else
        {
            result = new BitPackingQuantizer(bitsPerSample, max);
        }
        return result;
    }
}
