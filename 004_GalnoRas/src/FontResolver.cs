internal static partial class FontResolver
{
    private sealed class FontNameHolder
    {
        public string name;
    }

    static FontResolver()
    {
    }

    /// <summary>
    /// Searches the Fonts folder inside the parent of the system folder, including subfolders.
    /// Every file is loaded so its family name can be compared with fontName, ignoring case.
    /// </summary>
    public static string FindFontFile(string fontName)
    {
        string path = System.IO.Path.Combine(System.IO.Directory.GetParent(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)).FullName, "Fonts");
        foreach (string item in System.IO.Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories))
        {
            // Each file gets its own collection, so Families[0] is that file's family. The first
            // matching file wins, and null means no file matched. A file that AddFontFile cannot
            // load is skipped.
            System.Drawing.Text.PrivateFontCollection privateFonts = new System.Drawing.Text.PrivateFontCollection();
            try
            {
                privateFonts.AddFontFile(item);
                // Only the first family in each file is compared, so a file whose matching family
                // is not first is passed over.
                if (privateFonts.Families.Length != 0 && privateFonts.Families[0].Name.Equals(fontName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return item;
                }
            }
            catch
            {
            }
            finally
            {
                // The collection is disposed on every pass, including the one that returns a
                // match.
                privateFonts.Dispose();
            }
        }
        return null;
    }

    /// <summary>
    /// The font is always bold and sized in pixels. The family is chosen in this order: the system
    /// default when the watermark has no font name, then an installed font of that name, then a
    /// family found in the given font sources, and otherwise the system default.
    /// </summary>
    internal static System.Drawing.Font CreateFont(float size, GalnoRas.Viewer.Options.Watermark watermark, System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, System.Drawing.Text.PrivateFontCollection privateFonts)
    {
        System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Bold;
        System.Drawing.FontFamily fontFamily;
        if (string.IsNullOrEmpty(watermark.FontName))
        {
            using (System.Drawing.Font defaultFont = System.Drawing.SystemFonts.DefaultFont)
            {
                fontFamily = defaultFont.FontFamily;
            }
        }
        else if (IsInstalledFont(watermark.FontName, fontStyle))
        {
            fontFamily = new System.Drawing.FontFamily(watermark.FontName);
        }
        else if (TryLoadFromSources(watermark.FontName, fontSources, privateFonts, out var loadedFamily))
        {
            fontFamily = loadedFamily;
        }
        else
        {
            using (System.Drawing.Font defaultFont = System.Drawing.SystemFonts.DefaultFont)
            {
                fontFamily = defaultFont.FontFamily;
            }
        }
        return new System.Drawing.Font(fontFamily, size, fontStyle, System.Drawing.GraphicsUnit.Pixel);
    }

    private static bool IsInstalledFont(string fontName, System.Drawing.FontStyle fontStyle)
    {
        try
        {
            using System.Drawing.Font font = new System.Drawing.Font(fontName, 1f, fontStyle);
            // The Font constructor substitutes another family for an unknown name, so the created
            // font's name is compared back to the request, ignoring case. Any exception means the
            // font is not installed.
            return string.Compare(fontName, font.Name, System.StringComparison.InvariantCultureIgnoreCase) == 0;
        }
        catch
        {
        }
        return false;
    }

    private static bool TryLoadFromSources(string fontName, System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, System.Drawing.Text.PrivateFontCollection privateFonts, out System.Drawing.FontFamily fontFamily)
    {
        // privateFonts is filled from the sources first, and then asqk looks up fontName in it.
        LoadFontSources(fontSources, privateFonts);
        return asqk(fontName, privateFonts, out fontFamily);
    }

    private static void LoadFontSources(System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, System.Drawing.Text.PrivateFontCollection privateFonts)
    {
        foreach (GalnoRas.Viewer.Fonts.IFontSource item in fontSources)
        {
            // Only folder sources are read; other IFontSource kinds are skipped.
            GalnoRas.Viewer.Fonts.FolderFontSource folderFontSource = item as GalnoRas.Viewer.Fonts.FolderFontSource;
            if (!(folderFontSource == null))
            {
                // AllFolders maps to a recursive search, and any other value searches only the top
                // folder.
                System.IO.SearchOption searchOption = ((folderFontSource.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.AllFolders) ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly);
                // Every file is tried whatever its extension. Files that AddFontFile rejects are
                // ignored.
                string[] files = System.IO.Directory.GetFiles(folderFontSource.FolderPath, "*", searchOption);
                for (int i = 0; i < files.Length; i++)
                {
                    string filename = files[i];
                    try
                    {
                        privateFonts.AddFontFile(filename);
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
