/*
 * Declares the abstract callbacks a subclass implements to handle each kind of document element:
 * inline content, special characters, fields, math, shapes, fonts, tabs, footnotes, comments,
 * comment ranges, paragraphs and structured document tags. Footnotes, comments, paragraphs and
 * tags each get separate start and end callbacks. Most callbacks return a VisitorAction, while the
 * tag, shape, font and position callbacks return nothing.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Markup;

internal abstract class DocumentVisitorBase
{
	internal abstract VisitorAction VisitInline(Inline inline);

	internal abstract void VisitSpecialChar(SpecialChar specialChar);

	internal abstract void VisitFieldStart(ZenbeMex.Fields.FieldStart fieldStart);

	internal abstract VisitorAction VisitOfficeMath(ZenbeMex.Math.OfficeMath officeMath);

	internal abstract void VisitShape(ZenbeMex.Drawing.Shape shape);

	/// <summary>
	/// Unlike VisitShape, this receives the shape together with two flags, its text, an image
	/// format, bounds and a group.
	/// </summary>
	internal abstract void VisitShapeDetailed(ZenbeMex.Drawing.ShapeBase shape, bool firstFlag, bool secondFlag, string text, ImageFormat3 imageFormat, RectangleF bounds, ShapeGroup group);

	internal abstract void VisitContentElement(ContentElement element);

	internal abstract void VisitPosition(double x, double y);

	internal abstract void VisitReset();

	internal abstract void VisitFont(ZenbeMex.Font font);

	internal abstract void VisitAbsolutePositionTab(AbsolutePositionTab tab);

	internal abstract VisitorAction VisitFootnoteStart(ZenbeMex.Notes.Footnote footnote);

	internal abstract VisitorAction VisitFootnoteEnd(ZenbeMex.Notes.Footnote footnote);

	internal abstract VisitorAction VisitCommentStart(Comment comment);

	internal abstract VisitorAction VisitCommentEnd(Comment comment);

	internal abstract VisitorAction VisitCommentRangeEnd(CommentRangeEnd rangeEnd);

	internal abstract VisitorAction VisitCommentRangeStart(CommentRangeStart rangeStart);

	internal abstract VisitorAction VisitParagraphStart(Paragraph paragraph);

	internal abstract VisitorAction VisitParagraphEnd(Paragraph paragraph);

	internal abstract void VisitSdtStart(StructuredDocumentTag tag);

	internal abstract void VisitSdtEnd(StructuredDocumentTag tag);

	/// <summary>
	/// Receives the image as raw bytes with its bounds and a flag, instead of the format that the
	/// detailed shape callback gets.
	/// </summary>
	internal abstract void VisitShapeImage(ZenbeMex.Drawing.ShapeBase shape, byte[] imageBytes, RectangleF bounds, bool flag);

	internal abstract bool ShouldStop();
}
