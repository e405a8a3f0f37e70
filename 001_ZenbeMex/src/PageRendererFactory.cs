/*
 * Chooses a page renderer from the kind of page layout in the image save options.
 * CreateRendererFromSources checks its inputs and wraps the options' page set, the layout tracker
 * and the rendering state in a PageCollection. It then hands off to CreatePageRenderer, which can
 * also be called directly with any ready-made page collection.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Saving;

internal static class PageRendererFactory
{
    internal static Renderer CreateRendererFromSources(ImageSaveOptions saveOptions, NodeLayoutTracker layoutTracker, RenderingState renderingState)
    {
        ArgumentGuard.Require(saveOptions, StringTable2.Lookup(-2076261099));
        ArgumentGuard.Require(layoutTracker, StringTable2.Lookup(-2076261811));
        ArgumentGuard.Require(renderingState, StringTable2.Lookup(-2076261776));

        return CreatePageRenderer(saveOptions, new PageCollection(saveOptions.PageSet, layoutTracker, renderingState));
    }

    internal static Renderer CreatePageRenderer(ImageSaveOptions saveOptions, IReadOnlyCollection<BlockData> pages)
    {
        ArgumentGuard.Require(pages, StringTable2.Lookup(-2076261061));
        ArgumentGuard.Require(saveOptions, StringTable2.Lookup(-2076261099));

        // A missing page layout is rejected before the switch, because every renderer is
        // constructed with it.
        if (saveOptions.PageLayout == null)
            throw new ArgumentException(StringTable2.Lookup(-2076261068));

        switch (saveOptions.PageLayout.GetLayoutKind())
        {
            // Vertical and Horizontal both use MultiPageMetafileLayout; any kind not listed throws
            // ArgumentOutOfRangeException.
            case PageLayoutKind.Vertical:
                return new MultiPageMetafileLayout(saveOptions.PageLayout, saveOptions.GetHooks(), pages);
            case PageLayoutKind.TwoPage:
                return new TwoPageRenderer(saveOptions.PageLayout, saveOptions.GetHooks(), pages);
            case PageLayoutKind.Grid:
                return new GridRenderer(saveOptions.PageLayout, saveOptions.GetHooks(), pages);
            case PageLayoutKind.Flow:
                return new FlowRenderer(saveOptions.PageLayout, saveOptions.GetHooks(), pages);
            case PageLayoutKind.Horizontal:
                return new MultiPageMetafileLayout(saveOptions.PageLayout, saveOptions.GetHooks(), pages);
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076261042), StringTable2.Lookup(-2076261012));
        }
    }
}
