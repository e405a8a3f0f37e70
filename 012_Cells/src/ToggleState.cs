internal sealed partial class ToggleState
{
    /// <summary>
    /// Both flags start false, as bool fields do by default.
    /// </summary>
    internal bool IsActive;

    internal bool IsFocused;
}
