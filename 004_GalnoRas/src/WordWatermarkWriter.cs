/*
 * Adds a watermark shape to each header and footer of a word-processing document.
 * AddWatermarkToDocument walks the sections, and AddWatermarkToSection walks each section's
 * header/footer children. Each child gets a freshly built shape appended to its first paragraph,
 * and the native header/footer or paragraph is created when missing. After each append, a result
 * recording position and size in points is added to the watermark's result list, and the returned
 * applied counts come from section and child counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Tables;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
internal static class WordWatermarkWriter
{
    public static GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult AddWatermarkToDocument(WatermarkShapeBuilder builder, GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.WordProcessing.WordProcessingContent content, SettingsCollection settings)
    {
        GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult addWatermarkResult = new GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult();
        // The count is set up front to the number of sections, for example 3 for 3 sections, and
        // the per-section results are discarded.
        addWatermarkResult.SetAppliedCount(content.Sections.Count);
        GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult result = addWatermarkResult;
        foreach (GalnoRas.Watermark.Contents.WordProcessing.WordProcessingSection section in content.Sections)
        {
            AddWatermarkToSection(builder, watermark, section, settings);
        }

        return result;
    }

    public static GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult AddWatermarkToSection(WatermarkShapeBuilder builder, GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.WordProcessing.WordProcessingSection section, SettingsCollection settings)
    {
        GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult addWatermarkResult = new GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult();
        // The count is set to the number of children; for example, a section with 4 header/footer
        // children reports 4.
        addWatermarkResult.SetAppliedCount(section.GetChildren().Count);
        GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult result = addWatermarkResult;
        for (int i = 0; i < section.GetChildren().Count; i++)
        {
            // Every child is cast to the header/footer type, so a child of any other kind throws
            // InvalidCastException.
            GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter wordProcessingHeaderFooter = (GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter)section.GetChildren()[i];
            AddWatermarkToHeaderFooter(builder, watermark, settings, wordProcessingHeaderFooter);
        }

        return result;
    }

    private static void AddWatermarkToHeaderFooter(WatermarkShapeBuilder builder, GalnoRas.Watermark.Watermark watermark, SettingsCollection settings, GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter headerFooter)
    {
        DoublePoint size;
        // A new shape is built per header/footer. AppendShape inserts a deep clone of it, so the
        // shape read below for Left and Top is the unattached original.
        Shape shape = builder.CreateShape(watermark, headerFooter.Section.GetNativeSection(), settings);
        AppendShape(shape, headerFooter.Section, headerFooter.GetAdapter().GetHeaderFooterType());
        System.Collections.Generic.List<GalnoRas.Watermark.Watermarks.Results.BaseWatermarkResult> results = watermark.GetResults();
        int? pageNumber = default(int?);
        double left = ((ShapeBase)shape).Left;
        double top = ((ShapeBase)shape).Top;
        // CreateOptions is called twice, once for height from the Y component and once for width
        // from X, and both values are converted from pixels to points.
        size = watermark.CreateOptions();
        double height = UnitConverter6.PixelsToPoints(size.GetY());
        size = watermark.CreateOptions();
        // No page number applies to header/footer placement, so null is passed. Height is passed
        // before width in this call.
        results.Add(WatermarkResultFactory.CreateWatermarkResult(watermark, pageNumber, WatermarkAlignment.HeaderFooter, left, top, height, UnitConverter6.PixelsToPoints(size.GetX()), GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.HeaderFooter));
    }

    private static GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult AppendShape(Shape shape, GalnoRas.Watermark.Contents.WordProcessing.WordProcessingSection wordSection, HeaderFooterType type)
    {
        GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult addWatermarkResult = new GalnoRas.Watermark.Watermarks.Results.AddWatermarkResult();
        Section section = wordSection.GetNativeSection();
        // Looks up the header/footer of this type. When it is absent, a new one is created and
        // added, and only in that case is the applied count in the returned result set to 1.
        HeaderFooter headerFooter = section.HeadersFooters[type];
        if (headerFooter == null)
        {
            headerFooter = new HeaderFooter(section.Document, type);
            section.HeadersFooters.Add(headerFooter);
            addWatermarkResult.SetAppliedCount(1);
        }

        ZenbeMex.Paragraph paragraph = headerFooter.FirstParagraph;
        if (paragraph == null)
        {
            // An empty header/footer gets a new paragraph so the shape has somewhere to go.
            paragraph = new ZenbeMex.Paragraph(((Node)section).Document);
            ((CompositeNode)(object)headerFooter).AppendChild<ZenbeMex.Paragraph>(paragraph);
        }

        // A deep clone is appended rather than the built shape itself, and the section's shape
        // list is then refreshed so it includes the new shape.
        paragraph.AppendChild<Node>(((Node)shape).Clone(true));
        wordSection.Shapes.Refresh();
        return addWatermarkResult;
    }

    private static bool ShouldAddToHeaderFooter(GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter headerFooter, VisibilityFlags flags)
    {
        // When the visible flag is set, a header/footer that is not effective is skipped.
        if (flags.IsVisible() && !headerFooter.IsEffective())
        {
            return false;
        }

        Section section = headerFooter.Section.GetNativeSection();
        // When enabled, a header/footer linked to the previous section is skipped if that
        // section's page size and all four margins match within 0.01. The first section has no
        // previous one, so it is excluded from this check.
        if (flags.IsEnabled() && headerFooter.IsLinkedToPrevious && (object)section != ((Document)((Node)section).Document).FirstSection)
        {
            Section previous = (Section)((Node)section).PreviousSibling;
            double tolerance = 0.01;
            // For example, widths of 612.0 and 612.005 differ by 0.005, which is under the
            // tolerance, so they count as equal.
            if (Math.Abs(previous.PageSetup.PageWidth - section.PageSetup.PageWidth) < tolerance && Math.Abs(previous.PageSetup.PageHeight - section.PageSetup.PageHeight) < tolerance && Math.Abs(previous.PageSetup.LeftMargin - section.PageSetup.LeftMargin) < tolerance && Math.Abs(previous.PageSetup.RightMargin - section.PageSetup.RightMargin) < tolerance && Math.Abs(previous.PageSetup.TopMargin - section.PageSetup.TopMargin) < tolerance && Math.Abs(previous.PageSetup.BottomMargin - section.PageSetup.BottomMargin) < tolerance)
            {
                return false;
            }
        }

        return true;
    }
}
