/// <summary>
/// Holds a label, an enabled flag, an OptionKind category and a MediaQueryContext source that has
/// no setter. The constructor fills source with CreateDefault. Create also sets category to
/// NormalMode and calls CreateDefault a second time to replace the source.
/// </summary>
internal sealed class StateHolder
{
    private string label;

    private bool enabled;

    private OptionKind category;

    private MediaQueryContext source;

    /// <summary>
    /// Built through this constructor alone, the holder has a null label, enabled set to false, and
    /// OptionKind's default value as its category.
    /// </summary>
    public StateHolder()
    {
        source = MediaQueryContext.CreateDefault();
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public OptionKind GetCategory()
    {
        return category;
    }

    public void SetCategory(OptionKind value)
    {
        category = value;
    }

    public MediaQueryContext GetSource()
    {
        return source;
    }

    internal static StateHolder Create()
    {
        StateHolder result = new StateHolder();
        result.SetCategory(OptionKind.NormalMode);
        result.source = MediaQueryContext.CreateDefault();
        return result;
    }
}
