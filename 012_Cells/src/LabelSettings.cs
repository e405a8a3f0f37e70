/// <summary>
/// Adds a caption string, empty by default, to StringPair.
/// </summary>
internal sealed class LabelSettings : StringPair
{
    internal string caption = string.Empty;

    public LabelSettings()
    {
    }
}
