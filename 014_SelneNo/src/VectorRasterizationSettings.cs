/*
 * Extends VectorRasterizationOptions with renderer, raster mode, bitmap, output, compression,
 * clipping, font fallback and progress settings, mostly exposed as plain getter and setter pairs
 * over private fields. Two setters are coupled: SetRasterizeAsBitmap also sets the raster mode,
 * and SetResolutionScale also switches the bitmap flag on.
 */
using SelneNo.ImageOptions;

/// <summary>
/// Extended vector rasterization options.
/// </summary>
[TagAttribute]
internal sealed class VectorRasterizationSettings : VectorRasterizationOptions, IStringArraySetting
{
    private RendererSettings rendererSettings;

    private RasterizationMode rasterMode;

    private string[] values;

    private bool rasterizeAsBitmap;

    private string outputPath;

    private LineCapSettings progressReporter;

    private bool useCompression;

    /// <summary>
    /// Delegate notified about rendering progress.
    /// </summary>
    public ProgressHandler ProgressCallback;

    /// <summary>
    /// The reference-type settings start as fresh instances and fallbackFonts as an empty array, so
    /// their getters return non-null values until a caller sets null.
    /// </summary>
    private EulerRotation graphicsState = new EulerRotation();

    private string[] fallbackFonts = new string[0];

    /// <summary>
    /// Smoothing starts on and resolutionScale starts at 0.9948; the bitmap flag, compression and
    /// raster mode start at their type defaults.
    /// </summary>
    private bool smoothingEnabled = true;

    private float resolutionScale = 0.9948f;

    private LayerSettings clipSettings = new LayerSettings();

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorRasterizationSettings"/> class
    /// </summary>
    public VectorRasterizationSettings()
    {
    }

    public float GetResolutionScale()
    {
        return this.resolutionScale;
    }

    /// <summary>
    /// Sets the resolution scale and switches on rasterizing as bitmap.
    /// </summary>
    public void SetResolutionScale(float value)
    {
        this.resolutionScale = value;
        // Only the flag is written; rasterMode keeps its previous value, unlike
        // SetRasterizeAsBitmap, which updates both.
        this.rasterizeAsBitmap = true;
    }

    public LineCapSettings GetProgressReporter()
    {
        return this.progressReporter;
    }

    public void SetProgressReporter(LineCapSettings value)
    {
        this.progressReporter = value;
    }

    public EulerRotation GetGraphicsState()
    {
        return this.graphicsState;
    }

    public void SetGraphicsState(EulerRotation value)
    {
        this.graphicsState = value;
    }

    public bool IsSmoothingEnabled()
    {
        return this.smoothingEnabled;
    }

    public void SetSmoothingEnabled(bool value)
    {
        this.smoothingEnabled = value;
    }

    public string[] GetFallbackFonts()
    {
        return this.fallbackFonts;
    }

    public void SetFallbackFonts(string[] value)
    {
        this.fallbackFonts = value;
    }

    /// <summary>
    /// Returns the stored array itself; SetValues keeps the caller's array reference, so later
    /// edits to that array show through here.
    /// </summary>
    public string[] Values()
    {
        return this.values;
    }

    public void SetValues(string[] value)
    {
        this.values = value;
    }

    public RendererSettings GetRendererSettings()
    {
        return this.rendererSettings;
    }

    public void SetRendererSettings(RendererSettings value)
    {
        this.rendererSettings = value;
    }

    internal RasterizationMode GetRasterMode()
    {
        return this.rasterMode;
    }

    internal void SetRasterMode(RasterizationMode value)
    {
        this.rasterMode = value;
    }

    public bool GetRasterizeAsBitmap()
    {
        return this.rasterizeAsBitmap;
    }

    /// <summary>
    /// Sets the flag and the matching raster mode.
    /// </summary>
    public void SetRasterizeAsBitmap(bool value)
    {
        this.rasterizeAsBitmap = value;
        // true selects RasterizationMode.Bitmap; false resets the mode to RasterizationMode.None,
        // even if SetRasterMode chose another mode earlier.
        if (value)
        {
            this.rasterMode = RasterizationMode.Bitmap;
            return;
        }
        this.rasterMode = RasterizationMode.None;
    }

    public string GetOutputPath()
    {
        return this.outputPath;
    }

    public void SetOutputPath(string value)
    {
        this.outputPath = value;
    }

    public LayerSettings GetClipSettings()
    {
        return this.clipSettings;
    }

    public void SetClipSettings(LayerSettings value)
    {
        this.clipSettings = value;
    }

    public bool GetUseCompression()
    {
        return this.useCompression;
    }

    public void SetUseCompression(bool value)
    {
        this.useCompression = value;
    }

    /// <summary>
    /// Signature of ProgressCallback, which takes a RenderResultStore.
    /// </summary>
    public delegate void ProgressHandler(RenderResultStore result);
}
