/*
 * Inserts watermark shapes into a Word document, each in a new paragraph at a given section and
 * paragraph position, and records that position. With tile options, ApplyToSection inserts one
 * shape per computed tile point, moving the current watermark to each point. When
 * protectWatermarks is set, Apply walks the recorded positions in order and uses GetPrevious and
 * GetNext to find the paragraphs around each watermark. It then creates editable ranges from the
 * document start to just before the first watermark, between consecutive watermarks, and from just
 * after the last one to the document end. Reset clears the recorded positions.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class WordWatermarkWriter2 : WatermarkWriterBase {
    private readonly bool protectWatermarks;
    private List<IntPair> positions;

    protected override void Initialize() {
    }

    protected override void Apply() {
        if (!protectWatermarks) {
            return;
        }
        // With no recorded watermark there are no gaps to mark.
        if (positions.Count == 0) {
            return;
        }
        Document document = DocumentProvider.GetDocument();
        DocumentBuilder builder = new DocumentBuilder(document);
        IntPair first = GetPrevious(positions[0]);
        // A negative index means the first watermark is at section 0, paragraph 0, so nothing
        // comes before it.
        if (first.First >= 0) {
            builder.MoveToDocumentStart();
            EditableRangeStart rangeStart = builder.StartEditableRange();
            Node endNode = document.Sections[first.First].Body.GetChildNodes(NodeType.Paragraph, false)[first.Second];
            builder.MoveTo(endNode);
            builder.EndEditableRange(rangeStart);
        }
        for (int i = 1; i < positions.Count; i++) {
            IntPair start = GetNext(positions[i - 1]);
            IntPair end = GetPrevious(positions[i]);
            // Skips empty gaps. For watermarks at (0,3) and (0,4), start is (0,4) and end is
            // (0,3); start comes after end, so no range is made.
            if (start.First >= 0 && end.First >= 0 && IsBeforeOrEqual(start, end)) {
                Node startNode = document.Sections[start.First].Body.GetChildNodes(NodeType.Paragraph, true)[start.Second];
                builder.MoveTo(startNode);
                EditableRangeStart rangeStart = builder.StartEditableRange();
                Node endNode = document.Sections[end.First].Body.GetChildNodes(NodeType.Paragraph, true)[end.Second];
                builder.MoveTo(endNode);
                builder.EndEditableRange(rangeStart);
            }
        }
        IntPair last = GetNext(positions[positions.Count - 1]);
        // A negative index means the last watermark is the final item in the last section, so no
        // range follows it.
        if (last.First >= 0) {
            Node startNode = document.Sections[last.First].Body.GetChildNodes(NodeType.Paragraph, true)[last.Second];
            builder.MoveTo(startNode);
            EditableRangeStart rangeStart = builder.StartEditableRange();
            builder.MoveToDocumentEnd();
            builder.EndEditableRange(rangeStart);
        }
    }

    /// <summary>
    /// Compares by section first, then by paragraph, so (1,9) comes before (2,0).
    /// </summary>
    private bool IsBeforeOrEqual(IntPair left, IntPair right) {
        if (left.First < right.First) {
            return true;
        }
        if (left.First == right.First) {
            return left.Second <= right.Second;
        }
        return false;
    }

    private IntPair GetPrevious(IntPair position) {
        // Steps back across sections: (2,5) gives (2,4), (2,0) gives the last body index of
        // section 1, and (0,0) gives (-1,-1).
        if (position.Second == 0) {
            if (position.First == 0) {
                return new IntPair(-1, -1);
            }
            int sectionIndex = position.First - 1;
            Section section = DocumentProvider.GetDocument().Sections[sectionIndex];
            return new IntPair(sectionIndex, section.Body.Count - 1);
        }
        return new IntPair(position.First, position.Second - 1);
    }

    private IntPair GetNext(IntPair position) {
        // Steps forward across sections: with a body count of 5, (1,3) gives (1,4), and (1,4)
        // gives (2,0) if section 2 exists, otherwise (-1,-1).
        int paragraphIndex = position.Second + 1;
        int paragraphCount = DocumentProvider.GetDocument().Sections[position.First].Body.Count;
        if (paragraphIndex < paragraphCount) {
            return new IntPair(position.First, paragraphIndex);
        }
        int sectionIndex = position.First + 1;
        int sectionCount = DocumentProvider.GetDocument().Sections.Count;
        if (sectionIndex < sectionCount) {
            return new IntPair(sectionIndex, 0);
        }
        return new IntPair(-1, -1);
    }

    protected override void ApplyToSection(IntPair position, int pageNumber) {
        Document document = Content.Document;
        int sectionIndex = position.First;
        int paragraphIndex = position.Second;
        Section section = document.Sections[sectionIndex];
        if (CurrentWatermark.TileOptions != null) {
            // The tile points are computed from the page size, the watermark's Y and X offsets
            // converted from pixels to points, and its rotation angle.
            foreach (Position2 point in WatermarkTiler.ComputeTilePoints(CurrentWatermark.TileOptions, section.PageSetup.PageWidth, section.PageSetup.PageHeight, UnitConverter6.PixelsToPoints(CurrentWatermark.CreateOptions().GetY()), UnitConverter6.PixelsToPoints(CurrentWatermark.CreateOptions().GetX()), CurrentWatermark.RotateAngle, false)) {
                // Each tile overwrites the watermark's X and Y, and its angle when the point
                // carries one, before the insertion, so the watermark keeps the last tile's values
                // afterwards.
                CurrentWatermark.X = point.GetX();
                CurrentWatermark.Y = point.GetY();
                if (point.GetZ().HasValue) {
                    CurrentWatermark.RotateAngle = point.GetZ().Value;
                }
                InsertWatermark(section, paragraphIndex, pageNumber);
            }
        } else {
            InsertWatermark(section, paragraphIndex, pageNumber);
        }
        // One position is recorded per call, even when several tile paragraphs were inserted at
        // the same index.
        positions.Add(new IntPair(sectionIndex, paragraphIndex));
        AfterWatermarkApplied();
    }

    private void InsertWatermark(Section section, int paragraphIndex, int pageNumber) {
        Paragraph paragraph = CreateParagraph(Content.Document);
        Shape shape = ShapeFactory.CreateShape(CurrentWatermark, section, ShapeSettings);
        // Background watermarks are placed behind the text.
        shape.BehindText = CurrentWatermark.IsBackground;
        paragraph.PrependChild(shape);
        // Inserting at paragraphIndex moves the existing paragraph at that index down one, so the
        // new watermark paragraph takes that index.
        section.Body.GetChildNodes(NodeType.Paragraph, false).Insert(paragraphIndex, paragraph);
        // Records a result with the page number, paragraph alignment, the shape's left and top,
        // and the offsets converted to points.
        CurrentWatermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(CurrentWatermark, pageNumber, WatermarkAlignment.Paragraph, shape.Left, shape.Top, UnitConverter6.PixelsToPoints(CurrentWatermark.CreateOptions().GetY()), UnitConverter6.PixelsToPoints(CurrentWatermark.CreateOptions().GetX()), GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.Default));
    }

    protected override void Reset() {
        base.Reset();
        // Runs after the base reset so that no recorded positions carry over into the next run.
        positions = null;
    }
}
