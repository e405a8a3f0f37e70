/// <summary>
/// Mutable pair of a label and an enabled flag, starting as an empty string and true. The setters
/// store any value, null included, without checks.
/// </summary>
internal sealed class LabelSettings
{
    public LabelSettings()
    {
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string text)
    {
        this.label = text;
    }

    internal bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    internal void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    private string label = string.Empty;

    private bool isEnabled = true;
}
