namespace GalnoRas.Parser.Legacy
{
    /// <summary>
    /// The licence state the legacy handlers read. The state is set by the licence engine, which is absent
    /// here (no licence can be applied), so the library always works as unlicensed.
    /// </summary>
    internal static class LicenseStateStore
    {
        internal static bool IsUnlimitedMode()
        {
            return false;
        }
    }
}
