using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

/// @x Contains helper methods for working with fonts
internal static partial class FontResolver
{
    /// @x Tries to resolve installed font by the font name
    /// @param fontName Font name
    /// @returns Path to matching font or null
    public static string FindFontFile(string fontName)
    {
        // The fonts folder is taken beside the parent of the system folder; for example, a system
        // folder of C:\Windows\System32 gives C:\Windows\Fonts.
        string fontsDirectory = Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName, "Fonts");

        // Every file in the folder tree is tried, whatever its extension, and the first match in
        // enumeration order wins.
        foreach (string filePath in Directory.GetFiles(fontsDirectory, "*.*", SearchOption.AllDirectories))
        {
            // A new collection for each file makes sure that Families[0] comes from this file
            // only.
            PrivateFontCollection collection = new PrivateFontCollection();
            try
            {
                collection.AddFontFile(filePath);
                // Only the first family of each file is compared, ignoring case with the invariant
                // culture.
                if (collection.Families.Length > 0 && collection.Families[0].Name.Equals(fontName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return filePath;
                }
            }
            catch (FileNotFoundException)
            {
                // Not a readable font file; continue with the next one.
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Not a readable font file; continue with the next one.
            }
            finally
            {
                // The collection is released on every path, including the early return and any
                // exception from AddFontFile.
                collection.Dispose();
            }
        }

        // null means no file under the fonts folder has a first family with this name.
        return null;
    }

    /// @x Gets font by the font name from watermark options
    /// @param size Font size
    /// @param options Watermark options
    /// @param fontSources Sources of font resolver
    /// @returns Resolved <see cref="T:Font" /> object
    internal static Font CreateFont(float size, GalnoRas.Viewer.Options.Watermark options, System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, System.Drawing.Text.PrivateFontCollection privateFontCollection)
    {
        // Watermark fonts are always bold, and the installed-font check below tests the same
        // style.
        FontStyle style = FontStyle.Bold;

        FontFamily fontFamily;
        // The order is: the default font for an empty name, then an installed font, then the
        // configured font sources, then the default font again.
        if (string.IsNullOrEmpty(options.FontName))
        {
            // use default font family
            using (Font defaultFont = SystemFonts.DefaultFont)
            {
                fontFamily = defaultFont.FontFamily;
            }
        }
        else if (IsFontInstalled(options.FontName, style))
        {
            // use custom font name
            fontFamily = new FontFamily(options.FontName);
        }
        else
        {
            // try to resolve custom font
            FontFamily cachedFontFamily;
            if (TryResolveFont(options.FontName, fontSources, privateFontCollection, out cachedFontFamily))
            {
                fontFamily = cachedFontFamily;
            }
            else
            {
                using (Font defaultFont = SystemFonts.DefaultFont)
                {
                    fontFamily = defaultFont.FontFamily;
                }
            }
        }

        // The size is in pixels, not points.
        return new Font(fontFamily, size, style, GraphicsUnit.Pixel);
    }

    private static bool IsFontInstalled(string fontName, FontStyle fontStyle)
    {
        var exists = false;
        try
        {
            // GDI+ substitutes another family for an unknown name instead of failing, so only a
            // matching Name proves the font is installed. Any exception also counts as not
            // installed.
            using (var font = new Font(fontName, 1f, fontStyle))
            {
                exists = string.Compare(fontName, font.Name, StringComparison.InvariantCultureIgnoreCase) == 0;
            }
        }
        catch { }
        return exists;
    }

    private static bool TryResolveFont(string font, System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, PrivateFontCollection privateFontCollection, out FontFamily fontFamily)
    {
        // font sources must be initialized before collection because they may get non-embedded fonts
        LoadFontSources(fontSources, privateFontCollection);
        return TryGetFontFamily(font, privateFontCollection, out fontFamily);
    }

    private static void LoadFontSources(System.Collections.Generic.IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources, PrivateFontCollection privateFontCollection)
    {
        foreach (var fontSource in fontSources)
        {
            // Only folder sources are loaded here; every other kind of font source is skipped.
            var folder = fontSource as GalnoRas.Viewer.Fonts.FolderFontSource;
            if (folder != null)
            {
                var searchOption = folder.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.AllFolders
                    ? System.IO.SearchOption.AllDirectories
                    : System.IO.SearchOption.TopDirectoryOnly;

                // Only .ttf files are picked up, and this runs on every TryResolveFont call for
                // the collection that is passed in.
                foreach (var file in Directory.GetFiles(folder.FolderPath, "*.ttf", searchOption))
                    privateFontCollection.AddFontFile(file);
            }
        }
    }

    private sealed class FontNameHolder
    {
        public string FontName;
    }
}
