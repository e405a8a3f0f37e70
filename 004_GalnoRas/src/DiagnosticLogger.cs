/*
 * Forwards a host object and a flag to ConfigVerifier.ValidateCore with fixed further arguments;
 * LogIfEnabled passes the inverse of ProbeConfig.IsProbeEnabled as that flag.
 */
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
internal sealed class DiagnosticLogger : TypeCache<DiagnosticLogger>,
    IValueSetter
{
    public void SetValue(object hostContainer, bool enabled)
    {
        ConfigVerifier.ValidateCore(hostContainer, enabled, 9f, 241, 46, null, 1, 1);
    }

    public void LogIfEnabled(object hostContainer)
    {
        SetValue(hostContainer, !ProbeConfig.IsProbeEnabled);
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
