/*
 * Applies page size, orientation and margin options to a document through a DocumentBuilder. Two
 * separate passes then auto-fit every table to the window and shrink oversized shapes to the first
 * section's printable area. Each option group is read only if the options object implements the
 * matching interface, so a caller can pass any QuavaLioptions and only the supported settings
 * change. Failures in the table and shape passes are swallowed per node, so one bad node does not
 * stop the rest.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using GalnoRas.Conversion.Options.Convert;

internal static class DocumentPageSetup
{
    /// <summary>
    /// Maps option page sizes one to one onto the layout library's paper sizes; ApplyPageOptions
    /// uses A4 for any size missing from this map.
    /// </summary>
    private static readonly IDictionary<PageSize, PaperSize> PageSizeMap = new Dictionary<PageSize, PaperSize>
    {
        { PageSize.A3, PaperSize.A3 },
        { PageSize.A4, PaperSize.A4 },
        { PageSize.A5, PaperSize.A5 },
        { PageSize.B4, PaperSize.B4 },
        { PageSize.B5, PaperSize.B5 },
        { PageSize.Custom, PaperSize.Custom },
        { PageSize.EnvelopeDL, PaperSize.EnvelopeDL },
        { PageSize.Executive, PaperSize.Executive },
        { PageSize.Folio, PaperSize.Folio },
        { PageSize.Ledger, PaperSize.Ledger },
        { PageSize.Legal, PaperSize.Legal },
        { PageSize.Letter, PaperSize.Letter },
        { PageSize.Paper10x14, PaperSize.Paper10x14 },
        { PageSize.Paper11x17, PaperSize.Paper11x17 },
        { PageSize.Quarto, PaperSize.Quarto },
        { PageSize.Statement, PaperSize.Statement },
        { PageSize.Tabloid, PaperSize.Tabloid }
    };

    public static void ApplyPageOptions(Document document, QuavaLioptions options)
    {
        DocumentBuilder builder = new DocumentBuilder(document);
        IPageSizeQuavaLioptions sizeOptions = options as IPageSizeQuavaLioptions;
        if (sizeOptions != null)
        {
            PageSize pageSize = sizeOptions.PageSize;
            // Unset leaves the document's existing paper size alone.
            if (pageSize != null && pageSize != PageSize.Unset)
            {
                PaperSize paperSize;
                builder.PageSetup.PaperSize = PageSizeMap.TryGetValue(sizeOptions.PageSize, out paperSize) ? paperSize : PaperSize.A4;
                if (sizeOptions.PageSize == PageSize.Custom)
                {
                    // For Custom, the paper size is set first and then overwritten with explicit
                    // dimensions built from PageWidth and PageHeight.
                    PageSize customSize = PageSize.Create(sizeOptions.PageWidth, sizeOptions.PageHeight);
                    builder.PageSetup.PageWidth = customSize.GetWidth();
                    builder.PageSetup.PageHeight = customSize.GetHeight();
                }
            }
        }

        IPageOrientationQuavaLioptions orientationOptions = options as IPageOrientationQuavaLioptions;
        if (orientationOptions != null && orientationOptions.PageOrientation != PageOrientation.Default)
        {
            // Default keeps the current orientation; every other value except Landscape becomes
            // Portrait.
            builder.PageSetup.Orientation = orientationOptions.PageOrientation == PageOrientation.Landscape ? Orientation.Landscape : Orientation.Portrait;
        }

        IPageMarginQuavaLioptions marginOptions = options as IPageMarginQuavaLioptions;
        if (marginOptions != null)
        {
            // Each margin is nullable and is only set when it has a value, so sides left unset
            // keep the document's current margins.
            if (marginOptions.MarginLeft.HasValue)
            {
                builder.PageSetup.LeftMargin = marginOptions.MarginLeft.Value;
            }

            if (marginOptions.MarginRight.HasValue)
            {
                builder.PageSetup.RightMargin = marginOptions.MarginRight.Value;
            }

            if (marginOptions.MarginTop.HasValue)
            {
                builder.PageSetup.TopMargin = marginOptions.MarginTop.Value;
            }

            if (marginOptions.MarginBottom.HasValue)
            {
                builder.PageSetup.BottomMargin = marginOptions.MarginBottom.Value;
            }
        }
    }

    public static void AutoFitTables(Document document)
    {
        foreach (Table table in document.GetChildNodes(NodeType.Table, true))
        {
            try
            {
                table.AutoFit(AutoFitBehavior.AutoFitToWindow);
            }
            catch
            {
            }
        }
    }

    public static void FitShapesToPage(Document document)
    {
        foreach (Node node in document.GetChildNodes(NodeType.Shape, true))
        {
            try
            {
                Shape shape = (Shape)node;
                // The aspect ratio is locked before resizing, but width and height are still
                // clamped separately below.
                shape.AspectRatioLocked = true;
                // The limits come from the first section only and are recomputed for each shape;
                // for example, a 612-wide page with 72 margins on each side gives maxWidth 468, so
                // a 500-wide shape becomes 468.
                double maxWidth = document.FirstSection.PageSetup.PageWidth - (document.FirstSection.PageSetup.LeftMargin + document.FirstSection.PageSetup.RightMargin);
                double maxHeight = document.FirstSection.PageSetup.PageHeight - (document.FirstSection.PageSetup.TopMargin + document.FirstSection.PageSetup.BottomMargin);
                if (shape.Width > maxWidth)
                {
                    shape.Width = maxWidth;
                }

                if (shape.Height > maxHeight)
                {
                    shape.Height = maxHeight;
                }
            }
            catch
            {
            }
        }
    }
}
