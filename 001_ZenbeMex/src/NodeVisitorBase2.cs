/*
 * Declares the callbacks a traversal calls for each kind of document content: inline runs, special
 * characters, fields, math, shapes, text segments, tabs, comments, footnotes, paragraphs and
 * structured tags. It also covers position, marker and font events. Footnote, Comment, Paragraph
 * and StructuredDocumentTag each have paired Visit and Leave methods. Some members return a
 * VisitorAction to the caller, and ShouldStop returns a bool.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Markup;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Notes;

internal abstract class NodeVisitorBase2
{
    internal abstract VisitorAction VisitInline(Inline inline);
    internal abstract void VisitSpecialChar(SpecialChar specialChar);
    internal abstract void VisitFieldStart(FieldStart fieldStart);
    internal abstract VisitorAction VisitOfficeMath(OfficeMath officeMath);
    internal abstract void VisitShape(Shape shape);
    /// <summary>
    /// Receives shape data already resolved into two flags, text, a compression method, bounds and
    /// a gradient brush.
    /// </summary>
    internal abstract void VisitShapeBase(ShapeBase shape, bool firstFlag, bool secondFlag, string text, CompressionMethod compression, RectangleF rect, GradientBrush brush);
    internal abstract void VisitTextSegment(TextSegment segment);
    internal abstract void VisitPosition(double x, double y);
    internal abstract void VisitMarker();
    internal abstract void VisitFont(Font font);
    internal abstract void VisitAbsolutePositionTab(AbsolutePositionTab tab);
    internal abstract VisitorAction VisitFootnote(Footnote footnote);
    internal abstract VisitorAction LeaveFootnote(Footnote footnote);
    internal abstract VisitorAction VisitComment(Comment comment);
    internal abstract VisitorAction LeaveComment(Comment comment);
    internal abstract VisitorAction VisitCommentRangeEnd(CommentRangeEnd rangeEnd);
    internal abstract VisitorAction VisitCommentRangeStart(CommentRangeStart rangeStart);
    internal abstract VisitorAction VisitParagraph(Paragraph paragraph);
    internal abstract VisitorAction LeaveParagraph(Paragraph paragraph);
    internal abstract void VisitStructuredDocumentTag(StructuredDocumentTag tag);
    internal abstract void LeaveStructuredDocumentTag(StructuredDocumentTag tag);
    /// <summary>
    /// The hatch pattern arrives as raw bytes, together with the bounding rectangle and a flip
    /// flag.
    /// </summary>
    internal abstract void VisitShapeImage(ShapeBase shape, byte[] hatchPattern, RectangleF rect, bool bFlip);
    internal abstract bool ShouldStop();
}
