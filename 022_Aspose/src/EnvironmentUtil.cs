/*
 * Wraps access to the process environment: opening embedded resources, local files or remote
 * responses as streams, mapping the OS platform to three kinds, listing Windows font files from
 * the registry, and switching the current thread's cultures. The culture helpers share static
 * cultures captured when the class is first initialized. RestoreCulture therefore goes back to the
 * culture that was current at that moment, not to the one in force before the latest SetCulture or
 * UseInvariantCulture call.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Threading;
using Microsoft.Win32;

internal static class EnvironmentUtil
{
    #region Static Fields

    /// <summary>
    /// Captured once, from the thread that first touches the class. RestoreCulture applies them to
    /// whatever thread calls it.
    /// </summary>
    private static readonly CultureInfo _initialCulture = Thread.CurrentThread.CurrentCulture;
    private static readonly CultureInfo _initialUICulture = Thread.CurrentThread.CurrentUICulture;

    /// <summary>
    /// Holds en-US, which UseInvariantCulture assigns to both thread cultures.
    /// </summary>
    private static readonly CultureInfo invariantCulture = new CultureInfo("en-US");

    #endregion

    #region Methods

    /// <summary>
    /// Looks the resource up in the assembly that called this method, so the path must name a
    /// resource embedded there. A missing resource throws rather than returning null.
    /// </summary>
    public static Stream OpenManifestResource(string path)
    {
        var calling = Assembly.GetCallingAssembly();
        var stream = calling.GetManifestResourceStream(path);
        if (stream == null)
        {
            throw new InvalidOperationException(string.Format("Cannot find requested resource '{0}'", path));
        }

        return stream;
    }

    public static Stream OpenStream(string pathToResource)
    {
        // When ekf.atkd accepts the path, the whole response body is copied into a MemoryStream.
        // The returned stream can seek and stays usable after the response is disposed. Any other
        // path is opened as a local file.
        if (ekf.atkd(pathToResource))
        {
            var request = WebRequest.Create(pathToResource);
            var dest = new MemoryStream();
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            {
                StringUtil.aiae(stream, dest);
            }

            // Rewinds after the copy so readers start at the first byte.
            dest.Position = 0;
            return dest;
        }

        return File.OpenRead(pathToResource);
    }

    /// <summary>
    /// Maps PlatformID onto three kinds. Xbox and any unlisted value are reported as Unix.
    /// </summary>
    public static PlatformKind2 GetPlatformKind()
    {
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Win32S:
            case PlatformID.Win32Windows:
            case PlatformID.Win32NT:
            case PlatformID.WinCE:
                {
                    return PlatformKind2.Windows;
                }

            case PlatformID.MacOSX:
                {
                    return PlatformKind2.MacOSX;
                }

            case PlatformID.Unix:
            case PlatformID.Xbox:
            default:
                {
                    return PlatformKind2.Unix;
                }
        }
    }

    /// <summary>
    /// Adds each value under the registry Fonts key to fontCache, using the path as both key and
    /// value, so repeated files collapse into one entry. Relative names are joined with the
    /// directory from GetInstallPath through ekf.adol. Nothing is added when StringUtil.auku
    /// rejects that directory. A SecurityException is swallowed and keeps any entries added before
    /// it.
    /// </summary>
    public static void ReadRegistryPaths(IDictionary fontCache)
    {
        RegistryKey fonts;
        string fileName;
        string[] array;
        var windowsDirectory = GetInstallPath();
        if (StringUtil.auku(windowsDirectory))
        {
            try
            {
                fonts = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Fonts", false);

                try
                {
                    if (fonts != null)
                    {
                        var names = fonts.GetValueNames();
                        foreach (var name in names)
                        {
                            fileName = (string)fonts.GetValue(name);
                            if (!Path.IsPathRooted(fileName))
                            {
                                array = new[] { windowsDirectory, fileName };
                                fileName = ekf.adol(array);
                            }

                            fontCache[fileName] = fileName;
                        }
                    }
                }
                finally
                {
                    // Disposed in finally so the key is released even when enumerating its values
                    // throws.
                    if (fonts != null)
                    {
                        ((IDisposable)fonts).Dispose();
                    }
                }
            }
            catch (SecurityException)
            {
            }
        }
    }

    /// <summary>
    /// Joins the SystemRoot environment variable with Fonts through ekf.adol. Returns an empty
    /// string when a SecurityException is raised.
    /// </summary>
    public static string GetInstallPath()
    {
        try
        {
            var parts = new[] { Environment.GetEnvironmentVariable("SystemRoot"), "Fonts" };
            return ekf.adol(parts);
        }
        catch (SecurityException)
        {
            return string.Empty;
        }
    }

    public static int GetTickCount()
    {
        return Environment.TickCount;
    }

    /// <summary>
    /// Changes only the calling thread's culture and UI culture; other threads keep theirs.
    /// </summary>
    public static void SetCulture(string languageCode)
    {
        var culture = new CultureInfo(languageCode);
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
    }

    public static string GetCultureName()
    {
        return Thread.CurrentThread.CurrentCulture.Name;
    }

    public static void UseInvariantCulture()
    {
        Thread.CurrentThread.CurrentCulture = invariantCulture;
        Thread.CurrentThread.CurrentUICulture = invariantCulture;
    }

    public static void RestoreCulture()
    {
        Thread.CurrentThread.CurrentCulture = _initialCulture;
        Thread.CurrentThread.CurrentUICulture = _initialUICulture;
    }

    public static string ReadAllText(string path)
    {
        return File.ReadAllText(path);
    }

    #endregion
}
