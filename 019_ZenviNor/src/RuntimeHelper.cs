using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Threading;
using Microsoft.Win32;

internal static class RuntimeHelper
{
    /// <summary>
    /// Gets startup culture info.
    /// </summary>
    private static readonly CultureInfo startupCulture = Thread.CurrentThread.CurrentCulture;
    private static readonly CultureInfo startupUICulture = Thread.CurrentThread.CurrentUICulture;

    /// <summary>
    /// Gets invariant culture info.
    /// </summary>
    private static readonly CultureInfo invariantCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Gets a embedded resource stream.
    /// </summary>
    /// <param name="resourceId">Resource relative file path.</param>
    /// <returns>Returns stream's instance.</returns>
    /// <exception cref="System.InvalidOperationException">Operation may throw the invalid exception.</exception>
    public static Stream LoadEmbeddedResource(string resourceId)
    {
        Assembly callingAssembly = Assembly.GetCallingAssembly();

        Stream stream = callingAssembly.GetManifestResourceStream(resourceId);

        if (stream == null)
        {
            throw new InvalidOperationException($"The required resource '{resourceId}' was not found in the calling assembly.");
        }

        return stream;
    }

    /// <summary>
    ///     Gets a embedded resource stream.
    /// </summary>
    /// <param name="resourceId">Resource relative file path.</param>
    /// <returns>Returns stream's instance.</returns>
    /// <exception cref="System.InvalidOperationException">Operation may throw the invalid exception.</exception>
    public static Stream LoadResourceFromAssembly(string resourceId, string defaultNamespace, Assembly assembly)
    {
        AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute), false);
        string resourceName = string.Format(("{0}.{1}"), defaultNamespace ?? titleAttribute?.Title, resourceId);
        Stream stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
        {
            throw new InvalidOperationException($"The required resource '{resourceName}' was not found in the assembly.");
        }

        return stream;
    }

    /// <summary>
    ///     The method to load stream for image presenting by its path
    /// </summary>
    /// <param name="inputFile">File path</param>
    public static Stream OpenLocalOrRemote(string inputFile)
    {
        if (PathUtility.HasSchemeSeparator(inputFile))
        {
            MemoryStream result = new MemoryStream();
            using (WebResponse response = WebRequest.Create(inputFile).GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                BinaryUtil.CopyStream(responseStream, result);
            }

            result.Position = 0;

            return result;
        }

        return File.OpenRead(inputFile);
    }

    /// <summary> 
    /// Gets the kind of operating system the current process runs on.
    /// </summary>
    public static PlatformKind GetPlatform()
    {
        switch (Environment.OSVersion.Platform)
        {
            case PlatformID.Win32S:
            case PlatformID.Win32Windows:
            case PlatformID.Win32NT:
            case PlatformID.WinCE:
                return PlatformKind.WINDOWS;
            case PlatformID.MacOSX:
                return PlatformKind.MACOS;
            case PlatformID.Unix:
            case PlatformID.Xbox:
            default:
                if ((int)Environment.OSVersion.Platform == 7)
                {
                    return PlatformKind.UNIX_BASED;
                }
                else if (File.Exists("/System/Library/CoreServices/SystemVersion.plist"))
                {
                    return PlatformKind.MACOS;
                }
                else
                {
                    return PlatformKind.UNIX_BASED;
                }
        }
    }

    /// <summary> 
    /// Gets system-wide font folders.
    /// </summary>
    public static void AddRegistryPaths(IDictionary fontPaths)
    {
        var fontsRoot = GetEnvironmentRoot();
        if (!BinaryUtil.IsNonEmpty(fontsRoot))
        {
            return;
        }

        try
        {
            using (RegistryKey fontsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", false))
            {
                if (fontsKey != null)
                {
                    var valueNames = fontsKey.GetValueNames();
                    for (var index = 0; index < valueNames.Length; index++)
                    {
                        var valueName = valueNames[index];
                        var fontPath = (string)fontsKey.GetValue(valueName);
                        if (!Path.IsPathRooted(fontPath))
                        {
                            fontPath = PathUtility.JoinSegments(new[] { fontsRoot, fontPath });
                        }

                        fontPaths[fontPath] = fontPath;
                    }
                }
            }
        }
        catch (SecurityException)
        {
            // Registry access may be denied in restricted environments.
        }
    }

    /// <summary>
    /// Provide Windows system drive path.
    /// </summary>
    public static string GetEnvironmentRoot()
    {
        try
        {
            return PathUtility.JoinSegments(new[] { Environment.GetEnvironmentVariable("SystemDrive"), ResourceStrings2.GetString(-923709106) });
        }
        catch (SecurityException)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Provide Mac OS system drive path.
    /// </summary>
    public static string GetLocalAppDataPath()
    {
        try
        {
            return PathUtility.JoinSegments(new[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                ResourceStrings2.GetString(-922807243),
                ResourceStrings2.GetString(-922807291),
                ResourceStrings2.GetString(-923709106)
            });
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the system's tick counter.
    /// </summary>
    /// <returns></returns>
    public static int GetTickCount()
    {
        return Environment.TickCount;
    }

    /// <summary>
    /// Sets current culture used in string conversion from source format to internal presentation
    /// </summary>
    /// <param name="cultureName"></param>
    public static void SetCulture(string cultureName)
    {
        var culture = new CultureInfo(cultureName);
        Thread.CurrentThread.CurrentCulture = culture;
        Thread.CurrentThread.CurrentUICulture = culture;
    }

    /// <summary>
    /// Gets cureent culture
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentCultureName()
    {
        return Thread.CurrentThread.CurrentCulture.Name;
    }

    /// <summary>
    /// Reset current culture to invariant culture used in string conversion from source format to internal presentation
    /// </summary>
    public static void SetInvariantCulture()
    {
        Thread.CurrentThread.CurrentCulture = invariantCulture;
        Thread.CurrentThread.CurrentUICulture = invariantCulture;
    }

    /// <summary>
    /// Reset current culture to common     
    /// </summary>
    public static void SetStartupCulture()
    {
        Thread.CurrentThread.CurrentCulture = startupCulture;
        Thread.CurrentThread.CurrentUICulture = startupUICulture;
    }

    public static string ReadAllTextFile(string path)
    {
        return File.ReadAllText(path);
    }
}
