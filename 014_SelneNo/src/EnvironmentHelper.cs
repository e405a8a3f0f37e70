/*
 * Static helpers that reach outside the program: embedded resources of the calling assembly,
 * streams read from a local file or a web request, the operating-system kind, a per-user data
 * folder, the tick counter and the thread cultures. The two original cultures are captured once,
 * when the type is first used, from whichever thread triggers that static initialization.
 * RestoreOriginalCulture later puts those captured values back on the current thread, after
 * SetCulture or UseInvariantCulture has changed them.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

/// <summary>
/// Provides access to resources, sources, platform and culture settings.
/// </summary>
internal static class EnvironmentHelper
{
    private static readonly CultureInfo OriginalCulture = Thread.CurrentThread.CurrentCulture;
    private static readonly CultureInfo OriginalUICulture = Thread.CurrentThread.CurrentUICulture;

    private static readonly CultureInfo DefaultCulture = new CultureInfo(StringDecoder.DecodeString(312831504));

    public static Stream GetEmbeddedResource(string name)
    {
        // GetCallingAssembly resolves to the assembly of the method that called this one, so the
        // name is looked up among that caller's resources, not this assembly's.
        Assembly assembly = Assembly.GetCallingAssembly();
        Stream stream = assembly.GetManifestResourceStream(name);
        // A missing resource becomes an InvalidOperationException whose message is formatted with
        // the requested name, rather than a null return.
        if (stream == null)
        {
            throw new InvalidOperationException(string.Format(StringDecoder.DecodeString(312831524), name));
        }

        return stream;
    }

    public static Stream OpenSourceStream(string path)
    {
        // When PathUtils.ContainsDriveSeparator reports true, the path is fetched with WebRequest
        // and the whole response is buffered in memory, so the response can be disposed before the
        // caller reads.
        if (PathUtils.ContainsDriveSeparator(path))
        {
            MemoryStream result = new MemoryStream();
            using (WebResponse response = WebRequest.Create(path).GetResponse())
            using (Stream source = response.GetResponseStream())
            {
                DataHelper.CopyStream(source, result);
            }

            // The copy leaves the position at the end; without this rewind the caller would read
            // nothing.
            result.Position = 0;
            return result;
        }

        return File.OpenRead(path);
    }

    public static PlatformKind GetCurrentPlatform()
    {
        // Checked first because on .NET Core Environment.OSVersion.Platform reports Unix on macOS,
        // which the switch below would map to Linux.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
        {
            return PlatformKind.MacOs;
        }

        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Win32S:
            case PlatformID.Win32Windows:
            case PlatformID.Win32NT:
            case PlatformID.WinCE:
                return PlatformKind.Windows;
            case PlatformID.MacOSX:
                return PlatformKind.MacOs;
            // Unix, Xbox and any unlisted value all end up as Linux.
            case PlatformID.Unix:
            case PlatformID.Xbox:
            default:
                return PlatformKind.Linux;
        }
    }

    public static void ApplyEnvironment(IDictionary variables)
    {
        DataHelper.EnsureDirectory(GetUserDataPath());
    }

    public static string GetUserDataPath()
    {
        try
        {
            // Joins an environment variable's value with a fixed folder segment; if reading the
            // variable throws SecurityException, the empty string is returned instead.
            return PathUtils.JoinSegments(new string[]
            {
                Environment.GetEnvironmentVariable(StringDecoder.DecodeString(312832450)),
                StringDecoder.DecodeString(312925928)
            });
        }
        catch (SecurityException)
        {
            return string.Empty;
        }
    }

    public static int GetTickCount()
    {
        // Milliseconds since system start as an Int32; it wraps to negative after about 24.9 days,
        // so compare differences rather than absolute values.
        return Environment.TickCount;
    }

    public static void SetCulture(string name)
    {
        // Culture and UI culture get the same CultureInfo, on the current thread only; an unknown
        // name makes the constructor throw CultureNotFoundException.
        CultureInfo culture = new CultureInfo(name);
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
    }

    public static string GetCultureName()
    {
        return Thread.CurrentThread.CurrentCulture.Name;
    }

    public static void UseInvariantCulture()
    {
        Thread.CurrentThread.CurrentCulture = DefaultCulture;
        Thread.CurrentThread.CurrentUICulture = DefaultCulture;
    }

    public static void RestoreOriginalCulture()
    {
        Thread.CurrentThread.CurrentCulture = OriginalCulture;
        Thread.CurrentThread.CurrentUICulture = OriginalUICulture;
    }

    public static string ReadAllTextFile(string path)
    {
        return File.ReadAllText(path);
    }
}
