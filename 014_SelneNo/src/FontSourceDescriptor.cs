/// <summary>
/// Holds an active flag, a title and a description for a font source. The getters are public but
/// the setters are internal, so only code in the same assembly can change the values; nothing is
/// set at construction, so the flag starts false and both strings start null.
/// </summary>
internal sealed class FontSourceDescriptor
{
    private bool isActive;
    private string title;
    private string description;

    public bool IsActive()
    {
        var active = this.isActive;
        return active;
    }

    internal void SetActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public string GetTitle()
    {
        var currentTitle = this.title;
        return currentTitle;
    }

    internal void SetTitle(string title)
    {
        this.title = title;
    }

    public string GetDescription()
    {
        var currentDescription = this.description;
        return currentDescription;
    }

    internal void SetDescription(string description)
    {
        this.description = description;
    }
}
