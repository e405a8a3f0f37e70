using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Image data loader for strip organized image data.
/// </summary>
internal sealed partial class StripDecoder : TiffRenderBase
{
    /// <summary>
    /// Starts as the default background color and is replaced by DataBackgroundColor when data
    /// recovery is on.
    /// </summary>
    private readonly int transparentColor = ColorConstants.GetBackgroundColor();
    private readonly TiffStreamReader reader;
    /// <summary>
    /// One array of strip offsets for each plane.
    /// </summary>
    private readonly uint[][] tileOffsets;
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly RowBuffer colorMap;
    private readonly int rows;
    private readonly IBufferWriter bitDeflator;
    private readonly LoadOptions imageOptions;
    private readonly int columns;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private readonly int depth;
    private readonly TiffPartialLoader frame;
    private readonly int planeCount;
    private readonly IHistogramSource imageToConvertProfile;

    private int tileOffsetsIterator;
    private int tilesReaded;
    private bool isActive;

    public StripDecoder(TiffPartialLoader frame, TiffStreamReader reader, IPartialArgb32PixelLoader pixelLoader, Rectangle rect, Cache colorPalette)
        : base(frame.Options, colorPalette)
    {
        this.tileWidth = rect.Right;
        this.tileHeight = rect.Left;

        this.pixelLoader = pixelLoader;
        this.reader = reader;
        this.frame = frame;

        // This is set before CreateBitDeflator below, which takes ColorType as an argument.
        this.ColorType = GetColorType(this.pixelLoader, this.frame);

        uint[] t = frame.Options.GetTagValues(TiffTags.StripOffsets);
        this.planeCount = this.FrameInfo.PlaneCount;
        // For example, 30 strip offsets over 3 planes give 10 per plane; counts that do not divide
        // evenly throw below before any splitting happens.
        int stripsPerPlane = t.Length / this.planeCount;

        int[][] t1 = RasterBase.DecodeBits(this.FrameInfo);
        this.bitDeflator = frame.CreateBitDeflator(this.FrameInfo, t1, rect, this.ColorType);

        this.columns = this.FrameInfo.Width;
        // Bytes per line rounded up, then divided by the plane count: width 10 at depth 12 gives
        // (120 + 7) / 8 = 15 on one plane.
        this.rows = (this.columns * frame.ColorDepth + 7) / 8 / this.planeCount;
        this.imageOptions = frame.GetTiffImageOptions();
        // Index of the last byte holding bits, divided by the plane count: 120 bits gives 119 / 8
        // = 14, one below the 15 above.
        this.depth = (this.columns * frame.ColorDepth - 1) / 8 / this.planeCount;

        if (this.imageOptions != null && this.imageOptions.DataRecoveryMode != DataRecoveryMode.None)
        {
            this.transparentColor = this.imageOptions.DataBackgroundColor.ToArgb();
        }

        // Sized by frame height, strips per plane and bytes per line.
        this.colorMap = new RowBuffer(
            frame.Height,
            t.Length / this.planeCount,
            frame.BytesPerLine);

        // For example, 31 offsets over 3 planes throws, with both counts in the message.
        if (t.Length % this.planeCount != 0)
        {
            throw new TiffImageException(string.Format(StringTable.GetString(1625559376), t.Length, this.FrameInfo.PlaneCount));
        }

        this.tileOffsets = new uint[this.planeCount][];

        var tiffFrameTileOffsets = frame.Options.GetTagValues(TiffTags.StripOffsets);
        // Plane p gets the consecutive slice starting at p × stripsPerPlane; with 10 per plane,
        // plane 1 gets indices 10 to 19.
        for (int iterator = 0; iterator < this.planeCount; ++iterator)
        {
            t = new uint[stripsPerPlane];
            Array.Copy(tiffFrameTileOffsets, iterator * stripsPerPlane, t, 0, stripsPerPlane);
            this.tileOffsets[iterator] = t;
        }

        // The profile is built when there are no options or when ICC conversion is requested;
        // otherwise it stays null.
        if (this.imageOptions == null
            || this.imageOptions.UseIccProfileConversion
            )
        {
            this.imageToConvertProfile = this.GetProfile(
                this.FrameInfo,
                rect,
                this.imageOptions);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Null when no profile was built, so only a created profile is disposed before the base
        // release runs.
        if (this.imageToConvertProfile != null)
        {
            this.imageToConvertProfile.Dispose();
        }

        base.ReleaseManagedResources();
    }
}
