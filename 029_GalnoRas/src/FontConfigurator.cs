/*
 * Holds one shared list of font sources. For a given file type, it copies the folder-based ones
 * into the global font settings of the rendering library that handles that type. ApplyFontsLogged
 * filters the list, and ApplyFolderSources picks one library by the type's extension key. Each
 * Apply method then records in its own flag that the library has been changed, and returns early
 * while that flag is set. The matching Reset methods restore a library only when its flag is set
 * and then clear the flag; ResetAll runs them all before emptying the source list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Fonts;
using GalnoRas.Viewer.Logging;
using ASCell = Aspose.Cells;
using ASDiagram = Aspose.Diagram;
using ASImage = SelneNo;
using ASPdf = DraneZo;
using ASPsd = Aspose.PSD;
using ASSlide = Aspose.Slides;
using ASWords = ZenbeMex;

internal sealed partial class FontConfigurator {
    /// <summary>
    /// Set once a library's global settings carry the custom folders. While it is set, further
    /// Apply calls for that library do nothing, so changes to FontSources are not seen until the
    /// matching Reset clears it.
    /// </summary>
    private bool pdfFontsApplied;
    private bool wordsFontsApplied;
    private bool cellsFontsApplied;
    private bool slidesFontsApplied;
    private bool imagingFontsApplied;
    /// <summary>
    /// Number of entries the PDF font repository held just before ApplyPdfFonts appended its
    /// folders. ResetPdfFonts removes only entries beyond this count.
    /// </summary>
    private int pdfSourceCount;

    /// <summary>
    /// Single shared instance; the library settings it changes are process-wide rather than per
    /// instance.
    /// </summary>
    public static readonly FontConfigurator Instance = new FontConfigurator();

    /// <summary>
    /// Only entries that are FolderFontSource instances are used when fonts are applied; other
    /// source kinds are ignored.
    /// </summary>
    public List<IFontSource> FontSources = new List<IFontSource>();

    /// <summary>
    /// Copies the sequence into a new list. No library settings are touched here, so libraries
    /// already applied keep their previous folders until they are reset.
    /// </summary>
    public void ReplaceSources(IEnumerable<IFontSource> sources) {
        this.FontSources = new List<IFontSource>(sources);
    }

    public void ApplyFontsFor(FileType fileType) {
        ApplyFontsLogged(fileType, NullLogger.Instance);
    }

    public void ApplyFontsLogged(FileType fileType, ILogger logger) {
        // With no folder sources, nothing is logged and no library is changed.
        List<FolderFontSource> folderSources = CollectFolderSources();

        if (folderSources.Count > 0) {
            logger.Trace("Adding custom font directories to font sources for '"
                + fileType.FileFormat + "' files...");

            ApplyFolderSources(fileType, folderSources);
        }
    }

    private void ApplyFolderSources(FileType fileType, List<FolderFontSource> folderSources) {
        // Keys 1 to 5 each select one library; any other key leaves all settings as they are.
        switch (ViewerFileTypes.GetExtensionKey(fileType)) {
            case 2:

                ApplyPdfFonts(folderSources);

                break;
            case 1:

                ApplyWordsFonts(folderSources);

                break;
            case 4:

                ApplyCellsFonts(folderSources);

                break;
            case 3:

                ApplySlidesFonts(folderSources);

                break;
            case 5:

                ApplyImagingFonts(folderSources);

                break;
            default:
                break;
        }
    }

    public void ResetAll() {
        ResetCellsFonts();
        ResetPdfFonts();
        ResetWordsFonts();
        ResetSlidesFonts();
        ResetImagingFonts();

        FontSources.Clear();
    }

    /// <summary>
    /// Returns the root first, then every directory below it at any depth. Directory.GetDirectories
    /// throws if the root does not exist.
    /// </summary>
    private IEnumerable<string> GetDirectoryTree(string rootFolder) {
        List<string> folders = new List<string> {
            rootFolder
        };

        foreach (string folder in Directory.GetDirectories(rootFolder, "*", System.IO.SearchOption.AllDirectories))
            folders.Add(folder);

        return folders;
    }

    private void ApplyImagingFonts(List<FolderFontSource> folderSources) {
        if (imagingFontsApplied) {
            return;
        }

        // Both image libraries get their default folders first, then the custom folders expanded
        // by each source's search option. UpdateFonts follows each SetFontsFolders call so the new
        // list is used.
        List<string> imagingFolders = new List<string>();

        imagingFolders.AddRange(ASImage.FontSettings.GetDefaultFontsFolders());
        imagingFolders.AddRange(GetFolderPaths(folderSources));

        ASImage.FontSettings.SetFontsFolders(imagingFolders.ToArray(), true);
        ASImage.FontSettings.UpdateFonts();

        List<string> psdFolders = new List<string>();

        psdFolders.AddRange(ASPsd.FontSettings.GetDefaultFontsFolders());
        psdFolders.AddRange(GetFolderPaths(folderSources));

        ASPsd.FontSettings.SetFontsFolders(psdFolders.ToArray(), true);
        ASPsd.FontSettings.UpdateFonts();

        imagingFontsApplied = true;
    }

    private void ApplyPdfFonts(List<FolderFontSource> folderSources) {
        if (pdfFontsApplied) {
            return;
        }

        pdfSourceCount = ASPdf.Text.FontRepository.Sources.Count;

        // Each source adds one repository entry for its path; the search option is not consulted
        // here.
        foreach (FolderFontSource folderSource in folderSources) {
            ASPdf.Text.FontRepository.Sources.Add(
                new ASPdf.Text.FolderFontSource(folderSource.FolderPath));
        }

        pdfFontsApplied = true;
    }

    private void ApplyWordsFonts(List<FolderFontSource> folderSources) {
        if (wordsFontsApplied) {
            return;
        }

        // Starts from the sources reported by a newly created FontSettings. It then appends one
        // folder source per custom folder, carrying that folder's subfolder flag.
        ArrayList sources =
            new ArrayList(
                new ASWords.Fonts.FontSettings().GetFontsSources());

        foreach (FolderFontSource folderSource in folderSources) {
            sources.Add(new ZenbeMex.Fonts.FolderFontSource(folderSource.FolderPath, folderSource.IncludesSubfolders()));
        }

        // ArrayList.ToArray with the element type yields an array that can be cast to
        // FontSourceBase[].
        ASWords.Fonts.FontSourceBase[] fontSources =
            (ASWords.Fonts.FontSourceBase[])
            sources.ToArray(typeof(ASWords.Fonts.FontSourceBase));

        ASWords.Fonts.FontSettings.DefaultInstance.SetFontsSources(fontSources);

        wordsFontsApplied = true;
    }

    private void ApplySlidesFonts(List<FolderFontSource> folderSources) {
        if (slidesFontsApplied) {
            return;
        }

        // Passes all expanded folder paths in one call.
        ASSlide.FontsLoader.LoadExternalFonts(GetFolderPaths(folderSources).ToArray());

        slidesFontsApplied = true;
    }

    /// <summary>
    /// Public, unlike the other reset methods. It puts both image libraries back on their default
    /// folders only if custom folders were applied.
    /// </summary>
    public void ResetImagingFonts() {
        if (imagingFontsApplied) {
            ASImage.FontSettings.SetFontsFolders(
                ASImage.FontSettings.GetDefaultFontsFolders(), true);
            ASImage.FontSettings.UpdateFonts();

            ASPsd.FontSettings.SetFontsFolders(
                ASPsd.FontSettings.GetDefaultFontsFolders(), true);
            ASPsd.FontSettings.UpdateFonts();

            imagingFontsApplied = false;
        }
    }

    private void ResetPdfFonts() {
        if (pdfFontsApplied) {
            // Walks from the end of the repository downward, removing entries past the count
            // recorded when the folders were added, so the earlier sources stay.
            for (int index = ASPdf.Text.FontRepository.Sources.Count;
                index > pdfSourceCount;
                index--) {
                ASPdf.Text.FontRepository.Sources.Remove(
                    ASPdf.Text.FontRepository.Sources[index]);
            }

            pdfFontsApplied = false;
        }
    }

    private void ResetWordsFonts() {
        if (wordsFontsApplied) {
            // Gives DefaultInstance the sources of a fresh FontSettings, dropping the folders
            // added by ApplyWordsFonts.
            ASWords.Fonts.FontSettings defaultSettings = new ASWords.Fonts.FontSettings();
            ASWords.Fonts.FontSettings.DefaultInstance
                .SetFontsSources(defaultSettings.GetFontsSources());

            wordsFontsApplied = false;
        }
    }

    private void ResetCellsFonts() {
        if (cellsFontsApplied) {
            // An empty folder array replaces any custom folders.
            ASCell.FontConfigs.SetFontFolders(new string[0], false);

            cellsFontsApplied = false;
        }
    }

    private void ResetSlidesFonts() {
        if (slidesFontsApplied) {
            ASSlide.FontsLoader.ClearCache();

            slidesFontsApplied = false;
        }
    }

    private List<FolderFontSource> CollectFolderSources() {
        List<FolderFontSource> folderSources = new List<FolderFontSource>();

        // Keeps the order of FontSources and skips any source that is not a FolderFontSource.
        foreach (IFontSource source in FontSources) {
            FolderFontSource folderSource = source as FolderFontSource;
            
            if (folderSource != null) {
                folderSources.Add(folderSource);
            }
        }

        return folderSources;
    }

    private List<string> GetFolderPaths(List<FolderFontSource> folderSources) {
        List<string> paths = new List<string>();

        foreach (FolderFontSource folderSource in folderSources) {
            // TopFolderOnly contributes just the folder, and AllFolders the folder plus its whole
            // subtree. For example, a root with a child that holds a grandchild gives three paths.
            // Any other option contributes nothing.
            if (folderSource.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.TopFolderOnly) {
                paths.Add(folderSource.FolderPath);
            } else if (folderSource.SearchOption == GalnoRas.Viewer.Fonts.SearchOption.AllFolders) {
                paths.AddRange(GetDirectoryTree(folderSource.FolderPath));
            }
        }

        return paths;
    }
}
