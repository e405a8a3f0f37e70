/// <summary>
/// Stores a label and hint passed to the constructor, along with an icon, an enabled flag and an
/// owner header that are set later, each through a plain getter and setter pair with no checks. The
/// enabled flag starts false, and the icon and owner stay null until they are set.
/// </summary>
internal sealed class LabelRecord2
{
    private string label;

    private string hint;

    private StreamSourceBase2 icon;

    private bool enabled;

    private BinaryHeader2 owner;

    public LabelRecord2(string label, string hint)
    {
        this.label = label;

        this.hint = hint;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public string GetHint()
    {
        return this.hint;
    }

    public void SetHint(string value)
    {
        this.hint = value;
    }

    public StreamSourceBase2 GetIcon()
    {
        return this.icon;
    }

    public void SetIcon(StreamSourceBase2 value)
    {
        this.icon = value;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public BinaryHeader2 GetOwner()
    {
        return this.owner;
    }

    public void SetOwner(BinaryHeader2 value)
    {
        this.owner = value;
    }
}
