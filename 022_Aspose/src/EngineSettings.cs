internal sealed class EngineSettings
{
    private static EngineSettings instance = new EngineSettings();
    /// <summary>
    /// The default compression rate multiplier
    /// </summary>
    private double tolerance;

    /// <summary>
    /// The default maximum size of image
    /// </summary>
    private double threshold;
    /// <summary>
    /// The safe area multiplier
    /// </summary>
    private double ratio;

    /// <summary>
    /// The skipped lines multiplier
    /// </summary>
    private double scale;

    /// <summary>
    /// The layer color match
    /// </summary>
    private bool enableAutoFit;

    /// <summary>
    /// The layer x offset match
    /// </summary>
    private bool enableSnapping;

    /// <summary>
    /// The layer y offset match
    /// </summary>
    private bool enableSmoothing;

    /// <summary>
    /// The match layer type
    /// </summary>
    private bool enableCaching;

    /// <summary>
    /// The match layer bit depth
    /// </summary>
    private bool enableDebugMode;

    /// <summary>
    /// The pass rated connections
    /// </summary>
    private double minimum;
    /// <summary>
    /// The max sample size
    /// </summary>
    private double maximum;

    /// <summary>
    /// Prevents a default instance of the <see cref="EngineSettings"/> class from being created.
    /// </summary>
    private EngineSettings()
    {
        enableAutoFit = true;
        enableSnapping = true;
        tolerance = 0.01;
        threshold = 10;
        ratio = 2; //x2 will be reserved for other calculations
        scale = 5; //5 times above the buffer for optimal IO;

        enableSmoothing = true;
        enableCaching = true;
        enableDebugMode = false;

        minimum = 1;
        maximum = 100;
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static EngineSettings Instance()
    {
        return instance;
    }

    /// <summary>
    /// Gets or sets the current pass rated connection.
    /// </summary>
    /// <value>
    /// The current pass rated connection.
    /// </value>
    public double Minimum()
    {
        return this.minimum;
    }

    public void Minimum(double value)
    {
        this.minimum = value;
    }

    /// <summary>
    /// Gets or sets the maximum sample rated connection. Should be greater than <see cref="Minimum()" />
    /// </summary>
    /// <value>
    /// The maximum sample rated connection.
    /// </value>
    public double Maximum()
    {
        return this.maximum;
    }

    public void Maximum(double value)
    {
        this.maximum = value;
    }

    /// <summary>
    /// Gets or sets compression ratio.
    /// </summary>
    /// <value>
    /// The compression ratio.
    /// </value>
    public double Tolerance()
    {
        return this.tolerance;
    }

    public void Tolerance(double value)
    {
        this.tolerance = value;
    }

    /// <summary>
    /// Gets or sets the maximum size of the image.
    /// </summary>
    /// <value>
    /// The maximum size of the image.
    /// </value>
    public double Threshold()
    {
        return this.threshold;
    }

    public void Threshold(double value)
    {
        this.threshold = value;
    }

    /// <summary>
    /// Gets or sets the safe area ratio.
    /// </summary>
    /// <value>
    /// The safe area ratio.
    /// </value>
    public double Ratio()
    {
        return this.ratio;
    }

    public void Ratio(double value)
    {
        this.ratio = value;
    }

    /// <summary>
    /// Gets or sets the skipped lines ratio.
    /// </summary>
    /// <value>
    /// The skipped lines ratio.
    /// </value>
    public double Scale()
    {
        return this.scale;
    }

    public void Scale(double value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [match layer color depth].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match layer color depth]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableAutoFit()
    {
        return this.enableAutoFit;
    }

    public void EnableAutoFit(bool value)
    {
        this.enableAutoFit = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [match layer x offset].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match layer x offset]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableSnapping()
    {
        return this.enableSnapping;
    }

    public void EnableSnapping(bool value)
    {
        this.enableSnapping = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [match layer y offset].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match layer y offset]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableSmoothing()
    {
        return this.enableSmoothing;
    }

    public void EnableSmoothing(bool value)
    {
        this.enableSmoothing = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [match layer type].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match layer type]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableCaching()
    {
        return this.enableCaching;
    }

    public void EnableCaching(bool value)
    {
        this.enableCaching = value;
    }

    /// <summary>
    /// Gets a value indicating whether [match layer bit depth].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match layer bit depth]; otherwise, <c>false</c>.
    /// </value>
    public bool EnableDebugMode()
    {
        return this.enableDebugMode;
    }

    public void EnableDebugMode(bool value)
    {
        this.enableDebugMode = value;
    }
}
