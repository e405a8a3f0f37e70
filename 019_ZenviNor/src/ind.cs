/*
 * Holds three plain settings containers. RenderSettings2 stores position, size, visibility, colors
 * and rendering hints, and CopyTo carries them over to another instance. ExportOptions2 sets its
 * defaults through its setters in the constructor: bilinear resampling, high quality, adaptive
 * palette, no dithering and a cache size of 256. PaletteCache is a color table of 256 entries that
 * starts from a shared default table whose entries are all Color5(0, 0, 0), and GetData returns a
 * new instance filled through CopyColorsTo.
 */
using System;
using ZenviNor;

internal class RenderSettings2 : ImageBase {
    private float posX;
    private float posY;
    private bool visible;
    private float height;
    private float width;
    /// <summary>
    /// Defaults are a white background, a black foreground and PixelFormat2.Default for page setup.
    /// </summary>
    private Color background = Color.White;
    private Color foreground = Color.Black;
    private SmoothingMode smoothing;
    private TextRenderingHint textHint;
    private PixelFormat2 pageSetup = PixelFormat2.Default;
    private ZenviNor.ImageOptions.RasterizationQualityValue quality;

    public float GetPosX() {
        return posX;
    }

    public void SetPosX(float value) {
        this.posX = value;
    }

    public float GetPosY() {
        return posY;
    }

    public void SetPosY(float value) {
        this.posY = value;
    }

    public bool GetVisible() {
        return visible;
    }

    public void SetVisible(bool value) {
        this.visible = value;
    }

    public float GetHeight() {
        return height;
    }

    public void SetHeight(float value) {
        this.height = value;
    }

    /// <summary>
    /// Size isn't stored on its own: SetSize, SetWidth and SetHeight all write the same two fields.
    /// </summary>
    public ZenviNor.SizeF GetSize() {
        ZenviNor.SizeF size = new ZenviNor.SizeF(width, height);
        return size;
    }

    public void SetSize(ZenviNor.SizeF value) {
        this.height = value.Height;
        this.width = value.Width;
    }

    public float GetWidth() {
        return width;
    }

    public void SetWidth(float value) {
        this.width = value;
    }

    public Color GetBackground() {
        return background;
    }

    public void SetBackground(Color value) {
        this.background = value;
    }

    public Color GetForeground() {
        return foreground;
    }

    public void SetForeground(Color value) {
        this.foreground = value;
    }

    public SmoothingMode GetSmoothing() {
        return smoothing;
    }

    public void SetSmoothing(SmoothingMode value) {
        this.smoothing = value;
    }

    public TextRenderingHint GetTextHint() {
        return textHint;
    }

    public void SetTextHint(TextRenderingHint value) {
        this.textHint = value;
    }

    public PixelFormat2 GetPageSetup() {
        return pageSetup;
    }

    public void SetPageSetup(PixelFormat2 value) {
        this.pageSetup = value;
    }

    public ZenviNor.ImageOptions.RasterizationQualityValue GetQuality() {
        return quality;
    }

    public void SetQuality(ZenviNor.ImageOptions.RasterizationQualityValue value) {
        this.quality = value;
    }

    /// <summary>
    /// Copies size, smoothing, text hint, colors, position, visibility and page setup; quality
    /// isn't copied, so the target keeps its own value.
    /// </summary>
    public void CopyTo(RenderSettings2 target) {
        target.SetSize(GetSize());
        target.SetSmoothing(smoothing);
        target.SetTextHint(GetTextHint());
        target.SetBackground(GetBackground());
        target.SetPosX(GetPosX());
        target.SetPosY(GetPosY());
        target.SetVisible(GetVisible());
        target.SetForeground(GetForeground());
        target.SetPageSetup(GetPageSetup());
    }
}

internal sealed class ExportOptions2 {
    private int cacheSize;
    private ImageTransform resampleMode;
    private QualityLevel quality;
    private PaletteMode compression;
    private DitherMode format;

    public ExportOptions2() {
        SetResampleMode(ImageTransform.BilinearResample);
        SetQuality(QualityLevel.High);
        SetCompression(PaletteMode.Adaptive);
        SetFormat(DitherMode.None);
        SetCacheSize(256);
    }

    public int GetCacheSize() {
        return cacheSize;
    }

    public void SetCacheSize(int value) {
        this.cacheSize = value;
    }

    public ImageTransform GetResampleMode() {
        return resampleMode;
    }

    public void SetResampleMode(ImageTransform value) {
        this.resampleMode = value;
    }

    public QualityLevel GetQuality() {
        return quality;
    }

    public void SetQuality(QualityLevel value) {
        this.quality = value;
    }

    public PaletteMode GetCompression() {
        return compression;
    }

    public void SetCompression(PaletteMode value) {
        this.compression = value;
    }

    public DitherMode GetFormat() {
        return format;
    }

    public void SetFormat(DitherMode value) {
        this.format = value;
    }
}

internal sealed class PaletteCache : ColorTableBase {
    /// <summary>
    /// Built once in the static constructor and shared by every instance as its starting table;
    /// since it is an internal array, changing its entries affects palettes created afterwards.
    /// </summary>
    internal static Color5[] DefaultPalette;
    private Color5[] colors;
    /// <summary>
    /// GetColorCount reports 8 no matter how long colors is; colors holds 256 entries unless
    /// SetColors replaces the array.
    /// </summary>
    private readonly int colorCount = 8;

    static PaletteCache() {
        DefaultPalette = new Color5[256];
        for (int i = 0; i < DefaultPalette.Length; i++) {
            DefaultPalette[i] = new Color5(0, 0, 0);
        }
    }

    public PaletteCache() {
        InitializeColors();
    }

    /// <summary>
    /// Each instance gets its own array rather than sharing DefaultPalette itself.
    /// </summary>
    private void InitializeColors() {
        colors = new Color5[256];
        Array.Copy(DefaultPalette, 0, colors, 0, colors.Length);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5[] GetColors() {
        // Returns the stored array itself, so a caller's changes alter this table; SetColors
        // likewise stores the given array.
        Color5[] result = colors;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetColors(Color5[] value) {
        this.colors = value;
    }

    public override int GetColorCount() {
        return colorCount;
    }

    /// <summary>
    /// The copy starts from the default table and is then filled by CopyColorsTo from this
    /// instance.
    /// </summary>
    public override object GetData() {
        ColorTableBase copy = new PaletteCache();
        CopyColorsTo(copy);
        return copy;
    }
}
