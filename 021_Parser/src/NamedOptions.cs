/// <summary>
/// Pairs a name with format options and substitutes a new FormatKey built from default(cr) when
/// null options are given.
/// </summary>
internal sealed class NamedOptions
{
    private readonly string name;

    private readonly FormatKey options;

    public NamedOptions(string name, FormatKey options)
    {
        this.name = name;
        this.options = options == null ? new FormatKey(default(cr)) : options;
    }
    
    public string GetName()
    {
        return this.name;
    }

    public FormatKey GetOptions()
    {
        return this.options;
    }
}
