/// <summary>
/// Holds one boolean flag, false until SetEnabled stores a new value.
/// </summary>
internal sealed class BoolFlagState : ItemContainer {
    private bool enabled;

    internal bool IsEnabled()
    {
        return enabled;
    }

    internal void SetEnabled(bool value)
    {
        enabled = value;
    }
}
