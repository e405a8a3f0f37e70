/// <summary>
/// Reports ownership when its stored mode equals the settings' GetDisplayMode() value.
/// </summary>
internal sealed class ObjectMatcher : NamedCodecBase
{
    private DisplayMode mode;

    public override bool IsOwnedBy(DisplaySettings a)
    {
        return mode == a.GetDisplayMode();
    }
}
