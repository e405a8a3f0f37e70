/// <summary>
/// Probe settings.
/// </summary>
internal static class ProbeConfig
{
    internal static readonly AtomicInt32 FirstCounter;
    internal static readonly AtomicInt32 SecondCounter;
    internal static readonly AtomicInt32 ThirdCounter;
    internal static readonly AtomicInt32 FourthCounter;
    internal static readonly AtomicInt32 FifthCounter;
    internal static readonly AtomicInt32 ProbeKey;
    internal static readonly int ProbeLimit;
    internal static readonly LicenseState3 LicenseState;

    /// <summary>
    /// The static constructor runs once, before any field is first used, so all six counters, the
    /// limit of 4 and LicenseState are single instances shared by every caller.
    /// </summary>
    static ProbeConfig()
    {
        FirstCounter = new AtomicInt32("`5Ta:`5Ta:");
        SecondCounter = new AtomicInt32("`5Ta:`5Ta:");
        ThirdCounter = new AtomicInt32("^r==6`5Ta:");
        FourthCounter = new AtomicInt32("^r==6`5Ta:");
        FifthCounter = new AtomicInt32("^r==6`5Ta:");
        ProbeKey = new AtomicInt32("bf.TB`5Ta:");
        ProbeLimit = 4;
        LicenseState = new LicenseState3();
    }

    internal static bool IsProbeEnabled
    {
        get
        {
            // Evaluated on every read rather than cached; the invoker's result is unboxed to bool,
            // so it must return a boxed bool.
            return (bool)ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetTarget(), "GFb@tR@'J*", null);
        }
    }
}
