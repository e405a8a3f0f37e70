/*
 * Holds bitmap save settings on top of the ImageBase settings: a compression value and a
 * bits-per-pixel count that starts at 32. The default constructor sets a 96 by 96 resolution, and
 * the copy constructor copies the base settings first, then both fields.
 */
using ZenviNor.FileFormats.Bmp;
using ResolutionSettingClass = ZenviNor.ResolutionSetting;
internal sealed class BitmapSaveOptions : ImageBase {
    private BitmapCompression compression;
    private int bitsPerPixel = 32;
    public BitmapSaveOptions() {
        SetResolutionSetting(new ResolutionSettingClass(96d, 96d));
    }
    /// <summary>
    /// Copies the base settings, the compression and the bits per pixel.
    /// </summary>
    public BitmapSaveOptions(BitmapSaveOptions other) : base((ImageBase)other) {
        compression = other.compression;
        bitsPerPixel = other.bitsPerPixel;
    }
    public int GetBitsPerPixel() {
        return bitsPerPixel;
    }
    public void SetBitsPerPixel(int value) {
        bitsPerPixel = value;
    }
    public BitmapCompression GetCompression() {
        return compression;
    }
    public void SetCompression(BitmapCompression value) {
        compression = value;
    }
}
