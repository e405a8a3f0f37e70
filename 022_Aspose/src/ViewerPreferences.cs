/*
 * Holds viewer settings for a PDF document (six flags, four page box choices and a page mode) and
 * writes them as one dictionary through ApplyTo. Only values that differ from their defaults are
 * written, so a fresh instance produces an empty dictionary.
 */
using System;

/// <summary>
/// Viewer preferences of a PDF document.
/// </summary>
internal sealed class ViewerPreferences : AdjustmentLayerBase
{
    /// <summary>
    /// Every box field starts at CropBox and the page mode at UseNone; ApplyTo compares against
    /// these same values to decide what to skip.
    /// </summary>
    private static readonly PdfPageBox DefaultBox = PdfPageBox.CropBox;
    private static readonly PdfPageMode DefaultPageMode = PdfPageMode.UseNone;

    /// <summary>
    /// Set only through HasPageMode(bool). PageMode(value) does not set it, so a page mode is
    /// written only once both are set.
    /// </summary>
    private bool hasPageMode;
    private bool hideToolbar;
    private bool hideMenubar;
    private bool hideWindowUi;
    private bool fitWindow;
    private bool centerWindow;
    private bool displayDocTitle;
    private PdfPageBox cropBox = DefaultBox;
    private PdfPageBox bleedBox = DefaultBox;
    private PdfPageBox trimBox = DefaultBox;
    private PdfPageBox artBox = DefaultBox;
    private PdfPageMode pageMode = DefaultPageMode;

    internal ViewerPreferences(RenderContext3 context) : base(context)
    {
    }

    public bool DisplayDocTitle()
    {
        return displayDocTitle;
    }

    public void DisplayDocTitle(bool value)
    {
        displayDocTitle = value;
    }

    public bool CenterWindow()
    {
        return centerWindow;
    }

    public void CenterWindow(bool value)
    {
        centerWindow = value;
    }

    public bool FitWindow()
    {
        return fitWindow;
    }

    public void FitWindow(bool value)
    {
        fitWindow = value;
    }

    public bool HideWindowUi()
    {
        return hideWindowUi;
    }

    public void HideWindowUi(bool value)
    {
        hideWindowUi = value;
    }

    public bool HideMenubar()
    {
        return hideMenubar;
    }

    public void HideMenubar(bool value)
    {
        hideMenubar = value;
    }

    public bool HideToolbar()
    {
        return hideToolbar;
    }

    public void HideToolbar(bool value)
    {
        hideToolbar = value;
    }

    public PdfPageMode PageMode()
    {
        return pageMode;
    }

    public void PageMode(PdfPageMode value)
    {
        // Only UseNone, UseOutlines, UseThumbs and UseOC are accepted; any other value throws and
        // the current mode stays.
        switch (value)
        {
            case PdfPageMode.UseNone:
            case PdfPageMode.UseOutlines:
            case PdfPageMode.UseThumbs:
            case PdfPageMode.UseOC:
                pageMode = value;
                return;
            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109717464));
        }
    }

    internal bool HasPageMode()
    {
        return hasPageMode;
    }

    internal void HasPageMode(bool value)
    {
        hasPageMode = value;
    }

    public PdfPageBox ArtBox()
    {
        return artBox;
    }

    public void ArtBox(PdfPageBox value)
    {
        artBox = value;
    }

    public PdfPageBox TrimBox()
    {
        return trimBox;
    }

    public void TrimBox(PdfPageBox value)
    {
        trimBox = value;
    }

    public PdfPageBox BleedBox()
    {
        return bleedBox;
    }

    public void BleedBox(PdfPageBox value)
    {
        bleedBox = value;
    }

    public PdfPageBox CropBox()
    {
        return cropBox;
    }

    public void CropBox(PdfPageBox value)
    {
        cropBox = value;
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        // The writer first registers this object, then opens the dictionary. Entries follow in a
        // fixed order, then the dictionary is closed and the writer finished.
        writer.AddEntry(this);
        writer.WriteOpen();
        // Each box entry is written as a name from PdfNameTables only when it differs from
        // CropBox, so setting a box back to CropBox removes its entry.
        if (cropBox != DefaultBox)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109717274), PdfNameTables.GetPdfName(cropBox));
        }

        if (bleedBox != DefaultBox)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109717259), PdfNameTables.GetPdfName(bleedBox));
        }

        if (trimBox != DefaultBox)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109717304), PdfNameTables.GetPdfName(trimBox));
        }

        if (artBox != DefaultBox)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109717288), PdfNameTables.GetPdfName(artBox));
        }

        // With hasPageMode true and the mode UseThumbs, one entry is written; with the mode
        // UseNone, nothing is written even when hasPageMode is set.
        if (hasPageMode && pageMode != DefaultPageMode)
        {
            writer.WriteNamedValue(StringTable.DecodeString(2109717336), PdfNameTables.GetPdfName(pageMode));
        }

        // Flags are written only when true, always with the value true, so a false flag leaves no
        // entry. Setting just HideToolbar and FitWindow yields exactly two boolean entries.
        if (hideToolbar)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717365), hideToolbar);
        }

        if (hideMenubar)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717356), hideMenubar);
        }

        if (hideWindowUi)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717120), hideWindowUi);
        }

        if (fitWindow)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717169), fitWindow);
        }

        if (centerWindow)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717157), centerWindow);
        }

        if (displayDocTitle)
        {
            writer.WriteNamedBool(StringTable.DecodeString(2109717208), displayDocTitle);
        }

        writer.WriteClose();
        writer.Finish();
    }
}
