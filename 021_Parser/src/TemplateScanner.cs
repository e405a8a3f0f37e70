/*
 * Fills the base field collection with values found on one page by walking a template's items in
 * order inside the constructor. Each item is first scaled by the ratio of the page's actual width
 * to the width it was designed for. It is then dispatched by type: fields by fixed rectangle,
 * regex or link to another field, then tables, then barcodes. Linked fields look up fields by the
 * linked name on this page and search rectangles placed beside them. Rectangle overlap tests use
 * _rectangleTolerance, read once from the template options.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;

/// <summary>
/// Extracts the data of template items from a page.
/// </summary>
internal sealed partial class TemplateScanner : FieldDataCollection
{
    /// <summary>
    /// Fraction of a text area's height used as slack in IntersectRectangle; 0 when the template
    /// has no options, in which case the vertical test falls back to 0.3.
    /// </summary>
    private readonly double _rectangleTolerance;

    /// <summary>
    /// Creates a new instance of TemplateScanner.
    /// </summary>
    /// <param name="conv">A document.</param>
    /// <param name="template">A template.</param>
    /// <param name="page">A page index.</param>
    /// <param name="defOptions">Page settings.</param>
    public TemplateScanner(DocumentBase conv, Template template, int page, PagePreviewSettings defOptions)
        : base(conv, template, page)
    {
        // The page width comes from the owner's GetEncoding() result, cast to IDocumentInfo, at
        // this page's index; the cast throws if that object does not implement it.
        double pageWidth = ((GalnoRas.Parser.Options.IDocumentInfo)GetOwner().GetEncoding()).Pages[GetPosition()].Width;
        _rectangleTolerance = template.Options == null ? 0 : template.Options.RectangleTolerance;

        foreach (TemplateItem item in template)
        {
            // Items without PageWidth keep their size; an item designed at 600 units placed on a
            // 1200-unit page is scaled by 2.
            double scale = item.PageWidth.HasValue ? (pageWidth / item.PageWidth.Value) : 1.0;
            TemplateItem scaledItem = item.Scale(scale);

            // Any item type other than field, table or barcode stops the whole scan with
            // NotSupportedException.
            if (scaledItem is TemplateField)
                Extract((TemplateField)scaledItem, defOptions);
            else if (scaledItem is TemplateTable)
                Extract((TemplateTable)scaledItem);
            else if (scaledItem is TemplateBarcode)
                Extract((TemplateBarcode)scaledItem, defOptions);
            else
                throw new NotSupportedException();
        }
    }

    #region Barcode

    private void Extract(TemplateBarcode barcode, PagePreviewSettings defOptions)
    {
        // One FieldData is added per barcode area the owner finds on this page within the item's
        // rectangle, all under the barcode's name; the rectangle is converted to native options at
        // the preview resolution.
        foreach (GalnoRas.Parser.Data.PageBarcodeArea pa in GetOwner().GetBarcodeAreas(GetPosition(), new GalnoRas.Parser.Options.BarcodeOptions(barcode.Rectangle).ToNativeOptions(defOptions.GetResolution())))
            AddField(new GalnoRas.Parser.Data.FieldData(
                barcode.Name,
                pa,
                barcode.UseUpperCaseName
            ));
    }

    #endregion

    #region TemplateField

    private void Extract(TemplateField f, PagePreviewSettings defOptions)
    {
        // Position kinds other than fixed, regex or linked throw NotSupportedException.
        if (f.Position is TemplateFixedPosition)
            ExtractFixedPosition(f, defOptions);
        else if (f.Position is TemplateRegexPosition)
            ExtractRegexPosition(f, defOptions);
        else if (f.Position is TemplateLinkedPosition)
            ExtractLinkedPosition(f, defOptions);
        else
            throw new NotSupportedException();
    }

    private void ExtractFixedPosition(TemplateField field, PagePreviewSettings defOptions)
    {
        var fp = (field.Position as TemplateFixedPosition);

        // Extract field
        Rectangle fpRectangle = fp.Rectangle;
        string name = field.Name;

        // No linked field is passed, since a fixed position is not anchored to another value.
        this.SearchInRectangle(fpRectangle, name, field.UseUpperCaseName, null, defOptions);
    }

    private void ExtractLinkedPosition(TemplateField field, PagePreviewSettings defOptions)
    {
        var position = (field.Position as TemplateLinkedPosition);

        TemplateLinkedPosition lp = position;

        // Process linked fields on the current page
        foreach (GalnoRas.Parser.Data.FieldData l in GetFieldsByName(lp.LinkedFieldName))
        {
            // Only linked values found on this page anchor a search; occurrences on other pages
            // are ignored.
            if (l.PageIndex != GetPosition())
                continue;

            Rectangle linkedText = l.PageArea.Rectangle;

            // Calculate scale
            double scale = 1.0;
            // With AutoScale the search area grows with the linked text: text 20 high against a
            // SearchArea of 100x10 gives scale 2 and a 200x20 area.
            if (lp.AutoScale)
                scale = l.PageArea.Rectangle.Size.Height / lp.SearchArea.Height;

            // Calculate search area size
            Size areaSize = new Size(scale * lp.SearchArea.Width, scale * lp.SearchArea.Height);

            // Calculate area padding
            double areaPadding = linkedText.Size.Height / 3 + 1;

            // Right
            if (lp.Edges.Right)
            {
                // Horizontal searches keep a gap of a third of the linked text's height plus 1
                // (7.67 for height 20). The right box starts that far past the text and is 1 unit
                // inset at top and bottom.
                Rectangle r = new Rectangle(
                    new Point(linkedText.Right + areaPadding, linkedText.Top + 1),
                    new Size(areaSize.Width, areaSize.Height - 2)
                );
                SearchInRectangle(r, field.Name, field.UseUpperCaseName, l, defOptions);
            }

            // Left
            if (lp.Edges.Left)
            {
                // The left box is clamped at 0 and ends one padding before the linked text: with
                // Left 150, area width 200 and padding 7.67 it spans 0 to 142.33.
                double left = Math.Max(0, linkedText.Left - areaSize.Width - 1 - areaPadding);
                Rectangle r = new Rectangle(
                    new Point(left, linkedText.Top + 1),
                    new Size(linkedText.Left - left - areaPadding, areaSize.Height - 2)
                );
                SearchInRectangle(r, field.Name, field.UseUpperCaseName, l, defOptions);
            }

            // Top
            if (lp.Edges.Top)
            {
                // The top box is clamped at 0 and stops 1 unit above the linked text, so it is
                // shorter than the area when the text sits near the page top.
                double top = Math.Max(0, linkedText.Top - areaSize.Height - 1);
                Rectangle r = new Rectangle(
                    new Point(linkedText.Left, top),
                    new Size(areaSize.Width, linkedText.Top - top - 1)
                );
                SearchInRectangle(r, field.Name, field.UseUpperCaseName, l, defOptions);
            }

            // Bottom
            if (lp.Edges.Bottom)
            {
                // The bottom box starts 1 unit below the text with the full scaled size and is not
                // clamped at the page bottom.
                Rectangle r = new Rectangle(
                    new Point(linkedText.Left, linkedText.Bottom + 1),
                    areaSize
                );
                SearchInRectangle(r, field.Name, field.UseUpperCaseName, l, defOptions);
            }
        }
    }

    private void ExtractAreaList(GalnoRas.Parser.Data.PageTextArea area, GalnoRas.Parser.Data.Rectangle shape, List<GalnoRas.Parser.Data.PageTextArea> list)
    {
        GalnoRas.Parser.Data.PageTextArea pa;

        // A leaf area is taken whole when it overlaps. Otherwise only its direct children that
        // overlap are collected, one level deep, and a non-overlapping leaf adds nothing.
        if (area.Areas.Count == 0 && IntersectRectangle(area.Rectangle, shape))
        {
            list.Add(area);
            return;
        }

        for (int i = 0; i < area.Areas.Count; i++)
        {
            pa = area.Areas[i];
            if (!IntersectRectangle(pa.Rectangle, shape))
                continue;

            list.Add(pa);
        }
    }

    private bool IntersectRectangle(GalnoRas.Parser.Data.Rectangle r1, GalnoRas.Parser.Data.Rectangle r2)
    {
        double delta;

        // Horizontal overlap allows slack of the tolerance times r1's height; with tolerance 0
        // touching edges count, and a positive tolerance demands that much overlap.
        bool sameLeft = r1.Left + r1.Size.Height * _rectangleTolerance <= r2.Right;
        bool sameRight = r1.Right - r1.Size.Height * _rectangleTolerance >= r2.Left;

        if (!(sameLeft && sameRight))
            return false;

        double top = r2.Top;
        double bottom = r2.Bottom;
        double height = r1.Size.Height;
        double t = r1.Top;
        double b = r1.Bottom;
        // A zero tolerance uses 0.3 vertically: for r1 spanning 100 to 110, r2 needs bottom > 103
        // and top < 107, so it must cover r1's middle band.
        delta = Math.Abs(_rectangleTolerance) > double.Epsilon ? _rectangleTolerance : 0.3;

        return bottom > t + height * delta && top < b - height * delta;
    }

    private sealed class LeftEdgeComparer : IComparer<GalnoRas.Parser.Data.PageTextArea>
    {
        /// <summary>
        /// Shared stateless instance; orders text areas by ascending left edge.
        /// </summary>
        public static readonly LeftEdgeComparer Instance = new LeftEdgeComparer();

        public int Compare(GalnoRas.Parser.Data.PageTextArea o1, GalnoRas.Parser.Data.PageTextArea o2)
        {
            return o1.Rectangle.Left.CompareTo(o2.Rectangle.Left);
        }
    }

    #endregion
}
