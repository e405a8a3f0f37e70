/*
 * Leaves the document untouched unless the options are PDF options carrying some layout setting;
 * otherwise each page is resized first and then given margins, so the margins apply to the resized
 * page.
 */
using System;
using System.Threading;
using GalnoRas.Conversion.Options.Convert;
using Page = DraneZo.Page;

/// <summary>
/// Applies page size, orientation and margins from PdfQuavaLioptions to every page of the document.
/// </summary>
internal sealed class PdfPageLayoutApplier : IConvertProcessor
{
    public IConvertibleDocument Process(
        IConvertibleDocument document,
        QuavaLioptions options,
        CancellationToken token = default)
    {
        var pdfOptions = options as PdfQuavaLioptions;
        if (pdfOptions == null)
        {
            return document;
        }

        if (!HasLayoutOptions(pdfOptions))
        {
            return document;
        }

        foreach (Page page in ((PdfPageStamper)document).brsy().Pages)
        {
            ApplyPageSize(page, pdfOptions);
            ApplyMargins(page, pdfOptions);
        }

        return document;
    }

    private bool HasLayoutOptions(PdfQuavaLioptions options)
    {
        if (PageSizeExtensions.GetPageWidth(options) == 0d
            && PageSizeExtensions.GetPageHeight(options) == 0d
            && !options.MarginTop.HasValue
            && !options.MarginBottom.HasValue
            && !options.MarginLeft.HasValue
            && !options.MarginRight.HasValue
            && options.PageOrientation == PageOrientation.Default)
        {
            // With no size, margin or orientation set, only a named page size still counts as a
            // layout request.
            return options.PageSize != PageSize.Unset;
        }

        return true;
    }

    private void ApplyPageSize(Page page, PdfQuavaLioptions options)
    {
        double width = PageSizeExtensions.GetPageWidth(options);
        double height = PageSizeExtensions.GetPageHeight(options);
        double pageWidth = page.MediaBox.Width;
        double pageHeight = page.MediaBox.Height;
        PageOrientation orientation = options.PageOrientation;

        // A requested dimension of zero means keep the page's own; sizes are compared after
        // truncating to int, so 595.2 and 595.8 count as equal.
        bool keepSize = (width == 0d || (int)width == (int)pageWidth)
                        && (height == 0d || (int)height == (int)pageHeight);
        if (keepSize && orientation == PageOrientation.Default)
        {
            return;
        }

        // Default orientation follows the page's current shape: an 842 by 595 page counts as
        // landscape, a 595 by 842 page as portrait.
        bool landscape = orientation == PageOrientation.Landscape
                         || orientation == PageOrientation.Default && pageWidth > pageHeight;

        double newWidth;
        double newHeight;
        // Each branch below only orders a pair so that the longer side matches the orientation,
        // using the page's own sizes when they are kept and the requested ones otherwise; a
        // portrait request of 842 by 595 yields 595 by 842.
        if (keepSize)
        {
            if (landscape)
            {
                newWidth = Math.Max(pageWidth, pageHeight);
                newHeight = Math.Min(pageWidth, pageHeight);
            }
            else
            {
                newWidth = Math.Min(pageWidth, pageHeight);
                newHeight = Math.Max(pageWidth, pageHeight);
            }
        }
        else if (landscape)
        {
            newWidth = Math.Max(width, height);
            newHeight = Math.Min(width, height);
        }
        else
        {
            newWidth = Math.Min(width, height);
            newHeight = Math.Max(width, height);
        }

        page.SetPageSize(newWidth, newHeight);

        DraneZo.Rectangle box = page.MediaBox;
        // The other boxes are reset to the new media box, so none keeps the old page bounds.
        page.CropBox = box;
        page.TrimBox = box;
        page.ArtBox = box;
        page.BleedBox = box;

        // The landscape flag changes only for an explicit orientation; Default leaves it as it
        // was.
        page.PageInfo.IsLandscape = orientation != PageOrientation.Default
            ? orientation == PageOrientation.Landscape
            : page.PageInfo.IsLandscape;
    }

    private void ApplyMargins(Page page, PdfQuavaLioptions options)
    {
        // An unset margin falls back to the page's current one, so setting only MarginTop to 20
        // changes the top and keeps the other three.
        double top = options?.MarginTop ?? page.PageInfo.Margin.Top;
        double bottom = options?.MarginBottom ?? page.PageInfo.Margin.Bottom;
        double left = options?.MarginLeft ?? page.PageInfo.Margin.Left;
        double right = options?.MarginRight ?? page.PageInfo.Margin.Right;

        page.PageInfo.Margin = new DraneZo.MarginInfo(left, bottom, right, top);
    }
}
