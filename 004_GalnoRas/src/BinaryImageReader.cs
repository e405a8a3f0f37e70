/*
 * Decodes image records from a binary stream into raster or metafile models, and also holds a
 * conversion target list, converter registration, key derivation, a watermark adapter, array
 * helpers and an in-memory image editor. BinaryImageReader reads a record kind and branches: raw
 * pixels are re-encoded as a bitmap, encoded bytes run up to a caller-given end position, and
 * serialized data is handed with the shared RecordProcessor to a metafile loader. Every length
 * taken from the stream goes through CheckLength against the bytes left. ImageProcessor keeps one
 * current bitmap, replaces it on each edit, and applies any pending colour overlay first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Reads sequentially from the shared reader, so each method assumes the stream sits exactly at the
/// field it reads first.
/// </summary>
internal sealed class BinaryImageReader
{
    private readonly BinaryDataReader reader;
    private readonly RecordProcessor storage;

    public BinaryImageReader(BinaryDataReader reader, RecordProcessor storage)
    {
        this.reader = reader;
        this.storage = storage;
    }

    public DataModelBase ReadImage(long endPosition)
    {
        // The first Int32 is consumed and ignored; it must still be read so that the kind field
        // lines up.
        reader.ReadInt32();
        switch ((ImageRecordKind)reader.ReadInt32())
        {
            case ImageRecordKind.Undefined:
                return null;
            case ImageRecordKind.Raw:
                return ReadRasterImage(endPosition);
            case ImageRecordKind.Serialized:
                return ReadMetafile();
        }

        // Any kind value outside the three handled cases ends up here.
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// The header is read as five Int32 values in a fixed order (width, height, stride, pixel
    /// format, data kind), and then the data kind selects the payload branch.
    /// </summary>
    private RasterImageData ReadRasterImage(long endPosition)
    {
        int width = reader.ReadInt32();
        int height = reader.ReadInt32();
        int stride = reader.ReadInt32();
        PixelFormat pixelFormat = (PixelFormat)reader.ReadInt32();
        PixelDataKind dataKind = (PixelDataKind)reader.ReadInt32();
        if (dataKind == PixelDataKind.Pixels)
        {
            return new RasterImageData(ReadPixels(width, height, stride, pixelFormat));
        }

        if (dataKind == PixelDataKind.Encoded)
        {
            // Encoded data has no length field of its own, so everything up to endPosition is
            // taken.
            return new RasterImageData(ReadRemainingBytes(endPosition));
        }

        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// For example, with the stream at 100 and endPosition 160, exactly 60 bytes are read; an end
    /// position before the current one is rejected.
    /// </summary>
    private byte[] ReadRemainingBytes(long endPosition)
    {
        return reader.ReadBytes(CheckLength(endPosition - reader.BaseStream.Position));
    }

    /// <summary>
    /// Rejects negative lengths and lengths beyond what remains in the stream, so a corrupt count
    /// fails before any buffer is allocated.
    /// </summary>
    private int CheckLength(long length)
    {
        long available = reader.BaseStream.Length - reader.BaseStream.Position;
        if (length < 0 || length > available)
        {
            throw new ArgumentOutOfRangeException("length");
        }

        return (int)length;
    }

    /// <summary>
    /// The palette, when present, comes before the pixel bytes in the stream, so the order of the
    /// two reads matters.
    /// </summary>
    private byte[] ReadPixels(int width, int height, int stride, PixelFormat pixelFormat)
    {
        ArgbColor3[] palette = null;
        // palette
        if ((pixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
        {
            palette = ReadPalette();
        }

        // pixels data
        int bufferSize = CheckLength((long)height * stride);
        // height × stride is formed as a long before the check, so for example 100 rows of stride
        // 400 ask for 40000 bytes, and a product too large for int is rejected rather than
        // wrapped.
        byte[] pixels = reader.ReadBytes(bufferSize);
        // final image
        using (BitmapCanvas image = new BitmapCanvas(width, height, pixelFormat, pixels, palette))
        {
            using (MemoryStream bitmapStream = new MemoryStream())
            {
                // The bytes returned are the encoded bitmap that BitmapCanvas writes, not the raw
                // pixel rows that were read.
                image.SaveBitmap(bitmapStream);
                bitmapStream.Position = 0;
                return bitmapStream.ToArray();
            }
        }
    }

    private ArgbColor3[] ReadPalette()
    {
        // An Int32 ahead of the entry count is read and skipped.
        reader.ReadInt32();
        // The count is checked only against the remaining byte total, not against the size of each
        // colour entry.
        int count = CheckLength(reader.ReadInt32());
        ArgbColor3[] palette = new ArgbColor3[count];
        for (int i = 0; i < count; i++)
        {
            palette[i] = reader.ReadColorBytesReversed();
        }

        return palette;
    }

    /// <summary>
    /// Reads a signature and a checked length, then gets the payload bytes in one of two layouts,
    /// as chosen by the signature.
    /// </summary>
    private EmbeddedMetafileLoader ReadMetafile()
    {
        int length;
        int signature = reader.ReadInt32();
        int length1 = reader.ReadInt32();
        length = CheckLength(length1);
        byte[] serializedData;
        // When the signature value is 2, the payload is rebuilt by ReadFieldData; for any other
        // value it is read as is.
        if (signature == 2)
        {
            serializedData = ReadFieldData(length);
        }
        else
        {
            serializedData = reader.ReadBytes(length);
        }

        return new EmbeddedMetafileLoader(serializedData, storage);
    }

    /// <summary>
    /// Joins the leading 22 bytes and the following length bytes into one array, dropping the two
    /// bytes between them, so the result is 22 + length bytes long.
    /// </summary>
    private byte[] ReadFieldData(int length)
    {
        using (MemoryStream fieldData = new MemoryStream(length + 22))
        {
            byte[] idAndType = reader.ReadBytes(22);
            fieldData.Write(idAndType, 0, idAndType.Length);
            // These two bytes are read only to skip them.
            reader.ReadBytes(2);
            byte[] streamOfBytes = reader.ReadBytes(length);
            fieldData.Write(streamOfBytes, 0, streamOfBytes.Length);
            return fieldData.ToArray();
        }
    }
}

/// <summary>
/// Supplies no targets of its own; its conversion processors and items are built from the converter
/// settings.
/// </summary>
internal sealed class SupportedTargetProvider : ConversionPipeline3
{
    /// <summary>
    /// Pairs every note file type with each spreadsheet type except those in
    /// SpreadsheetFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreateSecondaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.NoteFileType>(),
            GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(
                GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // An empty sequence: this pipeline adds no direct targets.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConversionProcessors()
    {
        // Each processor gets the value of its own GetConverterSettings call, and they are yielded
        // in this order.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}

internal static partial class ConverterRegistry
{
    /// <summary>
    /// Appends the two resolvers in a fixed order after any already in the list;
    /// AddSecondaryConverters does the same with its pair.
    /// </summary>
    public static void AddPrimaryConverters(List<PathResolver> formats)
    {
        formats.Add(new PrimaryPathResolver());
        formats.Add(new AlternatePrimaryPathResolver());
    }

    public static void AddSecondaryConverters(List<PathResolver> formats)
    {
        formats.Add(new SecondaryPathResolver());
        formats.Add(new AlternateSecondaryPathResolver());
    }
}

/// <summary>
/// Derives key and IV bytes by chaining digests: it hashes the password and salt, then repeatedly
/// hashes the previous block until enough bytes exist.
/// </summary>
internal sealed class PbkdfKeyDerivation : PasswordKeyDerivation
{
    readonly IByteStream digest = new Md5Digest();

    public override void Initialize(byte[] data, byte[] iv, int intervalInBlocks)
    {
        // The interval argument is ignored; the base always gets 1.
        base.Initialize(data, iv, 1);
    }

    public void DeriveBlock(byte[] data, byte[] password)
    {
        // The password is passed in the position that Initialize uses for the IV.
        base.Initialize(data, password, 1);
    }

    /// <summary>
    /// For example, a 40-byte request with a 16-byte buffer takes three rounds of 16, 16 and 8
    /// bytes. A count of zero gives an empty array after one digest round.
    /// </summary>
    private byte[] DeriveKeyBytes(int count)
    {
        // The buffer length is taken from digest.GetPosition() and sets how many bytes each round
        // adds.
        byte[] buffer = new byte[digest.GetPosition()];
        byte[] rc = new byte[count];
        int copied = 0;
        while (true)
        {
            digest.WriteBytes(password, 0, password.Length);
            digest.WriteBytes(salt, 0, salt.Length);
            digest.ReadBytes(buffer, 0);
            // size of block
            int size = count > buffer.Length
                ? buffer.Length
                : count;
            Array.Copy(buffer, 0, rc, copied, size);
            copied += size;
            count -= size;
            if (count == 0) break;
            // Every round after the first hashes only the previous output, not the password and
            // salt again.
            digest.Flush();
            digest.WriteBytes(buffer, 0, buffer.Length);
        }

        return rc;
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override ICipherParameters CreateKey(int identifier)
    {
        return CreateCipher(identifier);
    }

    public override ICipherParameters CreateKey(string secretPassword, int keyLength)
    {
        // Lengths are given in bits and turned into bytes, so 128 becomes 16; any remainder is
        // dropped.
        keyLength /= 8;
        byte[] key = DeriveKeyBytes(keyLength);
        return KeyHelper.CreateKeyParameter(secretPassword, key, 0, keyLength);
    }

    [Obsolete("Use version with 'algorithm' parameter")]
    public override ICipherParameters CreateKey(int firstIdentifier, int secondIdentifier)
    {
        firstIdentifier /= 8;
        secondIdentifier /= 8;
        int count = firstIdentifier + secondIdentifier;
        byte[] key = DeriveKeyBytes(count);
        ICipherParameters encryption = new KeyParameter(key, 0, firstIdentifier);
        // One derived array holds both parts: bytes 0 to firstIdentifier-1 make the key and the
        // next secondIdentifier bytes make the IV.
        return new ParametersWithIv(encryption, key, firstIdentifier, secondIdentifier);
    }

    public override ICipherParameters CreateKey(string secretPassword, int firstIdentifier, int secondIdentifier)
    {
        firstIdentifier /= 8;
        secondIdentifier /= 8;
        byte[] key = DeriveKeyBytes(firstIdentifier + secondIdentifier);
        KeyParameter encryption = KeyHelper.CreateKeyParameter(secretPassword, key, 0, firstIdentifier);
        return new ParametersWithIv(encryption, key, firstIdentifier, secondIdentifier);
    }

    /// <summary>
    /// Builds a key parameter over the whole derived array, with the length again given in bits.
    /// </summary>
    public override ICipherParameters CreateCipher(int identifier)
    {
        identifier /= 8;
        byte[] key = DeriveKeyBytes(identifier);
        return new KeyParameter(key, 0, identifier);
    }
}

/// <summary>
/// Wraps a SubString given at construction; GetSourceName returns that SubString's value.
/// </summary>
internal abstract class SourceNamedItem : IContentProvider3
{
    private readonly SubString source;

    public SourceNamedItem(SubString source)
    {
        this.source = source;
    }

    public SubString Source()
    {
        return source;
    }

    public string GetSourceName()
    {
        return Source().GetValue();
    }
}

internal sealed class OnOffLabels : EnumValueInterpreter3<int>
{
    /// <summary>
    /// The map has a single entry, -1 to "Off".
    /// </summary>
    static readonly Dictionary<int, string> labels = new Dictionary<int, string>()
    {
        {-1, "Off"}
    };
}

/// <summary>
/// Applies text watermarks to images by delegating to the fallback path of its base class.
/// </summary>
internal sealed class TextWatermarkRenderer
    : FallbackOptimizer,
        IWatermarkApplier2<GalnoRas.Watermark.Watermarks.TextWatermark, GalnoRas.Watermark.Contents.Image.WatermarkableImage>,
        IWatermarkApplierBase
{
    public void Apply(
        GalnoRas.Watermark.Watermarks.TextWatermark source,
        GalnoRas.Watermark.Contents.Image.WatermarkableImage target,
        SettingsCollection optimizationOptions)
    {
        // optimizationOptions is not used here.
        FallbackOptimizer.ApplyFallback(source, target);
    }

    public void ApplyTo(
        GalnoRas.Watermark.Watermark source, GalnoRas.Watermark.Contents.ContentPart target, SettingsCollection optimizationOptions)
    {
        // The casts go through object, so a watermark or target of any other type throws
        // InvalidCastException at run time.
        Apply((GalnoRas.Watermark.Watermarks.TextWatermark)(object)source,
            (GalnoRas.Watermark.Contents.Image.WatermarkableImage)(object)target, optimizationOptions);
    }
}

internal static class ArrayHelpers
{
    /// <summary>
    /// prev starts at 0, so any negative element makes the result false, even as the first element;
    /// an empty array gives true.
    /// </summary>
    public static bool IsSortedAscending(int[] src)
    {
        int prev = 0;

        foreach (int i in src)
        {
            if (prev > i)
                return false;
            prev = i;
        }

        return true;
    }

    /// <summary>
    /// Returns a new array with each value reduced by one, so {1, 2, 5} becomes {0, 1, 4}; the
    /// input is left unchanged.
    /// </summary>
    public static int[] DecrementEach(int[] src)
    {
        int[] indexes = new int[src.Length];

        for (int i = 0; i < src.Length; i++)
        {
            indexes[i] = src[i] - 1;
        }

        return indexes;
    }
}

/// <summary>
/// Each edit draws into a new canvas, releases the old one and takes the new one as current.
/// </summary>
internal sealed class ImageProcessor : IDisposable
{
    /// <summary>
    /// False only while the current bitmap is one the caller passed in, so Dispose leaves that
    /// bitmap alone; every edit sets it to true.
    /// </summary>
    bool ownsBitmap;
    BitmapCanvas bitmap;
    /// <summary>
    /// A colour filter that is created lazily by GetOverlay and held until the next edit or
    /// ApplyPendingOverlay applies it.
    /// </summary>
    ColorFilter overlay;

    public ImageProcessor(ElementNode5 source)
        : this(new BitmapCanvas(source))
    {
        ownsBitmap = true;
    }

    public ImageProcessor(byte[] imageBytes)
        : this(new BitmapCanvas(imageBytes))
    {
        ownsBitmap = true;
    }

    /// <summary>
    /// The caller keeps ownership of the passed bitmap until an edit replaces it.
    /// </summary>
    public ImageProcessor(BitmapCanvas bitmap)
    {
        if (bitmap == null)
        {
            throw new ArgumentNullException("bitmap");
        }

        this.bitmap = bitmap;
    }

    public void ApplyPendingOverlay()
    {
        if (bitmap == null)
        {
            // After Dispose the bitmap is null, so a later edit fails here.
            throw new ObjectDisposedException("ImageProcessor");
        }

        if (overlay == null)
        {
            return;
        }

        bitmap.ApplyFilter(overlay);
        // Cleared so that the same filter is not applied twice.
        overlay = null;
    }

    /// <summary>
    /// Builds a same-sized canvas filled with the colour and copies the image onto it.
    /// </summary>
    public void FillBackground(ArgbColor3 backgroundColor)
    {
        if (backgroundColor == null)
        {
            throw new ArgumentNullException("backgroundColor");
        }

        ApplyPendingOverlay();
        Rectangle rectangle =
            new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight());
        BitmapCanvas clonedBitmap = new BitmapCanvas(rectangle.Width, rectangle.Height);

        using (Graphics2 graphics = new Graphics2(clonedBitmap))
        {
            // fill the image with the background color
            graphics.FillRectangleFromColorSource(
                backgroundColor,
                0f,
                0f,
                rectangle.Width,
                rectangle.Height);
        }

        // copy the real image over the cleared one
        bitmap.CopyTo(rectangle, clonedBitmap, rectangle);
        // The old bitmap is released once the copy is done, before the new canvas takes its place.
        bitmap.Release();
        // use the new image
        bitmap = clonedBitmap;
        ownsBitmap = true;
    }

    public void AddDefaultBorder(int frameWidth, bool calculateDimensions, bool cropToOriginal)
    {
        AddBorder(frameWidth, calculateDimensions, cropToOriginal, new ArgbColor3(1, 255, 255, 255));
    }

    /// <summary>
    /// For example, a 100×50 image with frameWidth 5 becomes 110×60, with the original at (5, 5)
    /// and a shadow of width 5; cropping then cuts back the 100×50 area at (5, 5).
    /// </summary>
    public void AddBorder(
        int frameWidth, bool calculateDimensions, bool cropToOriginal, ArgbColor3 backgroundColor)
    {
        // must be a positive value and if 1, it will have no
        // visible effect.
        if (frameWidth <= 1)
        {
            return;
        }

        ApplyPendingOverlay();

        int sourceWidth = bitmap.GetWidth();
        int sourceHeight = bitmap.GetHeight();

        // take the original image copy
        Rectangle sourceRectangle = new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight());

        // calculate the new dimensions
        Rectangle destRectangle = new Rectangle(frameWidth, frameWidth, sourceRectangle.Width, sourceRectangle.Height);
        // Each side grows by frameWidth, so width and height each gain twice that amount.
        BitmapCanvas clonedBitmap = new BitmapCanvas(bitmap.GetWidth() + 2 * frameWidth,
            bitmap.GetHeight() + 2 * frameWidth);

        // fill a background to make frames
        using (Graphics2 clearDraw = new Graphics2(clonedBitmap))
        {
            clearDraw.FillRectangleFromColorSource(backgroundColor, 0f, 0f, clonedBitmap.GetWidth(), clonedBitmap.GetHeight());
        }

        try
        {
            bitmap.CopyTo(sourceRectangle, clonedBitmap, destRectangle);
        }
        finally
        {
            bitmap.Release();
        }

        // use the new image
        bitmap = clonedBitmap;

        // set the drop shadow
        DropShadowEffect dropShadow = new DropShadowEffect(frameWidth);
        // The shadow is drawn on the enlarged canvas, before any crop.
        dropShadow.Apply(bitmap);
        // crop back to the original size
        if (cropToOriginal)
        {
            // The crop keeps only the original area, so cropping removes the frame band that was
            // just filled and shadowed.
            Rectangle rect = new Rectangle(frameWidth, frameWidth, sourceWidth, sourceHeight);
            BitmapCanvas croppedImage = bitmap.Crop(rect);
            bitmap.Release();
            bitmap = croppedImage;
        }

        // image has been changed
        ownsBitmap = true;
    }

    /// <summary>
    /// Fades the image across slices along one axis, from startAlpha towards targetAlpha, with one
    /// alpha step per slice.
    /// </summary>
    public void ApplySlices(int targetAlpha, int startAlpha, SliceDirection direction)
    {
        ApplyPendingOverlay();

        Rectangle fullRectangle = new Rectangle(0, 0, bitmap.GetWidth(), bitmap.GetHeight());
        BitmapCanvas result = new BitmapCanvas(bitmap.GetWidth(), bitmap.GetHeight());
        int extent = direction == SliceDirection.Vertical ? bitmap.GetHeight() : bitmap.GetWidth();
        int delta = targetAlpha - startAlpha;
        // Limited by the extent, so each slice is at least one pixel; for example, alpha 50 to 200
        // over a width of 300 gives 150 slices of 2 pixels at alpha 50, 51 and so on.
        int steps = Math.Min(Math.Abs(delta), extent);
        // A negative delta gives a negative step, so the alpha falls slice by slice.
        float step = steps > 0 ? (float)delta / steps : 0f;
        // When startAlpha equals targetAlpha, steps is 0, the loop is skipped, and the rest case
        // below covers the whole image at startAlpha.
        int sliceSize = steps > 0 ? extent / steps : 0;

        try
        {
            int offset = 0;
            for (int i = 0; i < steps; i++)
            {
                Rectangle slice = direction == SliceDirection.Vertical
                    ? new Rectangle(0, offset, bitmap.GetWidth(), sliceSize)
                    : new Rectangle(offset, 0, sliceSize, bitmap.GetHeight());
                offset += sliceSize;
                ApplySlice(slice, fullRectangle, startAlpha + (int)(step * i), result);
            }

            // Rounding can leave pixels uncovered. An extent of 250 with 100 steps gives slices of
            // 2, because the division rounds down, so slices end at 200 and the last 50
            // pixels get startAlpha plus the full delta.
            if (direction == SliceDirection.Vertical && offset < bitmap.GetHeight()
                || direction == SliceDirection.Horizontal && offset < bitmap.GetWidth())
            {
                Rectangle rest = direction == SliceDirection.Vertical
                    ? new Rectangle(0, offset, bitmap.GetWidth(), bitmap.GetHeight() - offset)
                    : new Rectangle(offset, 0, bitmap.GetWidth() - offset, bitmap.GetHeight());
                // step × steps equals delta, so the leftover area gets exactly targetAlpha.
                ApplySlice(rest, fullRectangle, startAlpha + (int)(step * steps), result);
            }
        }
        finally
        {
            bitmap.Release();
        }

        // use the new image
        bitmap = result;
        // image has been changed
        ownsBitmap = true;
    }

    /// <summary>
    /// Copies the full image into a scratch layer, applies the alpha matrix to all of it, and moves
    /// only the slice area into target.
    /// </summary>
    private void ApplySlice(Rectangle slice, Rectangle fullRectangle, int alpha, BitmapCanvas target)
    {
        using (BitmapCanvas layer = new BitmapCanvas(bitmap.GetWidth(), bitmap.GetHeight()))
        {
            bitmap.CopyTo(fullRectangle, layer, fullRectangle);
            ColorFilter filter = new ColorFilter();
            filter.SetColorMatrix(ColorMatrices.CreateAlphaMatrix(alpha));
            layer.ApplyFilter(filter);
            layer.CopyTo(slice, target, slice);
        }
    }

    /// <summary>
    /// Always writes PNG, whatever format the image was loaded from.
    /// </summary>
    public byte[] SaveToBytes()
    {
        byte[] imageData;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            bitmap.Save(memoryStream, ImageKind.Png);
            imageData = StreamUtils.ReadAllBytes(memoryStream);
        }

        return imageData;
    }

    /// <summary>
    /// Sets the field to null only when it disposes the bitmap; a bitmap the caller still owns
    /// stays referenced.
    /// </summary>
    public void Dispose()
    {
        if (bitmap != null && ownsBitmap)
        {
            bitmap.Dispose();
            bitmap = null;
        }
    }

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Callers adjust the returned filter in place, and the change takes effect at the next edit.
    /// </summary>
    public ColorFilter GetOverlay()
    {
        if (overlay == null)
        {
            overlay = new ColorFilter();
        }

        return overlay;
    }

    /// <summary>
    /// Setting null drops any pending overlay without applying it.
    /// </summary>
    public void SetOverlay(ColorFilter value)
    {
        overlay = value;
    }
}
