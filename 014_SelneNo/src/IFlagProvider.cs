internal interface IFlagProvider
{
    /// <summary>
    /// Reports a single boolean enabled state.
    /// </summary>
    bool IsEnabled();
}
