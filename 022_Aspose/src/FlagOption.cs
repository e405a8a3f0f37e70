/// <summary>
/// Holds a boolean fixed at construction; it is read through Enabled() and set only privately.
/// </summary>
internal sealed class FlagOption : TextBase
{
    private bool enabled;

    public FlagOption(bool enabled)
    {
        Enabled(enabled);
    }

    /* Methods */
    public bool Enabled()
    {
        return enabled;
    }

    private void Enabled(bool value)
    {
        enabled = value;
    }
}
