/// <summary>
/// Exposes a set of integer images that share one row width behind the counter-set interfaces. Most
/// queries return the stored width, height or image count, or a fixed 0 or 1. Accumulate copies a
/// rectangular window of one image into a new int array and passes it to the target. Merge(target,
/// image) first wraps the target's four values in a new IntRaster, and Merge(int) returns that
/// image's stored flag.
/// </summary>
internal sealed class LevelGrid : IExtendedCounterSet, ICounterSet {
    private readonly int width;
    private readonly int height;
    private readonly int imageCount;
    private readonly int pixelCount;
    private readonly bool[] imageFlags;
    private readonly int[][] images;
    public LevelGrid(int width, int height, int imageCount, int pixelCount, bool[] imageFlags, int[][] images) {
        this.width = width;
        this.height = height;
        this.imageCount = imageCount;
        this.pixelCount = pixelCount;
        this.imageFlags = imageFlags;
        this.images = images;
    }
    public int Measure() {
        return width;
    }
    public int Offset() {
        return height;
    }
    public int Resize() {
        return width;
    }
    public int Clip() {
        return height;
    }
    public int Scale() {
        return width;
    }
    public int Rotate() {
        return height;
    }
    public int Skew() {
        return imageCount;
    }
    public int Fill() {
        return 0;
    }
    public int Stroke() {
        return 0;
    }
    public int Warp() {
        return 0;
    }
    public int Reset() {
        return 0;
    }
    public int Flush() {
        return 0;
    }
    public int Measure(int level) {
        return 1;
    }
    public int Offset(int level) {
        return 1;
    }
    public int Measure(int level, int component) {
        // Only level 0 is accepted here; any other level throws.
        if (level != 0) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076505730));
        }
        return width;
    }
    public int Offset(int level, int component) {
        if (level != 0) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076505730));
        }
        return height;
    }
    public int Resize(int level) {
        return width;
    }
    public int Clip(int level) {
        return height;
    }
    public int Scale(int level) {
        return pixelCount;
    }
    public void Resize(int x, int y) {
        // Only (0, 0) is accepted; any other pair throws ArgumentException.
        if (x != 0 || y != 0) {
            throw new System.ArgumentException();
        }
    }
    public void Commit() {
        // Always throws, whatever the state.
        throw new InvalidDocumentStateException();
    }
    public GridPoint2 Measure(GridPoint2 point) {
        // Reuses the caller's point when one is given, otherwise allocates; the result is (0, 0)
        // either way.
        if (point != null) {
            point.X = 0;
            point.Y = 0;
            return point;
        }
        return new GridPoint2(0, 0);
    }
    public int Rotate(int level) {
        return 0;
    }
    public int Skew(int level) {
        return 0;
    }
    public GridPoint2 Offset(GridPoint2 point) {
        // Same reuse rule as Measure(GridPoint2), but the result is (1, 1).
        if (point != null) {
            point.X = 1;
            point.Y = 1;
            return point;
        }
        return new GridPoint2(1, 1);
    }
    public int Release() {
        return 1;
    }
    public int Accumulate(int level) {
        return 0;
    }
    public PixelFormatBase Accumulate(PixelFormatBase target, int image) {
        // The image index must lie in [0, imageCount); checked before any allocation.
        if (image < 0 || image >= imageCount) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076505645));
        }
        int row, index, column, source;
        int[] pixels = new int[target.Stride * target.Dpi];
        row = target.Height;
        index = 0;
        // The window starts at row target.Height and column target.Width and spans target.Stride
        // columns by target.Dpi rows. Example with width 10, Height 2, Width 3, Stride 4 and Dpi
        // 2: it reads source indices 23 to 26, then 33 to 36.
        for (; row < target.Height + target.Dpi; row++) {
            column = target.Width;
            source = row * width + target.Width;
            while (column < target.Width + target.Stride) {
                pixels[index] = images[image][source];
                column++;
                index++;
                source++;
            }
        }
        target.Alignment = 0;
        // Rows in pixels are packed back to back, Stride values each, and Offset is set to that
        // same count.
        target.Offset = target.Stride;
        target.IsCompressed = false;
        target.Kind(pixels);
        return target;
    }
    public PixelFormatBase Merge(PixelFormatBase target, int image) {
        // The returned object is this new raster, not the target that was passed in.
        IntRaster raster = new IntRaster(target.Width, target.Height, target.Stride, target.Dpi);
        return this.Accumulate(raster, image);
    }
    public void Accumulate() {
    }
    public bool Merge(int image) {
        if (image < 0 || image >= imageCount) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076505656));
        }
        return imageFlags[image];
    }
}
