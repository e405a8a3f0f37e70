/*
 * Holds export settings as plain fields behind get/set method pairs. No setter checks or changes
 * its value, so each getter returns exactly what was last stored, or the field's starting value on
 * a new instance.
 */
using SelneNo;

/// <summary>
/// Holds the settings used on export.
/// </summary>
[TagAttribute]
internal sealed class ExportSettings2
{
    private object tag;
    private CodePage provider;
    private CharsetCode processor;
    private ColorConverter2 converter;
    private Color backgroundColor = Color.White;
    /// <summary>
    /// Both flags start true, so a new instance is enabled and active until a setter clears them.
    /// </summary>
    private bool enabled = true;
    private bool active = true;
    /// <summary>
    /// Starts as an empty array rather than null, so a new instance can be enumerated without a
    /// null check.
    /// </summary>
    private string[] labels = new string[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportSettings2"/> class.
    /// </summary>
    public ExportSettings2()
    {
    }

    public ColorConverter2 GetConverter()
    {
        return this.converter;
    }

    public void SetConverter(ColorConverter2 value)
    {
        this.converter = value;
    }

    public void SetLabels(string[] value)
    {
        // Stores the given reference as is, including null, which replaces the empty default.
        this.labels = value;
    }

    public string[] GetLabels()
    {
        // Returns the stored array itself, so element changes made by a caller are seen by this
        // instance.
        return this.labels;
    }

    public CodePage GetProvider()
    {
        return this.provider;
    }

    public void SetProvider(CodePage value)
    {
        this.provider = value;
    }

    public CharsetCode GetProcessor()
    {
        return this.processor;
    }

    public void SetProcessor(CharsetCode value)
    {
        this.processor = value;
    }

    /// <summary>
    /// Gets the background color. The default is <c>Color.White</c>.
    /// </summary>
    /// <returns>The background color.</returns>
    public Color GetBackgroundColor()
    {
        return this.backgroundColor;
    }

    public void SetBackgroundColor(Color value)
    {
        this.backgroundColor = value;
    }

    /// <summary>
    /// The tag accessors are internal, unlike the other pairs, so only code in this assembly can
    /// read or set the tag.
    /// </summary>
    internal object GetTag()
    {
        return this.tag;
    }

    internal void SetTag(object value)
    {
        this.tag = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public bool GetActive()
    {
        return this.active;
    }

    public void SetActive(bool value)
    {
        this.active = value;
    }
}
