/// <summary>
/// Processes streams with settings whose bounds default to the given rectangle.
/// </summary>
internal sealed class BoundedSettingsProcessor : IBoundsProcessor
{
    /// <summary>
    /// The settings.
    /// </summary>
    private NullableSettings settings;

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundedSettingsProcessor"/> class.
    /// </summary>
    /// <param name="settings">The settings.</param>
    public BoundedSettingsProcessor(NullableSettings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundedSettingsProcessor"/> class.
    /// </summary>
    public BoundedSettingsProcessor()
        : this(new NullableSettings())
    {
    }

    /// <summary>
    /// Processes the streams.
    /// </summary>
    /// <param name="streams">The streams.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="context">The context.</param>
    public void Process(StreamList2 streams, FloatRectangle bounds, RenderContext context)
    {
        // Works on a clone so that the default bounds never stick to the stored settings between
        // calls.
        NullableSettings currentSettings = this.settings.Clone();
        if (!currentSettings.GetOptionalQu().HasValue)
        {
            // The bounds are supplied only when GetOptionalQu has no value; an explicit value is
            // kept.
            currentSettings.SetFirstPq(new FloatRectangle?(bounds));
        }

        SettingsWriter writer = new SettingsWriter();
        writer.Write(streams, currentSettings);
    }
}
