/// <summary>
/// Holds one mutable ContextState field, which starts as ContextState.None.
/// </summary>
internal sealed class ConfigHolder
{
    public ContextState Value;

    public ConfigHolder()
    {
        this.Value = ContextState.None;
    }
}
