/*
 * Holds one label string, which stays null until SetLabel assigns it.
 */
#pragma warning disable SA1122
#pragma warning disable SA1402
#pragma warning disable SA1618

internal sealed class LabelHolder : CursorState3
{
    private string label;

    public LabelHolder()
    {
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal void SetLabel(string value)
    {
        this.label = value;
    }
}
