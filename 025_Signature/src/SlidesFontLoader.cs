/*
 * Registers one list of font folders with four font back ends in turn: the DraneZo.Text
 * repository, ZenbeMex font settings, Aspose.Cells and Aspose.Slides. A null or empty list returns
 * at once and changes nothing.
 */
using System.Collections;
using System.Collections.Generic;

internal static class SlidesFontLoader
{
    public static void LoadFonts(List<string> folders)
    {
        if (folders == null || folders.Count <= 0)
        {
            return;
        }
        SlidesFontLoader.AddPdfFontFolders(folders);
        SlidesFontLoader.AddWordsFontFolders(folders);
        SlidesFontLoader.AddCellsFontFolders(folders);
        SlidesFontLoader.AddSlidesFontFolders(folders);
    }

    private static void AddPdfFontFolders(List<string> folders)
    {
        foreach (string folderPath in folders)
        {
            // Each folder becomes its own FolderFontSource in the shared repository.
            DraneZo.Text.FontRepository.Sources.Add(new DraneZo.Text.FolderFontSource(folderPath));
        }
    }

    private static void AddWordsFontFolders(List<string> folders)
    {
        ZenbeMex.Fonts.FontSettings fontSettings = ZenbeMex.Fonts.FontSettings.DefaultInstance;
        // Starts from the current sources so the folders are appended; SetFontsSources takes the
        // whole array.
        ArrayList arrayLists = new ArrayList(fontSettings.GetFontsSources());
        foreach (string str in folders)
        {
            arrayLists.Add(new ZenbeMex.Fonts.FolderFontSource(str, true));
        }
        // Converted to a typed array, as SetFontsSources expects FontSourceBase[].
        ZenbeMex.Fonts.FontSourceBase[] array = (ZenbeMex.Fonts.FontSourceBase[])arrayLists.ToArray(typeof(ZenbeMex.Fonts.FontSourceBase));
        fontSettings.SetFontsSources(array);
    }

    private static void AddCellsFontFolders(List<string> folders)
    {
        Aspose.Cells.FontConfigs.SetFontFolders(folders.ToArray(), true);
    }

    private static void AddSlidesFontFolders(List<string> folders)
    {
        Aspose.Slides.FontsLoader.LoadExternalFonts(folders.ToArray());
    }
}
