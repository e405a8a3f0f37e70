/*
 * Works out platform facts once, in the static constructor that runs on first use, and keeps them
 * in read-only static fields.
 */
using System;

/// <summary>
/// Provides a common location to store values that are specific to the current
/// operating system and environment, so they can be accessed consistently where
/// required.
/// </summary>
/// <remarks>
/// Note that everything in this class is constant, and values are determined
/// at the time this class is first used.
/// </remarks>
internal static partial class WindowsVersionCheck
{
    /// <summary>
    /// Contains information on the underlying platform.
    /// </summary>
    private static readonly bool onWindows;
    private static readonly bool isUsingWine;


    /// <summary>
    /// Initializes static members of the <see cref="WindowsVersionCheck"/> class.
    /// </summary>
    static WindowsVersionCheck()
    {
        OperatingSystem os = Environment.OSVersion;

        // This needs the NT platform at version 6.0 or higher. For example, version 5.1 on Win32NT
        // gives false.
        onWindows = (os.Platform == PlatformID.Win32NT) && (os.Version >= new Version(6, 0));

        if (gym())
        {
            try
            {
                // This runs only when gym() is true. Any exception thrown by gym(os) leaves
                // isUsingWine false.
                isUsingWine = gym(os);
            }
            catch
            {
                isUsingWine = false;
            }
        }
    }
}
