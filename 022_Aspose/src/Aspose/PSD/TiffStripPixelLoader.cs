/*
 * Prepares strip-based TIFF pixel loading for a rectangle. It takes strip offsets, rows per strip
 * and strip size from the partial loader to size a row buffer, and it builds a buffer writer from
 * channel masks and the current transform. It also records row byte sizes. Load options decide the
 * background color and whether a color converter is created. ReleaseManagedResources disposes that
 * converter before the base cleanup runs.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

namespace Aspose.PSD
{
  internal sealed class TiffStripPixelLoader : TiffRenderBase
  {
    private readonly TiffStreamReader reader;
    private readonly uint[] stripOffsets;
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly RowBuffer rowBuffer;
    private readonly int bytesPerRow;
    private readonly IBufferWriter bufferWriter;
    private readonly LoadOptions loadOptions;
    private readonly TiffPartialLoader partialLoader;
    private readonly IHistogramSource colorConverter;
    private readonly int bitsPerPixel;
    private readonly int right;
    private readonly int left;
    private readonly int lastByteIndex;
    private int currentStrip;
    private int currentRow;
    private bool isFinished;
    private int backgroundColor = ColorConstants.GetDefaultBackground();

    public TiffStripPixelLoader(
      TiffPartialLoader partialLoader,
      TiffStreamReader reader,
      IPartialArgb32PixelLoader pixelLoader,
      Rectangle rectangle,
      Cache source)
      : base(partialLoader.GetFrameInfo(), source)
    {
      // Only the rectangle's horizontal edges are stored. The full rectangle goes to the writer
      // and the converter.
      this.left = rectangle.Left;
      this.right = rectangle.Right;
      this.pixelLoader = pixelLoader;
      this.reader = reader;
      this.partialLoader = partialLoader;
      // The transform must be set here, because CreateBufferWriter below receives
      // CurrentTransform().
      this.CurrentTransform(TiffRenderBase.CreateTransform(this.pixelLoader, (RasterBase) this.partialLoader));
      this.stripOffsets = partialLoader.GetFrameInfo().GetUInt32Values(TiffTags.StripOffsets);
      // The strip count is the number of stored offsets.
      this.rowBuffer = new RowBuffer(partialLoader.GetRowsPerStrip(), this.stripOffsets.Length, partialLoader.GetStripSize());
      int[][] ints = RasterBase.GetChannelMasks(this.GetColorInfo());
      this.bufferWriter = partialLoader.CreateBufferWriter(this.GetColorInfo(), ints, rectangle, this.CurrentTransform());
      this.bitsPerPixel = this.GetColorInfo().BitsPerPixel;
      // Rows round up to whole bytes. At 1 bit per pixel and width 10, this gives (10+7)/8 = 2.
      this.bytesPerRow = (this.bitsPerPixel * partialLoader.GetWidth() + 7) / 8;
      this.loadOptions = partialLoader.GetLoadOptions();
      // Index of the last byte that holds pixel bits. At 1 bit per pixel and width 10, this gives
      // (10-1)/8 = 1, and a width of 0 gives 0 because C# division truncates.
      this.lastByteIndex = (this.bitsPerPixel * partialLoader.GetWidth() - 1) / 8;
      // Any recovery mode other than NoRecovery replaces the default background with the options'
      // ARGB value.
      if (this.loadOptions != null && this.loadOptions.DataRecoveryMode != DataRecoveryMode.NoRecovery)
        this.backgroundColor = this.loadOptions.DataBackgroundColor.ToArgb();
      // Null options count as conversion enabled. Otherwise UseIccProfileConversion decides, and
      // colorConverter stays null when it is off.
      if (this.loadOptions == null || this.loadOptions.UseIccProfileConversion)
        this.colorConverter = this.CreateColorConverter(this.GetColorInfo(), rectangle, this.loadOptions);
    }

    protected override void ReleaseManagedResources()
    {
      // The null check covers loaders created with conversion disabled.
      if (this.colorConverter != null)
        this.colorConverter.Dispose();
      base.ReleaseManagedResources();
    }
  }
}
