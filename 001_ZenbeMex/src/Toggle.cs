/// <summary>
/// Two-state switch: ToggleOff is zero, the enum's default, and ToggleOn is one.
/// </summary>
internal enum Toggle
{
    ToggleOff = 0,
    ToggleOn = 1,
}
