/// <summary>
/// Stores an integer level and reports FontFamily.Custom only through the IConfigurable interface.
/// </summary>
internal sealed class ValueHolder3 : IConfigurable
{
    private int level;

    FontFamily IConfigurable.GetConfig()
    {
        return FontFamily.Custom;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }
}
