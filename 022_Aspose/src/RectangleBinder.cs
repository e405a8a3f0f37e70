using Aspose.PSD;

/// <summary>
/// Binds a rectangle to a primary model and a rectangle settings model.
/// </summary>
/// <tags>Technical</tags>
internal sealed class RectangleBinder : OptionsContainer
{
    /// <summary>
    /// The mode
    /// </summary>
    private int mode;
    /// <summary>
    /// The depth
    /// </summary>
    private int depth;
    /// <summary>
    /// The primary model
    /// </summary>
    private PrimaryModel primaryModel;
    /// <summary>
    /// The rectangle settings
    /// </summary>
    private RectangleSettings secondaryModel;

    /// <summary>
    /// Initializes a new instance of the <see cref="RectangleBinder"/> class.
    /// </summary>
    public RectangleBinder() : this(default(Rectangle))
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RectangleBinder"/> class.
    /// </summary>
    /// <param name="clip">The clip.</param>
    public RectangleBinder(Rectangle clip = new Rectangle())
    {
        this.SetMode(clip.IsEmpty ? 0 : 1);
        this.SetDepth(0);

        this.SetPrimaryModel(new PrimaryModel());
        this.SetValue(StringTable.DecodeString(2109639995), (object)this.GetPrimaryModel().GetValues());

        this.SetSecondaryModel(new RectangleSettings(clip));
        this.SetValue(StringTable.DecodeString(2109639975), (object)this.GetSecondaryModel().GetValues());

        this.InitializeEvents();
    }

    /// <summary>
    /// Gets the mode.
    /// </summary>
    /// <returns>Mode</returns>
    public int GetMode()
    {
        return this.mode;
    }

    /// <summary>
    /// Sets the mode.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetMode(int value)
    {
        this.mode = value;
    }

    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <returns>Depth</returns>
    public int GetDepth()
    {
        return this.depth;
    }

    /// <summary>
    /// Sets the depth.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetDepth(int value)
    {
        this.depth = value;
    }

    /// <summary>
    /// Gets the primary model.
    /// </summary>
    /// <returns>Primary model</returns>
    public PrimaryModel GetPrimaryModel()
    {
        return this.primaryModel;
    }

    /// <summary>
    /// Sets the primary model.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetPrimaryModel(PrimaryModel value)
    {
        this.primaryModel = value;
    }

    /// <summary>
    /// Gets the rectangle settings.
    /// </summary>
    /// <returns>Rectangle settings</returns>
    public RectangleSettings GetSecondaryModel()
    {
        return this.secondaryModel;
    }

    /// <summary>
    /// Sets the rectangle settings.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetSecondaryModel(RectangleSettings value)
    {
        this.secondaryModel = value;
    }

    /// <summary>
    /// Initializes the events.
    /// </summary>
    private void InitializeEvents()
    {
        this.GetPrimaryModel().aewg(this.aewi);
        this.GetSecondaryModel().aewg(this.aewi);
    }
}
