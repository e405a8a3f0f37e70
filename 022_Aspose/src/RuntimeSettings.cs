/*
 * Static fields shared across the process with no defaults set here; any code can read or
 * overwrite them.
 */
using System;

internal sealed class RuntimeSettings
{
    public static LicenseLevel CurrentLicenseLevel;

    public static string DefaultName;

    public static string AlternateName;

    public static DateTime StartTime;
}
