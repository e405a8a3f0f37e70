/*
 * Gathers process-level helpers: opening embedded resources, local files or URLs as streams,
 * detecting the operating system, loading a value built from an environment variable, and
 * switching the current thread's culture. The culture methods share three cultures captured once,
 * when the class is first initialized. RestoreCulture therefore returns to whatever the
 * initializing thread had at that moment.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

internal static class SystemUtil
{
    /// <summary>
    /// These are captured from the thread that triggers static initialization, not from each
    /// caller.
    /// </summary>
    private static readonly System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
    private static readonly System.Globalization.CultureInfo originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
    private static readonly System.Globalization.CultureInfo defaultCulture = new System.Globalization.CultureInfo(ResourceStrings.GetString(-1405799549));

    public static Stream OpenResource(string name)
    {
        // GetCallingAssembly resolves the assembly of the method that called OpenResource, so the
        // resource must live there. A missing name throws InvalidOperationException.
        Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(name);
        if (stream == null)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings.GetString(-1405799529), name));
        }

        return stream;
    }

    public static Stream OpenStream(string path)
    {
        if (PathUtil.HasSchemeMarker(path))
        {
            Stream result;
            WebRequest request = WebRequest.Create(path);
            // The whole response is copied into memory and rewound to position 0, so the caller
            // reads from the start even after the response is closed.
            MemoryStream buffer = new MemoryStream();
            using (WebResponse response = request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                HexUtil.CopyStream(responseStream, buffer);
            }

            buffer.Position = 0;
            result = buffer;
            return result;
        }
        else
        {
            return File.OpenRead(path);
        }
    }

    public static PlatformKind GetPlatform()
    {
        // This is checked first because on .NET Core, macOS reports PlatformID.Unix, which the
        // switch below would map to Linux.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            return PlatformKind.MacOSX;
        }

        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Win32NT:
            case PlatformID.Win32S:
            case PlatformID.WinCE:
            case PlatformID.Win32Windows:
                return PlatformKind.Windows;
            case PlatformID.MacOSX:
                return PlatformKind.MacOSX;
            // Unix and any other platform value fall back to Linux.
            default:
                return PlatformKind.Linux;
        }
    }

    public static void ApplyEnvironment(IDictionary values)
    {
        HexUtil.Load(GetEnvironmentValue());
    }

    public static string GetEnvironmentValue()
    {
        try
        {
            return PathUtil.JoinPathParts(new string[]
            {
                Environment.GetEnvironmentVariable(ResourceStrings.GetString(-1405617136)),
                ResourceStrings.GetString(-1405617115)
            });
        }
        catch (System.Security.SecurityException)
        {
            // Without permission to read the variable, an empty string is returned instead of
            // throwing.
            return string.Empty;
        }
    }

    public static int GetTickCount()
    {
        // This is milliseconds since system start, and it wraps to negative after about 24.9 days.
        return Environment.TickCount;
    }

    public static void SetCulture(string name)
    {
        // An unknown name throws CultureNotFoundException before either culture is changed, and
        // only the current thread is affected.
        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(name);
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
    }

    public static string GetCultureName()
    {
        return System.Threading.Thread.CurrentThread.CurrentCulture.Name;
    }

    public static void UseInvariantCulture()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = defaultCulture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = defaultCulture;
    }

    public static void RestoreCulture()
    {
        System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = originalUICulture;
    }

    public static string ReadAllText(string path)
    {
        return File.ReadAllText(path);
    }
}
