/// <summary>
/// Represents a check box form field.
/// </summary>
internal sealed class CheckboxInput
{
    /// <returns>The id.</returns>
    public string Id()
    {
        return this.id;
    }

    public void Id(string value)
    {
        this.id = value;
    }

    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    private string id;

    /// <returns>The title.</returns>
    public string Title()
    {
        return this.title;
    }

    /// <param name="value">The title.</param>
    public void Title(string value)
    {
        // A whitespace-only title is ignored, so any earlier title stays in place rather than
        // being cleared.
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            return;
        }
        this.title = value;
    }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    private string title;

    /// <returns>The is checked.</returns>
    public bool Checked() => this.isChecked;

    /// <param name="value">The is checked.</param>
    public void Checked(bool value)
    {
        this.isChecked = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is checked.
    /// </summary>
    private bool isChecked;

    /// <returns>The is disabled.</returns>
    public bool Disabled() => this.isDisabled;

    /// <param name="value">The is disabled.</param>
    public void Disabled(bool value)
    {
        this.isDisabled = value;
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is disabled.
    /// </summary>
    private bool isDisabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="CheckboxInput"/> class.
    /// </summary>
    /// <param name="isChecked">Checked state.</param>
    public CheckboxInput(bool isChecked)
    {
        // Disabled, id and title start unset, so a new box builds with at most the checked flag.
        this.isChecked = isChecked;
    }

    /// <summary>
    /// Provides Forms overlay.
    /// </summary>
    /// <returns>The overlay.</returns>
    public InputElement Build()
    {
        var checkbox = new InputElement(InputElement.InputType.Checkbox);
        // Checked and disabled are added as boolean flags only when true. A false state is shown
        // by leaving the attribute off.
        if (this.isChecked)
        {
            checkbox.Attributes().Add(new NamedFlag("checked", true));
        }

        if (this.isDisabled)
        {
            checkbox.Attributes().Add(new NamedFlag("disabled", true));
        }

        // Id and title are set on the element only when non-null.
        if (this.id != null)
        {
            checkbox.SetId(this.id);
        }

        if (this.title != null)
        {
            checkbox.SetTitle(this.title);
        }

        return checkbox;
    }
}
