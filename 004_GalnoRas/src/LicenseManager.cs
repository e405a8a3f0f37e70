/*
 * Decides whether a license is in effect by combining a global license state with a status check
 * on a fixed LicenseState3 instance. It also applies licenses given as a string or a stream and
 * resets the trial counters after each one.
 */
using global::System;
using global::System.IO;

internal static class LicenseManager
{        
    private static LicenseState3 GetLicenseState()
    {
        return LicenseState3.DefaultResources;
    }

    internal static bool IsLicenseValid()
    {
        LicenseState state = RuntimeBridge.LoadGlobal();
        // The code counts as unlicensed only when both the status check fails and the global state
        // is None.
        bool isUnlicensed = !GetLicenseState().CheckStatus() && state == LicenseState.None;

        // A metered state whose status check fails still counts as licensed, but it reports
        // context first.
        if (!isUnlicensed && state == LicenseState.Metered && !GetLicenseState().CheckStatus())
        {
            GetLicenseState().ReportContext(RedactionProductInfo.GetInstance2());
        }

        return !isUnlicensed;
    }

    internal static void ApplyLicenseString(string license)
    {
        GetLicenseState().ReportMessage(license, RedactionProductInfo.GetInstance2());
        TrialLimiter.ResetCounters();
    }

    internal static void ApplyLicenseStream(Stream licenseStream)
    {
        if (licenseStream == null)
        {
            throw new ArgumentNullException(nameof(licenseStream));
        }

        using (var source = new StreamSource(licenseStream))
        {
            GetLicenseState().ReportElement(source, RedactionProductInfo.GetInstance2());
            TrialLimiter.ResetCounters();
        }
    }

    internal static LicenseLevel2 GetLicenseType()
    {
        // Any key that does not parse as LicenseLevel2 yields Trial.
        return Enum.TryParse(LicenseStatus.Current().GetKey(), out LicenseLevel2 license) ? license : LicenseLevel2.Trial;
    }
}
