using System;
using System.Linq;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents partial image loader.
/// </summary>
internal sealed partial class ImageRowLoader : TiffDecoderBase<TiffRasterLoader2>
{
    /// <summary>
    /// The pixel loader.
    /// </summary>
    private readonly IPartialArgb32PixelLoader pixelLoader;
    /// <summary>
    /// The tiff streams.
    /// </summary>
    private readonly TiffStripDecoder[] tiffStreams;
    /// <summary>
    /// The color map.
    /// </summary>
    private readonly int[][] colorMap;
    /// <summary>
    /// The color decoder.
    /// </summary>
    private readonly ISampleBuffer colorDecoder;
    private int alphaFieldIndex;
    private IGraphicsState alphaReader;
    private bool removeAlphaMatte;
    private RasterLayout rasterData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageRowLoader"/> class.
    /// </summary>
    /// <param name="tiffImage">The tiff image.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="loadInRgb32Raw">The pixel loader.</param>
    /// <param name="desiredBounds">The desired bounds.</param>
    /// <param name="options">The options.</param>
    public ImageRowLoader(TiffRasterLoader2 tiffImage, TiffStreamReader reader, IPartialArgb32PixelLoader loadInRgb32Raw, Rectangle desiredBounds, BufferPool2 options)
        : base(tiffImage, reader, desiredBounds, options)
    {
        pixelLoader = loadInRgb32Raw;
        // read strip offsets and byte counts for each of the planes.
        ulong[] stripOffsets;
        int stripsPerPlane;
        int bpp;
        // Strip offsets are stored plane after plane, so each plane owns an equal, consecutive
        // block. For example, 12 offsets over 3 planes give 4 strips per plane, and plane 1 uses
        // entries 4 to 7. A plane count of zero fails at this division.
        int numPlanes = GetDecoderOptions().PlaneCount;
        stripOffsets = tiffImage.Options.cwpb(TiffTags.StripOffsets);
        stripsPerPlane = stripOffsets.Length / numPlanes;
        // A count that does not divide evenly cannot be split into equal per-plane blocks, so
        // construction stops here.
        if (stripOffsets.Length % numPlanes != 0)
        {
            throw new TiffImageException(string.Format(StringDecoder.DecodeString(312640339), stripOffsets.Length, tiffImage.Options.SamplesPerPixel));
        }

        ulong[] stripByteCounts = tiffImage.Options.cwpb(TiffTags.StripByteCounts);
        // Byte counts are split with the same strips-per-plane figure taken from the offsets, so
        // they must divide by the plane count too.
        if (stripByteCounts.Length % numPlanes != 0)
        {
            throw new TiffImageException(string.Format(StringDecoder.DecodeString(312640279), stripByteCounts.Length, tiffImage.Options.SamplesPerPixel));
        }

        tiffStreams = new TiffStripDecoder[numPlanes];
        // Each plane gets its own strip decoder fed only its slice of the tag arrays. All decoders
        // share one reader and the full image height.
        for (bpp = 0; bpp < numPlanes; bpp++)
        {
            stripOffsets = new ulong[stripsPerPlane];
            stripByteCounts = new ulong[stripsPerPlane];
            // The tag arrays are read again here because the locals now hold the per-plane copies.
            System.Array.Copy(tiffImage.Options.cwpb(TiffTags.StripOffsets), bpp * stripsPerPlane, stripOffsets, 0, stripsPerPlane);
            System.Array.Copy(tiffImage.Options.cwpb(TiffTags.StripByteCounts), bpp * stripsPerPlane, stripByteCounts, 0, stripsPerPlane);
            tiffStreams[bpp] = new TiffStripDecoder(reader, tiffImage.Options, tiffImage.Height, stripOffsets, stripByteCounts, LoadArgb32PixelsHandler);
        }

        colorMap = TiffBaseDecoder.GetColorMap(GetDecoderOptions());
        // A color decoder exists only when there are no options or ICC conversion is enabled.
        // Otherwise it stays null.
        if (Options == null || Options.UseIccProfileConversion)
        {
            colorDecoder = CreateColorDecoder(GetDecoderOptions(), desiredBounds, Options);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the pixel loader works with 64-bit pixels.
    /// </summary>
    protected override bool ShouldUseBuffer()
    {
        return TiffDecoderBase<TiffRasterLoader2>.Supports64BitLoader(this.pixelLoader, this.Decoder);
    }

    /// <summary>
    /// Loads the pixels.
    /// </summary>
    /// <param name="area">The area.</param>
    public override void LoadPixels(Rectangle area)
    {
        if (this.RequiresPlanarDecoding())
        {
            this.LoadArgb32PixelsYCbCr(area);
        }
        else
        {
            this.LoadArgb32PixelsDefault(area);
        }
    }

    /// <summary>
    /// Calculates the size of a single pixel
    /// </summary>
    public override ulong GetRowStride()
    {
        // The value is 8 bytes per pixel on the buffered 64-bit path and 4 otherwise, so it must
        // follow ShouldUseBuffer.
        return (ulong)((this.ShouldUseBuffer()) ? 8 : 4);
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // This is null whenever the constructor skipped ICC conversion.
        if (colorDecoder != null)
        {
            colorDecoder.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Indicates index of alpha field
    /// </summary>
    private sealed class IndexMatcher
    {
        /// <summary>
        /// The extra field index
        /// </summary>
        public int FieldIndex;

        /// <summary>
        /// Is index accepted
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>True if the index equals the field index.</returns>
        internal bool MatchesIndex(int index)
        {
            // This and DiffersFromIndex are exact complements, so exactly one is true for any
            // index.
            return index == this.FieldIndex;
        }

        /// <summary>
        /// Is field not accepted.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>True if the index differs from the field index.</returns>
        internal bool DiffersFromIndex(int index)
        {
            return index != this.FieldIndex;
        }
    }
}
