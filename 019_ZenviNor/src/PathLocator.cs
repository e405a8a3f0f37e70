/*
 * Supplies the directories that may hold font files and tells whether a font-metrics object's file
 * lies directly in one of them. GetKeys picks the list by platform kind: one path built from an
 * environment variable, the fixed fallback list, or, on desktop, paths read from XML configuration
 * files, with built-in directories probed when none are configured. ContainsValue compares a font
 * file's directory against that list. GetDefault creates a shared instance lazily, and SetDefault
 * replaces it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

internal sealed class PathLocator : IKeyValueStore
{
    private static IKeyValueStore defaultStore;
    /// <summary>
    /// Both lists are fixed by the static constructor; the first fallback entry lies under the
    /// user's Personal folder.
    /// </summary>
    protected static string[] primaryDirectories;
    protected static string[] fallbackDirectories;

    static PathLocator()
    {
        string[] stringValue = new string[7]
        {
            ResourceStrings2.GetString(-923705553),
            ResourceStrings2.GetString(-923705544),
            ResourceStrings2.GetString(-923705573),
            ResourceStrings2.GetString(-923709188),
            ResourceStrings2.GetString(-923709221),
            ResourceStrings2.GetString(-923709249),
            ResourceStrings2.GetString(-923709292)
        };
        string[] allUsersWorkspace = new string[5]
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ResourceStrings2.GetString(-923709369)),
            ResourceStrings2.GetString(-923709358),
            ResourceStrings2.GetString(-923709396),
            ResourceStrings2.GetString(-923709426),
            ResourceStrings2.GetString(-923708959)
        };
        primaryDirectories = stringValue;
        fallbackDirectories = allUsersWorkspace;
    }

    /// <summary>
    /// The instance is created on the first call; after SetDefault(null), the next call builds a
    /// fresh PathLocator.
    /// </summary>
    public static IKeyValueStore GetDefault() => PathLocator.defaultStore ?? (PathLocator.defaultStore = new PathLocator());

    public static void SetDefault(IKeyValueStore store) => PathLocator.defaultStore = store;

    public string[] GetKeys()
    {
        switch (PlatformDetector.GetPlatformKind())
        {
            case PlatformKind2.Hosted:
                return new string[1] { this.GetEnvironmentPath() };
            case PlatformKind2.Fallback:
                return PathLocator.fallbackDirectories;
            case PlatformKind2.Desktop:
                return this.CollectDirectories();
        }
        // Any platform kind not handled above throws InvalidOperationException.
        throw new InvalidOperationException(ResourceStrings2.GetString(-923708987));
    }

    private string[] CollectDirectories()
    {
        // Candidate configuration files are one at a fixed path and two under the user's Personal
        // folder.
        string[] configFiles = new string[3]
        {
            ResourceStrings2.GetString(-923709019),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ResourceStrings2.GetString(-923708999)),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ResourceStrings2.GetString(-923709033))
        };
        List<string> directories = new List<string>();
        foreach (string s in configFiles)
        {
            // An error reading one file is swallowed, so the remaining files and the directory
            // probes still run.
            try
            {
                if (File.Exists(s))
                    directories.AddRange(this.ReadConfiguredPaths(s));
            }
            catch (Exception)
            {
            }
            // These probes run inside the loop after each configuration file and only while
            // nothing has been found yet, and they add only directories that exist. Example: if no
            // configuration file is readable, the existing primary directories are used and the
            // fallback list is never probed; if none of them exist, the existing fallback
            // directories are used.
            if (directories.Count == 0)
            {
                foreach (string path in PathLocator.primaryDirectories)
                {
                    try
                    {
                        if (Directory.Exists(path))
                            directories.Add(path);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (directories.Count == 0)
            {
                foreach (string path in PathLocator.fallbackDirectories)
                {
                    try
                    {
                        if (Directory.Exists(path))
                            directories.Add(path);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        // The array is empty when nothing configured or probed exists.
        return directories.ToArray();
    }

    private string[] ReadConfiguredPaths(string s)
    {
        List<string> paths = new List<string>();
        // With a null XmlResolver, external resources referenced by the file are not fetched
        // during loading.
        XmlDocument xmlDocument = new XmlDocument()
        {
            XmlResolver = (XmlResolver)null
        };
        xmlDocument.Load(s);
        foreach (XmlNode xmlNode in xmlDocument.GetElementsByTagName(ResourceStrings2.GetString(-923301050)))
        {
            string str = xmlNode.InnerText;
            // A value that starts with the resource prefix loses its first two characters and is
            // rooted under the Personal folder. Other values are kept as written, and duplicates
            // are not removed.
            if (str.StartsWith(ResourceStrings2.GetString(-923709069)))
                str = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), str.Remove(0, 2));
            paths.Add(str);
        }
        return paths.ToArray();
    }

    /// <summary>
    /// Only the file's immediate directory counts: a file at C:\Fonts\Sub\a.ttf has the directory
    /// C:\Fonts\Sub, which does not match a key of C:\Fonts. Input that is not FontMetrics, a font
    /// not backed by a FileStreamSource, or an empty path gives false.
    /// </summary>
    public bool ContainsValue(object session)
    {
        FontMetrics metrics = session as FontMetrics;
        if (metrics == null || !((object)metrics.GetFont().GetSource() is FileStreamSource))
            return false;
        string sessionFilePath = ((FileStreamSource)(object)metrics.GetFont().GetSource()).GetFilePath();
        string str = !ConversionUtilities.HasText(sessionFilePath) ? (string)null : Path.GetDirectoryName(sessionFilePath);
        if (ConversionUtilities.HasText(str))
        {
            foreach (string allowedFileLookupDir in this.GetKeys())
            {
                if (ConversionUtilities.EqualsIgnoreCase(str, allowedFileLookupDir))
                    return true;
            }
        }
        return false;
    }

    public void LoadFrom(IDictionary<string, string> disabledOptions)
    {
        if (!PathResolver.IsPrimaryPlatform)
            return;
        ConversionUtilities.HasText(this.GetEnvironmentPath());
    }

    private string GetEnvironmentPath()
    {
        try
        {
            // Only SecurityException is caught and turned into an empty string; an unset variable
            // makes Path.Combine throw ArgumentNullException.
            return Path.Combine(Environment.GetEnvironmentVariable(ResourceStrings2.GetString(-923709061)), ResourceStrings2.GetString(-923709106));
        }
        catch (SecurityException)
        {
            return string.Empty;
        }
    }
}
