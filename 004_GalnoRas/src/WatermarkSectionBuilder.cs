/*
 * Adds watermark sections to a word-processing document page by page, as PageIndexCursor reports
 * pages over a LayoutCollector. For each page it takes the middle reported position and inserts a
 * continuous, form-protected section holding the watermark shape or shapes, splitting the original
 * section there when needed. Every insertion changes the sections, so the collector is rebuilt and
 * the cursor's indexes are shifted. ProcessAllSections is the entry point and works only once,
 * because Cleanup then drops every reference.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Watermarks.Results;
using Document = ZenbeMex.Document;
using IWatermark = GalnoRas.Watermark.Watermark;
using Section = ZenbeMex.Section;
using TileOptions = GalnoRas.Watermark.Watermarks.TileOptions;

internal sealed class WatermarkSectionBuilder
{
    private WordProcessingContent content; private PageIndexCursor pageCursor; private int currentPageIndex; private LayoutCollector layoutCollector; private SettingsCollection settings; private WatermarkShapeBuilder shapeBuilder;
    private IWatermark watermark;

    public WatermarkSectionBuilder(IWatermark watermark, WordProcessingContent wordProcessingContent, SettingsCollection settings, WatermarkShapeBuilder shapeBuilder, WordProcessingSection wordProcessingSection)
    {
        this.watermark = watermark;
        this.content = wordProcessingContent;
        this.settings = settings;
        this.shapeBuilder = shapeBuilder;

        this.layoutCollector = new LayoutCollector(wordProcessingContent.GetDocument());

        var s = wordProcessingSection == null ? -1 : wordProcessingSection.GetSectionIndex();
        this.pageCursor = new PageIndexCursor(this.layoutCollector, s);
    }

    public void ProcessAllSections()
    {
        // Every existing section is unprotected first, so afterwards only the inserted watermark
        // sections have ProtectedForForms set.
        foreach (var o in this.layoutCollector.Document.Sections) ((Section) o).ProtectedForForms = false;

        this.currentPageIndex = this.pageCursor.NextPageIndex();
        // A page index of zero or less ends the loop. CollectPagePositions advances
        // currentPageIndex, so each pass handles the next page.
        while (this.currentPageIndex > 0)
        {
            // Getting of Positions
            var positions = this.CollectPagePositions();
            // Picks the middle position: 5 positions give index 2, and so do 4. The do-while below
            // always adds at least one.
            var start = positions.Count / 2;

            var position = positions[start];
            this.InsertWatermarkSection(position);
        }

        this.Cleanup();
    }

    private List<IntPair> CollectPagePositions()
    {
        var positions = new List<IntPair>();

        IntPair position;
        int index;
        // Reads positions until the cursor reports a different page index, and stores that index
        // so the next pass starts from the page already reached.
        do
        {
            position = this.pageCursor.GetPosition();
            positions.Add(position);

            index = this.pageCursor.NextPageIndex();
        } while (index == this.currentPageIndex);

        this.currentPageIndex = index;
        return positions;
    }

    private void InsertWatermarkSection(IntPair position)
    {
        var document = this.layoutCollector.Document;

        // Getting parameters
        var nodeIndex = position.SectionIndex;
        var nodeChildIndex = position.NodeIndex;

        // Getting the section
        var section = document.Sections[nodeIndex];

        // Section cloning and deleting of nodes from it
        var newSection = section.Clone();
        newSection.Body.RemoveAllChildren();
        newSection.PageSetup.SectionStart = ZenbeMex.SectionStart.Continuous;
        newSection.ProtectedForForms = true;
        // With tile options, one shape is added per tile point after rewriting the watermark's X,
        // Y and, when the point has an angle, RotateAngle; these values stay on the watermark
        // afterwards.
        if (this.watermark.TileOptions != null)
        {
            var options = this.watermark.TileOptions;
            var pageWidth = newSection.PageSetup.PageWidth;
            var pageHeight = newSection.PageSetup.PageHeight;
            var measurement = UnitConverter6.PixelsToPoints(this.watermark.CreateOptions().GetY());
            var measurement2 = UnitConverter6.PixelsToPoints(this.watermark.CreateOptions().GetX());
            foreach (var watermarkCoordinates in WatermarkTiler.ComputeTilePoints(options, pageWidth, pageHeight, measurement, measurement2, this.watermark.RotateAngle, false))
            {
                this.watermark.X = watermarkCoordinates.GetX();
                this.watermark.Y = watermarkCoordinates.GetY();
                var angle = watermarkCoordinates.GetZ();
                if (angle != null) this.watermark.RotateAngle = (double) angle;

                this.AddWatermarkToSection(newSection);
            }
            
        }
        else
        {
            this.AddWatermarkToSection(newSection);
        }

        // At the start of a section, the watermark section goes directly before it, and the
        // cursor's section index grows by one for the inserted section.
        if (nodeChildIndex == 0)
        {
            section.PageSetup.SectionStart = ZenbeMex.SectionStart.Continuous;
            document.Sections.Insert(nodeIndex, newSection);
            this.pageCursor.sectionIndex += 1;
        }
        else
        {
            var newSection2 = section.Clone();
            newSection2.PageSetup.SectionStart = ZenbeMex.SectionStart.Continuous;

            // Otherwise the section is split into head, watermark section and tail. For example,
            // with 5 paragraphs and nodeChildIndex 2, the head keeps 2 paragraphs and the tail
            // keeps 3.
            var len = section.Body.GetChildNodes(ZenbeMex.NodeType.Paragraph, true).Count;
            var j = nodeChildIndex;
            for (; j < len; j++) section.Body.GetChildNodes(ZenbeMex.NodeType.Paragraph, true).RemoveAt(nodeChildIndex);

            for (var i = 0; i < nodeChildIndex; i++) newSection2.Body.GetChildNodes(ZenbeMex.NodeType.Paragraph, true).RemoveAt(0);

            document.Sections.Insert(nodeIndex + 1, newSection);
            document.Sections.Insert(nodeIndex + 2, newSection2);
            newSection2.PageSetup.SectionStart = ZenbeMex.SectionStart.Continuous;
            newSection2.ProtectedForForms = false;

            // If the cursor is in the split section, its node index is reduced by the removed
            // count, so it is counted from the start of the tail.
            if (nodeIndex == this.pageCursor.sectionIndex)
            {
                this.pageCursor.nodeIndex -= nodeChildIndex;
            }

            this.pageCursor.sectionIndex += 2;
        }

        // The collector is rebuilt because the sections changed, and the cursor is given the new
        // one.
        this.layoutCollector.Document = null;
        this.layoutCollector = new LayoutCollector(document);
        this.pageCursor.layoutCollector = this.layoutCollector;
    }

    private void AddWatermarkToSection(Section section)
    {
        // Creation of Paragraph
        var paragraph = this.CreateWatermarkParagraph(this.layoutCollector.Document);
        // The paragraph is appended first. The shape is then placed as its first child, and a
        // result is recorded with the shape's Left and Top and the sizes in points.
        section.Body.AppendChild(paragraph);

        // Creation of shape
        var shape = this.shapeBuilder.CreateShape(this.watermark, section, this.settings);
        shape.BehindText = this.watermark.IsBackground;

        // Adding of shape
        paragraph.PrependChild(shape);

        var results = watermark.GetResults();
        results.Add(WatermarkResultFactory.CreateWatermarkResult(watermark, 0, WatermarkAlignment.Absolute, shape.Left, shape.Top,
            UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY()), UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX()),
            WatermarkPosition.Default));
    }

    /// <summary>
    /// The hidden paragraph mark and zero spacing, with auto spacing off, keep the host paragraph
    /// from adding visible space.
    /// </summary>
    protected ZenbeMex.Paragraph CreateWatermarkParagraph(Document document)
    {
        Document document2 = document;
        var paragraph = new ZenbeMex.Paragraph(document2);
        paragraph.ParagraphBreakFont.Hidden = true;
        paragraph.ParagraphFormat.SpaceBefore = 0;
        paragraph.ParagraphFormat.SpaceBeforeAuto = false;
        paragraph.ParagraphFormat.SpaceAfter = 0;
        paragraph.ParagraphFormat.SpaceAfterAuto = false;
        return paragraph;
    }

    /// <summary>
    /// After this runs, the builder holds no document, cursor or watermark, so any further call
    /// fails.
    /// </summary>
    private void Cleanup()
    {
        this.watermark = null;
        this.content = null;
        this.settings = null;
        this.shapeBuilder = null;
        this.layoutCollector.Document = null;
        this.layoutCollector = null;
        this.pageCursor.layoutCollector = null;
        this.pageCursor = null;
    }
}
