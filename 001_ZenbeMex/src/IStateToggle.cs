/// <summary>
/// Exposes enabled and active boolean queries and a parameterless Toggle call.
/// </summary>
internal interface IStateToggle {
    bool IsEnabled();
    void Toggle();
    bool IsActive();
}
