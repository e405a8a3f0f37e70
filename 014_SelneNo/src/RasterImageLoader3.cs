/*
 * Serves ARGB32 pixels of an in-memory image held as a flat int array with its width and height,
 * and reports raw data as unavailable. A rectangle request wraps the array, width, rectangle and
 * caller's loader in a nested handler and passes it to TileProcessor. Both classes opt in to JSON
 * serialization, so only fields marked JsonProperty are written.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class RasterImageLoader3 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    [JsonProperty] private int width;
    [JsonProperty] private int height;
    [JsonProperty] private int[] pixels;
    [JsonProperty] private DjvuPage page;

    public RasterImageLoader3(int width, int height, int[] pixels, DjvuPage page)
    {
        this.width = width;
        this.height = height;
        this.pixels = pixels;
        this.page = page;
    }

    public bool IsRawDataAvailable => false;
    public RawDataSettings RawDataSettings => null;

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialLoader)
    {
        var argb32Handler = new PartialPixelLoader(pixels, width, rectangle, partialLoader);
        // The page's parent image is cast to IProgressSource2, which throws InvalidCastException
        // if it does not implement that interface.
        TileProcessor.Process(rectangle, argb32Handler, (IProgressSource2) page.ParentImage);
    }

    [JsonObject(MemberSerialization.OptIn)]
    private sealed partial class PartialPixelLoader : IRegionInvalidator
    {
        [JsonProperty] private int[] pixels;
        [JsonProperty] private int width;
        [JsonProperty] private IPartialArgb32PixelLoader partialLoader;
        [JsonProperty] private Rectangle rectangle;

        public PartialPixelLoader(int[] pixels, int width, Rectangle rectangle, IPartialArgb32PixelLoader partialLoader)
        {
            this.pixels = pixels;
            this.width = width;
            this.partialLoader = partialLoader;
            this.rectangle = rectangle;
            // The pixel count is checked against the row width here, before any tile is processed.
            DjvuHelpers.ValidateDimensions(pixels.Length, width);
        }
    }
}
