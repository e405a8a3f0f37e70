/// <summary>
/// Reports a fixed minimum height of 4 through the GetMinHeight override.
/// </summary>
internal sealed class ChannelCountSetting
    : FivePointPadding
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override int GetMinHeight()
    {
        return 4;
    }
}
