/*
 * Groups platform services: embedded resources, streams from paths or URLs, OS family detection,
 * font file paths from the Windows registry, tick counts and thread cultures. The culture methods
 * share three cultures captured when the type is first used. SetInvariantCulture switches the
 * current thread to the en-US culture. RestoreCulture puts back the cultures captured at that
 * point, not whatever the thread had before.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Globalization;
using Microsoft.Win32;

internal static class PlatformHelper
{
    /// <summary>
    /// These are captured from whichever thread triggers type initialization, so RestoreCulture on
    /// any other thread installs the initializing thread's cultures.
    /// </summary>
    private static readonly CultureInfo RendererThreadCulture = Thread.CurrentThread.CurrentCulture;
    private static readonly CultureInfo RendererThreadUICulture = Thread.CurrentThread.CurrentUICulture;
    private static readonly CultureInfo RendererDefaultCulture = new CultureInfo("en-US");

    public static Stream OpenManifestResource(string resourceName)
    {
        #region LoadResourceFromAssembly

        // Searches the assembly of the method that called OpenManifestResource; a missing resource
        // throws InvalidOperationException with its name in the message.
        Stream resourceStream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName);

        if (resourceStream == null)
        {
            throw new InvalidOperationException(string.Format("Resource not found: {0}", resourceName));
        }

        #endregion

        return resourceStream;
    }

    public static Stream OpenStreamFromPathOrUrl(string path)
    {
        // A path with a scheme is downloaded whole into memory and rewound to position 0; any
        // other path opens a local file for reading. The caller owns the returned stream and must
        // dispose it.
        if (UriPathUtil.HasScheme(path))
        {
            MemoryStream memory = new MemoryStream();

            using (WebResponse response = WebRequest.Create(path).GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                responseStream.CopyTo(memory);
            }

            memory.Position = 0;
            return memory;
        }

        return File.OpenRead(path);
    }

    public static RendererPlatformID GetPlatformKind()
    {
        // All Windows variants map to Win32NT and MacOSX maps to MacOSX; Unix, Xbox and any
        // unknown value map to Unix.
        switch (System.Environment.OSVersion.Platform)
        {
            case PlatformID.Win32S:
            case PlatformID.Win32Windows:
            case PlatformID.Win32NT:
            case PlatformID.WinCE:
                return RendererPlatformID.Win32NT;

            case PlatformID.MacOSX: return RendererPlatformID.MacOSX;

            default:
            case PlatformID.Unix:
            case PlatformID.Xbox:
                return RendererPlatformID.Unix;
        }
    }

    /// <summary>
    /// Each value of the Fonts key is a file name. Relative names are joined to the Fonts
    /// directory, and the full path serves as both key and value, so duplicate paths collapse into
    /// one entry. A missing key adds nothing, and a SecurityException keeps whatever was already
    /// added.
    /// </summary>
    public static void AddRegistryPaths(IDictionary targetTable)
    {
        string fontDirectory = GetInstallPath();
        if (!GeneralUtils.HasText(fontDirectory))
        {
            return;
        }

        try
        {
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", false))
            {
                if (rk != null)
                {
                    foreach (string valueName in rk.GetValueNames())
                    {
                        string fontPath = (string)rk.GetValue(valueName);
                        if (!Path.IsPathRooted(fontPath))
                        {
                            fontPath = UriPathUtil.JoinSegments(new string[] { fontDirectory, fontPath });
                        }
                        targetTable[fontPath] = fontPath;
                    }
                }
            }
        }
        catch (System.Security.SecurityException)
        {
            // Ignore this one - it just means we don't have registry permission.
        }
    }

    public static string GetInstallPath()
    {
        try
        {
            // A SecurityException yields an empty string, which makes AddRegistryPaths return
            // without reading the registry.
            return UriPathUtil.JoinSegments(new string[] { Environment.GetEnvironmentVariable("SystemRoot"), "Fonts" });
        }
        catch(System.Security.SecurityException)
        {
            return string.Empty;
        }
    }

    public static int GetTickCount()
    {
        // Milliseconds since system start; the int wraps to negative after about 24.9 days.
        return Environment.TickCount;
    }

    public static void SetCulture(string name)
    {
        // An unknown culture name throws here, before either thread culture changes.
        var cultureInfo = new CultureInfo(name);
        Thread.CurrentThread.CurrentCulture = cultureInfo;
        Thread.CurrentThread.CurrentUICulture = cultureInfo;

    }

    public static string GetCultureName()
    {
        return Thread.CurrentThread.CurrentCulture.Name;
    }

    public static void SetInvariantCulture()
    {
        Thread.CurrentThread.CurrentCulture = RendererDefaultCulture;
        Thread.CurrentThread.CurrentUICulture = RendererDefaultCulture;
    }

    public static void RestoreCulture()
    {
        Thread.CurrentThread.CurrentCulture = RendererThreadCulture;
        Thread.CurrentThread.CurrentUICulture = RendererThreadUICulture;
    }

    public static string ReadAllTextFile(string path)
    {
        return File.ReadAllText(path);
    }
}
