/*
 * Works out which folders on the current machine hold font files, and tells whether a font
 * resource was loaded from one of them. GetNames picks a folder list by the platform that
 * DefaultValues2.Empty reports: the WINDIR Fonts folder on Windows, a fixed list on Mac, and on
 * Linux the dir entries of fontconfig XML files, falling back to fixed lists of folders that
 * exist. HasValue relies on GetNames to check a font file's folder. One shared instance is created
 * on the first GetInstance call and can be replaced through SetInstance.
 */
using System;
using System.Collections.Generic;
internal sealed class FontDirectoryLocator : IPropertyBag
{
    private static IPropertyBag instance;
    private FontDirectoryLocator()
    {
    }
    /// <summary>
    /// Linux fallback list; only folders that exist are kept.
    /// </summary>
    protected static string[] KnownFontDirectories = new string[]
    {
            "C:/Windows/Fonts",
            "/usr/share/fonts",
            "/snap/core/current/usr/share/fonts",
            "/usr/local/share/fonts",
            "/home/vsts_azpcontainer/.fonts",
            "/home/vsts/.local/share/fonts",
            "/System/Library/Fonts"
    };
    /// <summary>
    /// Returned unchecked on Mac and also used as the last Linux fallback; the first entry lies
    /// under the MyDocuments special folder.
    /// </summary>
    protected static string[] DocumentFontDirectories = new string[]
    {
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Library/Fonts"),
            "/System/Library/Fonts",
            "/Library/Fonts",
            "/Users/vsts/.fonts",
            "/Users/admin/.fonts"
    };
    public static IPropertyBag GetInstance()
    {
        // Creation is lazy, and a value stored through SetInstance, even one of another
        // IPropertyBag type, is returned instead.
        if (FontDirectoryLocator.instance == null)
        {
            FontDirectoryLocator.instance = new FontDirectoryLocator();
        }
        return FontDirectoryLocator.instance;
    }
    public static void SetInstance(IPropertyBag value)
    {
        FontDirectoryLocator.instance = value;
    }
    public string[] GetNames()
    {
        switch (DefaultValues2.Empty())
        {
            case PlatformKind.Windows:
                return new string[]
                {
                        this.GetWindowsFontDirectory()
                };
            case PlatformKind.Mac:
                return FontDirectoryLocator.DocumentFontDirectories;
            case PlatformKind.Linux:
                return this.GetLinuxFontDirectories();
            default:
                throw new InvalidOperationException("Not supported operating system type");
        }
    }
    private string[] GetLinuxFontDirectories()
    {
        // Candidate fontconfig files: the system one and two under the MyDocuments special folder;
        // files that do not exist are skipped.
        string[] array = new string[]
        {
                "/etc/fonts/fonts.conf",
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), ".fonts.conf"),
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "fonts.conf")
        };
        List<string> list = new List<string>();
        string[] array2 = array;
        for (int i = 0; i < array2.Length; i++)
        {
            string text = array2[i];
            // A file that cannot be read or parsed adds nothing and does not stop the others.
            try
            {
                if (System.IO.File.Exists(text))
                {
                    list.AddRange(ReadFontConfigDirectories(text));
                }
            }
            catch (Exception) { }
        }
        // Runs after all config files are read, so the fallback folders are used only when
        // no config file gave any folder.
        if (list.Count == 0)
        {
            foreach (string text2 in FontDirectoryLocator.KnownFontDirectories)
            {
                try
                {
                    if (System.IO.Directory.Exists(text2))
                    {
                        list.Add(text2);
                    }
                }
                catch (Exception) { }
            }
        }
        // Document folders are tried last, only when neither the config files nor the known
        // folders gave anything, so the result can still be empty.
        if (list.Count == 0)
        {
            foreach (string text2 in FontDirectoryLocator.DocumentFontDirectories)
            {
                try
                {
                    if (System.IO.Directory.Exists(text2))
                    {
                        list.Add(text2);
                    }
                }
                catch (Exception) { }
            }
        }
        return list.ToArray();
    }
    private string[] ReadFontConfigDirectories(string configPath)
    {
        var list = new List<string>();

        // With XmlResolver set to null, Load does not fetch external resources such as a
        // referenced DTD.
        var xml = new System.Xml.XmlDocument { XmlResolver = null };
        xml.Load(configPath);
        // Every dir element anywhere in the file counts, and its text is taken without checking
        // that the folder exists.
        foreach (var item in xml.GetElementsByTagName("dir"))
        {
            string text = ((System.Xml.XmlNode)item).InnerText;
            if (text.StartsWith("~"))
            {
                // Remove(0, 2) drops the leading two characters, so ~/.fonts becomes .fonts under
                // the MyDocuments special folder.
                text = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), text.Remove(0, 2));
            }
            list.Add(text);
        }
        return list.ToArray();
    }
    public bool HasValue(object value)
    {
        FontResource resource = value as FontResource;
        // Only a FontResource whose d().mia() is a FontFile can match; the file's immediate folder
        // is compared with each name from GetNames through DataUtils.EqualsIgnoreCase.
        if (resource != null && resource.d().mia() is FontFile)
        {
            string path = ((FontFile)resource.d().mia()).d();
            string text = DataUtils.HasText(path) ? System.IO.Path.GetDirectoryName(path) : null;
            if (DataUtils.HasText(text))
            {
                foreach (string a in GetNames())
                {
                    if (DataUtils.EqualsIgnoreCase(text, a))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }
    public void LoadValues(IDictionary<string, string> values)
    {
        if (!PathHelper2.IsModeZero)
        {
            return;
        }
        string directory = this.GetWindowsFontDirectory();
        DataUtils.HasText(directory);
    }
    private string GetWindowsFontDirectory()
    {
        // A SecurityException while reading WINDIR gives an empty string instead of a folder.
        try
        {
            return System.IO.Path.Combine(Environment.GetEnvironmentVariable("WINDIR"), "Fonts");
        }
        catch (System.Security.SecurityException)
        {
            return string.Empty;
        }
    }
}
