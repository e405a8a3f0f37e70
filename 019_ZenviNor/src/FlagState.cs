/// <summary>
/// Two public flags, with IsDirty starting false and IsEnabled starting true.
/// </summary>
internal sealed class FlagState
{
    public bool IsDirty;

    public bool IsEnabled = true;
}
