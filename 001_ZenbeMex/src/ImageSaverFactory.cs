/*
 * Picks the saver that renders a set of pages to images, based on the page layout kind in the save
 * options. CreateImageSaver wraps the options' page set, the document and the context into a
 * PageSetCollection. It then hands off to CreateImageSaverForPages, which switches on the layout
 * kind.
 */
using System;
using System.Collections.Generic;

using ZenbeMex.Saving;

internal static class ImageSaverFactory
{
    internal static MultiPageLayoutBase CreateImageSaver(ImageSaveOptions saveOptions, SaveContext doc, LayoutOptions2 context)
    {
        ArgumentGuard.byjl(saveOptions, "saveOptions");
        ArgumentGuard.byjl(doc, "doc");
        ArgumentGuard.byjl(context, "context");

        return CreateImageSaverForPages(saveOptions, new PageSetCollection(saveOptions.PageSet, doc, context));
    }

    internal static MultiPageLayoutBase CreateImageSaverForPages(ImageSaveOptions saveOptions, IReadOnlyCollection<LayoutItem2> pages)
    {
        ArgumentGuard.byjl(pages, "pages");
        ArgumentGuard.byjl(saveOptions, "saveOptions");

        // Checked before the switch so a missing layout gives this message instead of a null
        // dereference when fiej is called on it.
        if (saveOptions.PageLayout == null)
            throw new ArgumentException("PageLayout must be specified in image save options.");

        // Every saver gets the same three inputs: the layout, the result of ficu, and the pages.
        // SinglePage and Frames both map to FixedPageSaver.
        switch (saveOptions.PageLayout.fiej())
        {
            case PageLayoutKind.SinglePage:
                return new FixedPageSaver(saveOptions.PageLayout, saveOptions.ficu(), pages);
            case PageLayoutKind.TopDown:
                return new ContinuousPageSaver(saveOptions.PageLayout, saveOptions.ficu(), pages);
            case PageLayoutKind.Tile:
                return new GridPageSaver(saveOptions.PageLayout, saveOptions.ficu(), pages);
            case PageLayoutKind.Monitor:
                return new MultiPageLayoutCalculator(saveOptions.PageLayout, saveOptions.ficu(), pages);
            case PageLayoutKind.Frames:
                return new FixedPageSaver(saveOptions.PageLayout, saveOptions.ficu(), pages);
            // Any kind not listed above ends here with ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException("saveOptions.PageLayout.Layout", "Value must be from the PageLayout enumeration.");
        }
    }
}
