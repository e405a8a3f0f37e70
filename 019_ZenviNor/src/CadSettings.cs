/// <summary>
/// Holds one shared set of numeric and boolean settings that every caller reads and writes through
/// GetInstance. The static constructor creates the single object once, and the private constructor
/// fills in fixed defaults. Each setting is a plain get/set pair. Setters store the value as given,
/// so nothing keeps minValue below maxValue or scale within maxScale.
/// </summary>
internal sealed class CadSettings {
    private static readonly CadSettings instance;

    private double tolerance, maxValue, minValue, step;

    private bool enabled, showGrid, snap, smooth, verbose;

    private double scale, maxScale;

    /// <summary>
    /// The static constructor runs once, before the first GetInstance call, so GetInstance always
    /// returns the same non-null object.
    /// </summary>
    static CadSettings() => instance = new CadSettings();

    /// <summary>
    /// Defaults on creation: enabled, grid, snap and smooth are on, verbose is off, tolerance is
    /// 0.01, the value range is 2.0 to 10.0 with step 5.0, and scale is 1.0 with maxScale 100.0.
    /// </summary>
    private CadSettings()
    {
        enabled = true;
        showGrid = true;
        tolerance = 0.01;
        maxValue = 10.0;
        minValue = 2.0;
        step = 5.0;
        snap = true;
        smooth = true;
        verbose = false;
        scale = 1.0;
        maxScale = 100.0;
    }

    public static CadSettings GetInstance() => instance;

    public double GetScale() => this.scale;

    public void SetScale(double a) => this.scale = a;

    public double GetMaxScale() => this.maxScale;

    public void SetMaxScale(double a) => this.maxScale = a;

    public double GetTolerance() => this.tolerance;

    public void SetTolerance(double a) => this.tolerance = a;

    public double GetMaxValue() => this.maxValue;

    public void SetMaxValue(double a) => this.maxValue = a;

    public double GetMinValue() => this.minValue;

    public void SetMinValue(double a) => this.minValue = a;

    public double GetStep() => this.step;

    public void SetStep(double a) => this.step = a;

    public bool IsEnabled() => this.enabled;

    public void SetEnabled(bool a) => this.enabled = a;

    public bool GetShowGrid() => this.showGrid;

    public void SetShowGrid(bool a) => this.showGrid = a;

    public bool GetSnap() => this.snap;

    public void SetSnap(bool a) => this.snap = a;

    public bool GetSmooth() => this.smooth;

    public void SetSmooth(bool a) => this.smooth = a;

    public bool GetVerbose() => this.verbose;

    public void SetVerbose(bool a) => this.verbose = a;
}
