/*
 * Presents a list of DWF pages as one image. Width, Height and Depth read the main extents of a
 * lazily built PageBoundsCalculator. The content-size methods read its alternate extents and
 * rebuild it with true when those are missing. Page mutators forward to the page at an index and
 * then call RefreshPages, which updates every page and replaces the cached bounds. Layers are
 * merged across pages by name, and saving is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;
using ZenviNor.FileFormats.Dwf;
using ZenviNor.FileFormats.Dwf.Whip;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class DwfImage2 : ZenviNor.Image {
    /// <summary>
    /// The list is stored by reference, so ReleaseContents clears the caller's list too.
    /// </summary>
    private readonly System.Collections.Generic.List<ZenviNor.FileFormats.Dwf.DwfPage> pages;
    /// <summary>
    /// Null until a size getter, a content method or RefreshPages creates it; all of them then
    /// reuse whichever calculator is cached.
    /// </summary>
    private PageBoundsCalculator bounds;

    internal DwfImage2(System.Collections.Generic.List<ZenviNor.FileFormats.Dwf.DwfPage> pages) {
        this.pages = pages;
    }

    public ZenviNor.FileFormats.Dwf.DwfPage[] GetPages() {
        return pages.ToArray();
    }

    public override ZenviNor.ImageOptions.UnitType UnitType {
        get {
            // Uses the first page's unit; with no pages, indexing the empty array throws
            // IndexOutOfRangeException.
            return GetPages()[0].UnitType;
        }
    }

    public ZenviNor.FileFormats.Dwf.DwfLayersList GetLayers() {
        ZenviNor.FileFormats.Dwf.DwfLayersList layers = new ZenviNor.FileFormats.Dwf.DwfLayersList(new System.Collections.Generic.List<ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLayer>());
        foreach (ZenviNor.FileFormats.Dwf.DwfPage page in pages) {
            if (page.Layers == null) {
                continue;
            }
            foreach (ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipLayer layer in page.Layers) {
                // Names are compared by their ASCII string, so a later page's layer with a name
                // already seen is dropped and the earliest one is kept.
                if (!layers.GetLayersNames().Contains(layer.Name.AsciiString)) {
                    layers.Add(layer);
                }
            }
        }

        return layers;
    }

    public override bool IsCached {
        get {
            return true;
        }
    }

    public override int Width {
        get {
            if (bounds == null) {
                bounds = new PageBoundsCalculator(this, false);
            }

            // The cast truncates, e.g. extents 0.5 to 10.9 give 10.4, reported as 10.
            return (int)(bounds.GetMax().X - bounds.GetMin().X);
        }
    }

    public override int Height {
        get {
            if (bounds == null) {
                bounds = new PageBoundsCalculator(this, false);
            }

            return (int)(bounds.GetMax().Y - bounds.GetMin().Y);
        }
    }

    public override int Depth {
        get {
            if (bounds == null) {
                bounds = new PageBoundsCalculator(this, false);
            }

            return (int)(bounds.GetMax().Z - bounds.GetMin().Z);
        }
    }

    internal int GetContentWidth() {
        // Rebuilds with true when nothing is cached or the cached calculator lacks either
        // alternate extent.
        if (bounds == null || bounds.GetAltMax() == null || bounds.GetAltMin() == null) {
            bounds = new PageBoundsCalculator(this, true);
        }

        return (int)(bounds.GetAltMax().X - bounds.GetAltMin().X);
    }

    internal int GetContentHeight() {
        if (bounds == null || bounds.GetAltMax() == null || bounds.GetAltMin() == null) {
            bounds = new PageBoundsCalculator(this, true);
        }

        return (int)(bounds.GetAltMax().Y - bounds.GetAltMin().Y);
    }

    internal int GetContentDepth() {
        if (bounds == null || bounds.GetAltMax() == null || bounds.GetAltMin() == null) {
            bounds = new PageBoundsCalculator(this, true);
        }

        return (int)(bounds.GetAltMax().Z - bounds.GetAltMin().Z);
    }

    public void AddDrawable(int pageIndex, ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable drawable) {
        // An index at or past the page count is ignored; otherwise the page changes and all pages
        // and bounds are refreshed.
        if (pages.Count > pageIndex) {
            pages[pageIndex].fuoq(drawable);
            RefreshPages(true);
        }
    }

    public void SetPageFlag(int pageIndex, int flag) {
        if (pages.Count > pageIndex) {
            pages[pageIndex].fuor(flag);
            RefreshPages(true);
        }
    }

    public int GetPageLayerCount(int pageIndex) {
        if (pages.Count > pageIndex) {
            return pages[pageIndex].fuos();
        }

        // An out-of-range index reports zero rather than throwing.
        return 0;
    }

    public override void CacheData() {
    }

    public void RefreshPages(bool contentOnly) {
        // Iterates over a snapshot array of the pages.
        foreach (ZenviNor.FileFormats.Dwf.DwfPage page in GetPages()) {
            page.fuou(contentOnly);
        }

        // Replaces the cached bounds so every size getter sees the refreshed pages.
        bounds = new PageBoundsCalculator(this, contentOnly);
    }

    protected override void SaveData(System.IO.Stream stream) {
        throw new System.NotSupportedException();
    }

    protected override void ReleaseContents() {
        // Base cleanup runs before the page list is cleared.
        base.ReleaseContents();
        if (pages != null) {
            pages.Clear();
        }
    }
}
