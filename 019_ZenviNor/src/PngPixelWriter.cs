/*
 * Copies pixel blocks from the byte blob behind a style's font object into a truecolor-with-alpha
 * PNG canvas. The constructor sizes the canvas from the bounds. Each SetBounds call reads one
 * rectangle of the blob, packs every pixel into an ARGB integer according to the style's pen mode,
 * and passes the block to the canvas's Layout. Dispose releases the canvas.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Png;

internal sealed class PngPixelWriter : IBoundsAware, System.IDisposable {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private readonly RasterCanvas canvas;
    private readonly TextStyle5 style;
    private readonly FloatRect bounds;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public PngPixelWriter(TextStyle5 source, FloatRect size) {
        // Width and height are cast to int, so fractional sizes are truncated; for example, 99.7
        // becomes 99.
        this.canvas = new PngImage((int)size.GetWidth(), (int)size.GetHeight(), ZenviNor.FileFormats.Png.PngColorType.TruecolorWithAlpha);
        this.bounds = size;
        this.style = source;
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public RasterCanvas GetCanvas() {
        return this.canvas;
    }

    public void SetBounds(ZenviNor.Rectangle area) {
        int[] pixels = new int[area.Width * area.Height];
        int pixelIndex = 0;
        BitmapColorMode mode = this.style.GetPen();
        // The starting offset is in bytes, area.Y times the full width times bytes per pixel.
        int bytesPerPixel = mode == BitmapColorMode.Rgb24 ? 3 : 4;
        int offset = area.Y * (int)this.bounds.GetWidth() * bytesPerPixel;
        int leftSkip = area.X * bytesPerPixel;
        // With a full width of 100, area.X 10, area.Width 20 and three bytes per pixel, leftSkip
        // is 30 and rightSkip is 210, so each row advances 30 + 60 + 210 = 300 bytes, exactly one
        // full line.
        int rightSkip = ((int)this.bounds.GetWidth() - area.Width - area.X) * bytesPerPixel;
        byte[] data = ((PayloadHolder7)this.style.GetFont()).GetBlob();
        if (mode == BitmapColorMode.Rgb24) {
            for (int row = 0; row < area.Height; row++) {
                offset += leftSkip;
                for (int column = 0; column < area.Width; column++) {
                    int red = data[offset++];
                    int green = data[offset++];
                    int blue = data[offset++];
                    // The top byte forces alpha to 255, so these pixels are always opaque.
                    pixels[pixelIndex++] = -16777216 | red << 16 | green << 8 | blue;
                }

                offset += rightSkip;
            }
        } else if (mode == BitmapColorMode.Rgb32) {
            for (int row = 0; row < area.Height; row++) {
                offset += leftSkip;
                for (int column = 0; column < area.Width; column++) {
                    int red = data[offset++];
                    int green = data[offset++];
                    int blue = data[offset++];
                    // The fourth byte of each pixel is skipped and does not feed alpha.
                    offset++;
                    pixels[pixelIndex++] = -16777216 | red << 16 | green << 8 | blue;
                }

                offset += rightSkip;
            }
        } else if (mode == BitmapColorMode.Rgba32) {
            for (int row = 0; row < area.Height; row++) {
                offset += leftSkip;
                for (int column = 0; column < area.Width; column++) {
                    // Bytes are read in blue, green, red, alpha order, and the stored alpha is
                    // kept.
                    int blue = data[offset++];
                    int green = data[offset++];
                    int red = data[offset++];
                    int alpha = data[offset++];
                    pixels[pixelIndex++] = alpha << 24 | red << 16 | green << 8 | blue;
                }

                offset += rightSkip;
            }
        } else {
            // Any other pen mode leaves the canvas unchanged.
            return;
        }

        this.canvas.Layout(area, pixels);
    }

    public void Dispose() {
        if (this.canvas != null) {
            this.canvas.Dispose();
        }
    }
}
