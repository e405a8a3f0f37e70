/// <summary>
/// Abstract pixel-row filter whose ApplyFilter calls FilterInverse when the target format is
/// Rgb16Bpp565 and FilterForward for any other target. OnConfigured caches that choice; until it
/// runs, the flag is false and the forward path is taken.
/// </summary>
internal abstract class ScanlineFilter : PixelRowConverter3 {
    private bool targetIsRgb565;
    protected abstract void FilterForward(byte[] source, int sourceOffset, int width, int height, int sourceStride, byte[] target, int targetOffset, int targetStride);
    protected abstract void FilterInverse(byte[] source, int sourceOffset, int width, int height, int sourceStride, byte[] target, int targetOffset, int targetStride);
    protected override void ApplyFilter(byte[] source, int sourceOffset, int width, int height, int sourceStride, byte[] target, int targetOffset, int targetStride) {
        if (targetIsRgb565) {
            FilterInverse(source, sourceOffset, width, height, sourceStride, target, targetOffset, targetStride);
        } else {
            FilterForward(source, sourceOffset, width, height, sourceStride, target, targetOffset, targetStride);
        }
    }
    protected override void OnConfigured() {
        targetIsRgb565 = TargetFormat == SelneNo.PixelDataFormat.Rgb16Bpp565;
    }
}
