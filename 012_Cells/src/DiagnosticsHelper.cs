/*
 * Gathers facts about the running environment and locates files: platform and bitness checks,
 * embedded resources, streams opened from a local path or a URL, and lists of candidate files.
 * GatherSearchPaths picks its source by the length of the system directory. A short one leads to
 * scans of fixed directories. Otherwise the paths come from the values under one registry key,
 * read first from the local machine hive and then from the current user hive. AddRegistryPaths and
 * GetAppDataPath share one base folder built from an environment variable.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;

internal sealed class DiagnosticsHelper
{
    public static Stream GetResourceStream(string resourceName)
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName);
        // Throws instead of returning null, so callers can use the stream without checking it; the
        // message embeds the requested resource name.
        if (manifestResourceStream == null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-187857528) + resourceName + StringPool.Lookup(-187857809));
        }
        return manifestResourceStream;
    }

    public static Stream OpenStreamFromPathOrUrl(string path)
    {
        // When ContainsDriveSeparator holds, the path is fetched with WebRequest and copied whole
        // into memory, so the response and its stream can be disposed before returning. Any other
        // path is opened as a local file.
        if (UriPathHelper.ContainsDriveSeparator(path))
        {
            MemoryStream destination = new MemoryStream();
            using (WebResponse response = WebRequest.Create(path).GetResponse())
            using (Stream source = response.GetResponseStream())
            {
                IoUtil.CopyStream(source, destination);
            }
            // Rewinds the copy so the caller reads from its first byte.
            destination.Position = 0L;
            return destination;
        }
        return File.OpenRead(path);
    }

    public static bool Is64BitProcess()
    {
        return (IntPtr.Size == 8);
    }

    public static bool HasHomeVariable()
    {
        return (Environment.GetEnvironmentVariable(StringPool.Lookup(-187857802)) != null);
    }

    public static bool IsWindows()
    {
        PlatformID platform = Environment.OSVersion.Platform;
        return platform == PlatformID.Win32NT || platform == PlatformID.Win32S || platform == PlatformID.Win32Windows;
    }

    public static bool IsUnix()
    {
        return (Environment.OSVersion.Platform == PlatformID.Unix);
    }

    public static bool IsMacOS()
    {
        return (PlatformID.MacOSX == Environment.OSVersion.Platform);
    }

    public static void AddRegistryPaths(IDictionary paths)
    {
        string basePath = GetAppDataPath();
        RegistryKey key = Registry.LocalMachine.OpenSubKey(StringPool.Lookup(-187857842), false);
        try
        {
            if (key != null)
            {
                string[] valueNames = key.GetValueNames();
                for (int i = 0; i < valueNames.Length; i++)
                {
                    string path = (string) key.GetValue(valueNames[i]);
                    // Relative values from the machine hive are resolved against the
                    // GetAppDataPath folder.
                    if (!Path.IsPathRooted(path))
                    {
                        path = Path.Combine(basePath, path);
                    }
                    // The path is used as both key and value, so a path listed more than once, in
                    // either hive, is kept only once.
                    paths[path] = path;
                }
            }
        }
        finally
        {
            if (key != null)
            {
                ((IDisposable) key).Dispose();
            }
        }
        RegistryKey userKey = Registry.CurrentUser.OpenSubKey(StringPool.Lookup(-187857842), false);
        try
        {
            if (userKey != null)
            {
                string[] valueNames = userKey.GetValueNames();
                for (int i = 0; i < valueNames.Length; i++)
                {
                    string path = (string) userKey.GetValue(valueNames[i]);
                    // In the user hive, relative values are skipped instead of resolved, so only
                    // rooted paths are added.
                    if (Path.IsPathRooted(path))
                    {
                        paths[path] = path;
                    }
                }
            }
        }
        finally
        {
            if (userKey != null)
            {
                ((IDisposable) userKey).Dispose();
            }
        }
    }

    internal static string GetAppDataPath()
    {
        // Path.Combine throws if the environment variable is unset, because it receives null.
        return Path.Combine(Environment.GetEnvironmentVariable(StringPool.Lookup(-187857919)), StringPool.Lookup(-187857900));
    }

    public static string GetUserDataPath()
    {
        // Platforms other than Windows get a fixed string instead of the folder built from the
        // environment variable.
        if (!IsWindows())
        {
            return StringPool.Lookup(-187857896);
        }
        return GetAppDataPath();
    }

    public static string Normalize(string path)
    {
        return path;
    }

    public static string Canonicalize(string path)
    {
        return path;
    }

    /// <summary>
    /// Appends to the caller's list rather than returning a new one. A directory that does not
    /// exist adds nothing. With recursive set, each subdirectory is walked depth-first.
    /// </summary>
    public static void CollectFiles(string directory, bool recursive, ArrayList files)
    {
        if (Directory.Exists(directory))
        {
            foreach (string str in Directory.GetFiles(directory))
            {
                files.Add(str);
            }
            if (recursive)
            {
                foreach (string str2 in Directory.GetDirectories(directory))
                {
                    CollectFiles(str2, true, files);
                }
            }
        }
    }

    public static ArrayList GatherSearchPaths()
    {
        ArrayList list = new ArrayList();
        // Any exception, from file or registry access, is swallowed, so the caller gets whatever
        // was added to the list before the failure, possibly nothing.
        try
        {
            // A system directory shorter than two characters, such as an empty one, selects the
            // directory scans. The first directory is scanned without recursion and the other five
            // are scanned recursively.
            if (Environment.SystemDirectory.Length < 2)
            {
                CollectFiles(StringPool.Lookup(-187857667), false, list);
                CollectFiles(StringPool.Lookup(-187857726), true, list);
                CollectFiles(StringPool.Lookup(-187857701), true, list);
                CollectFiles(StringPool.Lookup(-187857730), true, list);
                CollectFiles(StringPool.Lookup(-187857761), true, list);
                CollectFiles(StringPool.Lookup(-187857046), true, list);
            }
            else
            {
                Hashtable registryPaths = new Hashtable();
                AddRegistryPaths(registryPaths);
                foreach (string str3 in registryPaths.Keys)
                {
                    list.Add(str3);
                }
            }
        }
        catch
        {
        }
        return list;
    }

    public static string Unresolved(string path)
    {
        return null;
    }

    public static TextWriter GetConsoleWriter()
    {
        return Console.Out;
    }
}
