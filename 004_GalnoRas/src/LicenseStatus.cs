/// <summary>
/// Provides information about which product license is being used. Possible values include the following: Internal, Trial and Full.
/// </summary>
internal sealed class LicenseStatus
{
    private string key;

    private LicenseStatus(string name)
    {
        SetKey(name);
    }

    private static LicenseStatus current = new LicenseStatus("Internal");

    public static LicenseStatus Current()
    {
        return current;
    }

    /// <returns>The key.</returns>
    internal string GetKey()
    {
        return this.key;
    }

    private void SetKey(string name)
    {
        this.key = name;
    }

    /// <param name="plan">The plan.</param>
    public static void ApplyLicense(PricingPlanList plan)
    {
        // A non-null plan sets Full and a null plan sets Trial, mutating the one shared instance
        // that Current() returns.
        if (plan != null)
        {
            current.SetKey("Full");
            return;
        }

        current.SetKey("Trial");
    }
}
