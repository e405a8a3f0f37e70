/*
 * Writes an image into the document writer's output through its Emitter, working either from a
 * shape or from bare image bytes. The constructors collect the bytes, their detected format, an
 * ImageInfo2 describing them, the target size and the crop amounts. WriteImage then emits, in
 * order, the optional shape properties, borders, picture type, size, scaling and crop, an
 * identifier taken from a hash of the bytes, and the image data. An EMF, or an image whose scale
 * percentage falls outside 10 to 6553, is written at its final size with 100 percent factors.
 */
using System.Drawing;
using System.IO;

using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeImageWriter
{
    /// <summary>
    /// Creates a writer for an image from a shape (image is rendered in).
    /// </summary>
    internal ShapeImageWriter(RtfDocumentWriter4 writer, ShapeBase shape)
        : this(writer)
    {
        this.shape = shape;

        if (this.shape is Shape)
        {
            Shape imageShape = (Shape)this.shape;
            if (imageShape.fefl())
            {
                ZenbeMex.Drawing.ImageData imageData = imageShape.ImageData;
                // Must run before the crop lines, since it sets imageInfo.
                SetImageBytes(imageData.ImageBytes);
                borders = imageData.Borders;

                cropLeft = MathUtil.efpo(imageInfo.bezf() * imageData.CropLeft);
                cropRight = MathUtil.efpo(imageInfo.bezf() * imageData.CropRight);
                cropTop = MathUtil.efpo(imageInfo.bezg() * imageData.CropTop);
                cropBottom = MathUtil.efpo(imageInfo.bezg() * imageData.CropBottom);
            }
        }

        // Shape size in points, converted by UnitConverter.dprs; ComputeScalePercent divides this
        // by the image dimensions.
        SizeF size = this.shape.SizeInPoints;
        shapeWidth = UnitConverter.dprs(size.Width);
        shapeHeight = UnitConverter.dprs(size.Height);
    }

    /// <summary>
    /// Creates a writer for an image taking image bytes from image description.
    /// </summary>
    internal ShapeImageWriter(RtfDocumentWriter4 writer, byte[] imageBytes)
        : this(writer)
    {
        SetImageBytes(imageBytes);
        shapeWidth = imageInfo.bezf();
        shapeHeight = imageInfo.bezg();
    }

    /// <summary>
    /// Format and ImageInfo2 both come from the same bytes; later conversions in WriteImage replace
    /// imageBytes and imageType but not imageInfo.
    /// </summary>
    private void SetImageBytes(byte[] imageBytes)
    {
        this.imageBytes = imageBytes;
        imageType = ImageCodecHelper.DetectFormat(imageBytes);
        imageInfo = ImageCodecHelper.LoadFromBytes(imageBytes);
    }

    /// <summary>
    /// Creates a writer instance to write image's GroupShape.
    /// </summary>
    internal static ShapeImageWriter Create(RtfDocumentWriter4 writer, ShapeBase groupshape)
    {
        ShapeImageWriter imageWriter = new ShapeImageWriter(writer, groupshape) { isGroupShape = true };
        imageWriter.cropTop = -imageWriter.shapeHeight;
        imageWriter.cropBottom = imageWriter.shapeHeight;
        return imageWriter;
    }

    /// <summary>
    /// EMF always takes the scaled path, as does any percentage above 6553 or below 10; for
    /// example, a 100-wide image in a 7000-wide shape gives 7000 percent.
    /// </summary>
    private bool RequiresScaling(Size percentage)
    {
        return imageType == ImageFormat3.Emf || percentage.Width > 6553 || percentage.Height > 6553 || percentage.Width < 10 || percentage.Height < 10;
    }

    /// <summary>
    /// Each cbsl call here is paired with a later cbss call, and the outer pair encloses everything
    /// written, so keep the pairs balanced when adding output. changeImageBytes re-encodes common
    /// raster formats as BMP, and any BMP is then wrapped as WMF, so Bmp never reaches
    /// WritePictureType.
    /// </summary>
    internal void WriteImage(bool shouldEndShape, bool changeImageBytes, ImageFormat2 grayscale)
    {
        Emitter dataWriter = writer.GetRtfWriter();

        dataWriter.cbsl(StringTable2.Lookup(-2076607703));

        if (shouldEndShape && shape != null)
        {
            dataWriter.cbsl(StringTable2.Lookup(-2076639398));
            ShapeWriter5 rtfNodeWriter = new ShapeWriter5(writer);
            if (isGroupShape)
                rtfNodeWriter.WriteImageShape(shape);
            else
                rtfNodeWriter.WriteShapeCore(shape);
            dataWriter.cbss();
        }

        if (changeImageBytes)
            this.ConvertToBitmap();

        if (imageType == ImageFormat3.Bmp)
        {
            imageBytes = ImageCodecHelper.BuildWmfWrapper(imageBytes);
            imageType = ImageFormat3.Wmf;
        }

        if (borders != null)
            this.WriteBorders();

        // Written in every case, and true only for a WordArt shape.
        dataWriter.cbsk(StringTable2.Lookup(-2076635207), shape != null && shape.IsWordArt);

        if (imageBytes != null)
        {
            this.WritePictureType(imageType);

            // The image's own size is preferred; a zero or negative value falls back to the shape
            // size.
            int width = imageInfo.bezf() > 0 ? imageInfo.bezf() : shapeWidth;
            int height = imageInfo.bezg() > 0 ? imageInfo.bezg() : shapeHeight;
            var percentage = this.ComputeScalePercent(width, height, cropLeft, cropRight, cropTop, cropBottom);

            if (this.RequiresScaling(percentage))
            {
                // These are plain ratios, not percentages, and the cast keeps the division in
                // floating point.
                double scaleX = (double)shapeWidth / (width - cropLeft - cropRight);
                double scaleY = (double)shapeHeight / (height - cropTop - cropBottom);

                this.WriteScaledSize(scaleX, scaleY, width, height);
            }
            else
            {
                int actualCropLeft = cropLeft;
                int actualCropRight = cropRight;
                int actualCropTop = cropTop;
                int actualCropBottom = cropBottom;

                // Halves size and crop together until both sides are at most 31680, so the crop
                // keeps its proportion; for example, 40000 by 10000 becomes 20000 by 5000 in one
                // pass. The percentages are then recomputed against the halved size, roughly
                // doubling them per pass.
                while (width > 31680 || height > 31680)
                {
                    width /= 2;
                    height /= 2;

                    actualCropLeft /= 2;
                    actualCropRight /= 2;
                    actualCropTop /= 2;
                    actualCropBottom /= 2;
                }

                percentage = this.ComputeScalePercent(width, height, actualCropLeft, actualCropRight, actualCropTop, actualCropBottom);
                this.WritePictureSize(width, height, percentage.Width, percentage.Height);
                this.WriteCrop(actualCropLeft, actualCropRight, actualCropTop, actualCropBottom);
            }

            // The first four hash bytes, read big-endian, give the identifier unless grayscale is
            // not None, in which case its enum value is written instead; the hash must have at
            // least four bytes.
            byte[] bytes = BlobHasher.fbyj(imageBytes).cehf();
            int grayscaleImage = grayscale != ImageFormat2.None ? (int)grayscale : ReadInt32BigEndian(bytes);
            dataWriter.cbsk(StringTable2.Lookup(-2076634015), grayscaleImage);

            // Only WMF output adds the value from imageInfo.beyy().
            if (imageType == ImageFormat3.Wmf)
                dataWriter.cbsk(StringTable2.Lookup(-2076639415), (int)imageInfo.beyy());

            dataWriter.cbsl(StringTable2.Lookup(-2076639366));
            dataWriter.cbsk(bytes);
            dataWriter.cbss();

            // The result of StripHeaderBytes is written as the image data, after the hash.
            byte[] imageHeaderBytes = ImageCodecHelper.StripHeaderBytes(imageBytes);
            dataWriter.cbsk(imageHeaderBytes);
        }
        else if (shapeWidth > 0 && shapeHeight > 0)
        {
            this.WritePictureType(ImageFormat3.Wmf);
            dataWriter.cbsk(StringTable2.Lookup(-2076633636), shapeWidth);
            dataWriter.cbsk(StringTable2.Lookup(-2076633604), shapeHeight);
            dataWriter.cbsk(ImageCodecHelper.BuildSimpleHeader(shapeWidth, shapeHeight));
        }
        else
            this.WritePictureType(ImageFormat3.Jpeg);

        dataWriter.cbss();
    }

    /// <summary>
    /// The percent is 100 times the shape size over the cropped image size, rounded by
    /// MathUtil.efpo, and the double parameters keep the int shape size out of integer division.
    /// For example, shapeWidth 1500, width 1000 and zero crops give 150.
    /// </summary>
    private Size ComputeScalePercent(double width, double height, int clippedLeft, int clippedRight, int clippedTop, int clippedBottom)
    {
        double xScale = shapeWidth / (width - clippedLeft - clippedRight);
        int widthPercent = MathUtil.efpo(100 * xScale);

        double yScale = shapeHeight / (height - clippedTop - clippedBottom);
        int heightPercent = MathUtil.efpo(100 * yScale);

        return new Size(widthPercent, heightPercent);
    }

    /// <summary>
    /// The ratios are plain ratios, not percentages; the scaled size is written with 100 percent
    /// factors, so the crop must be scaled by the same ratios. The source size is the caller's,
    /// with the shape's size standing in when the image reports none.
    /// </summary>
    private void WriteScaledSize(double percentX, double percentY, int sourceWidth, int sourceHeight)
    {
        // For example, a ratio of 1.5 on a source width of 1000 gives 1500.
        int width = MathUtil.efpo(percentX * sourceWidth);
        int height = MathUtil.efpo(percentY * sourceHeight);

        this.WritePictureSize(width, height, 100, 100);
        this.WriteScaledCrop(percentX, percentY);
    }

    /// <summary>
    /// Uses the unhalved crop fields, matching the unhalved source size that WriteScaledSize
    /// receives.
    /// </summary>
    private void WriteScaledCrop(double percentX, double percentY)
    {
        this.WriteCrop(MathUtil.efpo(percentX * cropLeft), MathUtil.efpo(percentX * cropRight), MathUtil.efpo(percentY * cropTop),
                  MathUtil.efpo(percentY * cropBottom));
    }

    /// <summary>
    /// Written in the order left, right, top, bottom, each after its own keyword.
    /// </summary>
    private void WriteCrop(int clippedLeft, int clippedRight, int clippedTop, int clippedBottom)
    {
        Emitter dataWriter = writer.GetRtfWriter();
        dataWriter.cbsk(StringTable2.Lookup(-2076634084), clippedLeft);
        dataWriter.cbsk(StringTable2.Lookup(-2076634100), clippedRight);
        dataWriter.cbsk(StringTable2.Lookup(-2076634052), clippedTop);
        dataWriter.cbsk(StringTable2.Lookup(-2076634068), clippedBottom);
    }

    /// <summary>
    /// Only JPEG, PNG, GIF, TIFF and WebP are re-encoded through Bitmap2; EMF, WMF, BMP, PICT and
    /// any other format keep their bytes.
    /// </summary>
    private void ConvertToBitmap()
    {
        switch (imageType)
        {
            case ImageFormat3.Jpeg:
            case ImageFormat3.Png:
            case ImageFormat3.Gif:
            case ImageFormat3.Tiff:
            case ImageFormat3.WebP:
                using (Bitmap2 extractor = new Bitmap2(imageBytes))
                {
                    MemoryStream arrangedImage = new MemoryStream();
                    extractor.cvfz(arrangedImage, ImageFormat3.Bmp);
                    imageBytes = arrangedImage.ToArray();
                    imageType = ImageFormat3.Bmp;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes each size twice, first converted by ConvertToPictureUnits and then as given, followed
    /// by the two percentage factors.
    /// </summary>
    private void WritePictureSize(int width, int height, int pixelWidthFactor, int pixelHeightFactor)
    {
        Emitter dataWriter = writer.GetRtfWriter();
        dataWriter.cbsk(StringTable2.Lookup(-2076633676), ConvertToPictureUnits(width));
        dataWriter.cbsk(StringTable2.Lookup(-2076633696), ConvertToPictureUnits(height));
        dataWriter.cbsk(StringTable2.Lookup(-2076633636), width);
        dataWriter.cbsk(StringTable2.Lookup(-2076633604), height);
        dataWriter.cbsk(StringTable2.Lookup(-2076634020), pixelWidthFactor);
        dataWriter.cbsk(StringTable2.Lookup(-2076634045), pixelHeightFactor);
    }

    /// <summary>
    /// The value from UnitConverter.dprv times 100, rounded by MathUtil.efpo.
    /// </summary>
    private static int ConvertToPictureUnits(int twips)
    {
        return MathUtil.efpo(UnitConverter.dprv(twips) * 100);
    }

    /// <summary>
    /// Most significant byte first: 01 02 03 04 gives 0x01020304, and a first byte of 0x80 or more
    /// gives a negative value.
    /// </summary>
    private static int ReadInt32BigEndian(byte[] bytes)
    {
        return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
    }

    /// <summary>
    /// The order is left, right, top, bottom, and WriteBorder skips any border that is not visible.
    /// </summary>
    private void WriteBorders()
    {
        this.WriteBorder(BorderType.Left, StringTable2.Lookup(-2076631346));
        this.WriteBorder(BorderType.Right, StringTable2.Lookup(-2076631321));
        this.WriteBorder(BorderType.Top, StringTable2.Lookup(-2076634862));
        this.WriteBorder(BorderType.Bottom, StringTable2.Lookup(-2076634837));
    }

    /// <summary>
    /// A visible border writes its side keyword and then the border details through
    /// BorderWriter.dmli.
    /// </summary>
    private void WriteBorder(BorderType borderType, string rtfKeyWord)
    {
        ZenbeMex.Border border = borders[borderType];
        if (border.IsVisible)
        {
            writer.GetRtfWriter().cbsk(rtfKeyWord);
            BorderWriter.dmli(writer, border);
        }
    }

    /// <summary>
    /// Formats without a case, including Bmp, Gif, Tiff and WebP, write nothing.
    /// </summary>
    private void WritePictureType(ImageFormat3 imageType)
    {
        switch (imageType)
        {
            case ImageFormat3.Emf:
                writer.GetRtfWriter().cbsk(StringTable2.Lookup(-2076639383));
                break;
            case ImageFormat3.Wmf:
                writer.GetRtfWriter().cbsk(StringTable2.Lookup(-2076639334));
                break;
            case ImageFormat3.Png:
                writer.GetRtfWriter().cbsk(StringTable2.Lookup(-2076639352));
                break;
            case ImageFormat3.Jpeg:
                writer.GetRtfWriter().cbsk(StringTable2.Lookup(-2076639303));
                break;
            case ImageFormat3.Pict:
                writer.GetRtfWriter().cbsk(StringTable2.Lookup(-2076639319));
                break;
        }
    }

    private readonly RtfDocumentWriter4 writer;
    private readonly ShapeBase shape;
    private bool isGroupShape;

    private byte[] imageBytes;
    private ImageFormat3 imageType = 0;
    private ImageInfo2 imageInfo = null;
    private readonly int shapeWidth = 0;
    private readonly int shapeHeight = 0;
    private readonly int cropLeft = 0;
    private readonly int cropRight = 0;
    /// <summary>
    /// Not readonly because Create overwrites both after construction.
    /// </summary>
    private int cropTop = 0;
    private int cropBottom = 0;
    private readonly ZenbeMex.BorderCollection borders = null;

    /// <summary>
    /// Both other constructors chain through here to store the writer.
    /// </summary>
    private ShapeImageWriter(RtfDocumentWriter4 writer)
    {
        this.writer = writer;
    }
}
