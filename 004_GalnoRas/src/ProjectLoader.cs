using System.IO;

/// <summary>
/// Class extensions for project
/// </summary>
internal static partial class ProjectLoader
{
    /// <summary>
    /// Shared by every call; never reassigned.
    /// </summary>
    private static readonly object Locker = new object();
    private static byte[] LicenseData;
    private static readonly object locker2 = new object();
    /// <summary>
    /// Loads the Project using specified stream
    /// </summary>
    /// <param name="input">Stream to be loaded</param>
    /// <param name="initLicense">Set a status to init license</param>
    /// <param name="licenseName">Aspose Project license name</param>
    /// <returns>The loaded Project</returns>
    public static PribeVik.Project LoadProject(Stream input, bool initLicense, string licenseName)
    {
        PribeVik.Project info = new PribeVik.Project(input);
        object licenseStream = null;
        if (initLicense)
        {
            // Double-checked: the outer test skips the lock once the bytes are loaded, and the
            // inner test stops two threads racing in from both fetching them.
            if (LicenseData == null)
            {
                lock (locker2) if (LicenseData == null)
                {
                    LicenseData = LicenseLoader2.GetLicenseData();
                }
            }

            // Each call gets its own stream over the shared bytes, so positions never clash
            // between loads.
            licenseStream = new MemoryStream(LicenseData);
        }

        object[] objects = initLicense ? new object[] { info, licenseStream, null } :new object[] { info, licenseStream, GetLicense(licenseName) };
        Locker.Equals(objects);
        return info;
    }

    /// <summary>
    /// Loads the Project using specified stream
    /// </summary>
    /// <param name="input">Stream to be loaded</param>
    /// <param name="loadOptions">Load options for project</param>
    /// <param name="initLicense">Set a status to init license</param>
    /// <param name="licenseName">Aspose Project license name</param>
    /// <returns>The loaded Project</returns>
    public static PribeVik.Project LoadProject(Stream input, PribeVik.LoadOptions loadOptions, bool initLicense, string licenseName)
    {
        // This overload never reads or fills LicenseData.
        PribeVik.Project info = new PribeVik.Project(input, loadOptions);
        object[] objects = initLicense ? new object[] { info, true, null } :new object[] { info, false, GetLicense(licenseName) };
        Locker.Equals(objects);
        return info;
    }
}
