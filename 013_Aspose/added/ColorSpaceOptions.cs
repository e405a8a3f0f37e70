/// <summary>
/// Base of the option sets that filters and region renderers are made with; each option set adds its own values.
/// </summary>
internal abstract class ColorSpaceOptions
{
    protected ColorSpaceOptions()
    {
    }
}
