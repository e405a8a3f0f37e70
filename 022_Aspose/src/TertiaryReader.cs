/// <summary>
/// Creates one ConfigurationBundle at construction and returns that same instance from every
/// GetBuffer call.
/// </summary>
internal sealed class TertiaryReader
{
    private ConfigurationBundle bundle;

    public TertiaryReader()
    {
        this.bundle = new ConfigurationBundle();
    }

    public ConfigurationBundle GetBuffer()
    {
        return this.bundle;
    }
}
