/// <summary>
/// Exposes a stored label and integer index through the BaseLayer overrides.
/// </summary>
[StringValue]
internal sealed class NamedValue : BaseLayer
{
    public override string Label()
    {
        return this.label;
    }

    public override int Index()
    {
        return this.index;
    }

    private string label;

    private int index;
}
