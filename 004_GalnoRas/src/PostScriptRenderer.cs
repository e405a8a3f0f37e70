/*
 * Writes PostScript operators for fills, text and strokes to the writer owned by the sorted entry
 * writer. Fills and strokes are bracketed by gsave and grestore so their paint and line settings
 * do not outlive the operation. The pattern writer that emits the paint is created on first use.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PostScriptRenderer
{
private PatternWriter patternWriter;
private readonly SortedEntryWriter entryWriter;
internal PostScriptRenderer(SortedEntryWriter entryWriter)
{
this.entryWriter = entryWriter;
}
internal void WriteFill(Brush2 brush)
{
// A null or transparent brush emits nothing, not even the gsave.
if (brush == null || brush.IsTransparent())
{
return;
}
GetWriter().WriteLine("gsave");
GetPatternWriter().WritePattern(brush);
GetWriter().WriteLine("fill");
GetWriter().WriteLine("grestore");
}
internal void WriteText(StyledText text)
{
// Starts from the text's format matrix, or from identity when there is none, and multiplies in the
// text's own transform only for fonts with a simulated style.
TransformMatrix transform = text.Format() != null ? text.Format().Clone() : new TransformMatrix();
if (text.GetFont().IsStyleSimulated())
{
transform.Multiply(text.BuildTransform());
}
if (transform != null && !transform.IsIdentity())
{
GetWriter().WriteConcatMatrix(transform);
}
if (EmptyChecks.HasNestedContent(text))
{
GetWriter().WriteClip(text.Target());
}
// Registering the font yields the CMap whose name forms the /AW font name passed to selectfont at
// the text size.
CMapWriter cmap = entryWriter.RegisterFont(text.GetFont().GetFontSource());
GetWriter().Write(string.Format("/AW{0}", (object)cmap.CMapName()));
GetWriter().Write(NumberFormatter.FormatFloat(text.GetFont().GetSize()));
GetWriter().WriteLine("selectfont");
PointF location = text.GetLocation();
GetWriter().Write("{0} {1} moveto", NumberFormatter.FormatCoordinate(location.X), NumberFormatter.FormatCoordinate(location.Y));
// After moveto, a vertical flip (scale 1 by -1) is concatenated, reversing the y axis for the
// drawing that follows.
TransformMatrix flip = new TransformMatrix();
flip.Scale(1f, -1f);
GetWriter().WriteConcatMatrix(flip);
GetWriter().Write("{0} setrgbcolor", PdfWriter.FormatColor(text.GetFillColor()));
}
internal void WriteStroke(Pen2 pen)
{
if (pen == null || pen.Brush() == null || pen.Brush().IsTransparent())
{
return;
}
GetWriter().WriteLine("gsave");
GetPatternWriter().WritePattern(pen.Brush());
GetWriter().Write("{0} setlinewidth", NumberFormatter.FormatFloat(pen.Width()));
int capStyle = StrokeStyleHelper.GetCapStyleCode(pen);
GetWriter().Write("{0} setlinecap", capStyle.ToString());
int joinStyle = StrokeStyleHelper.GetJoinStyleCode(pen);
GetWriter().Write("{0} setlinejoin", joinStyle.ToString());
// A miter limit is written only for Miter and MiterClipped joins.
if (pen.LineJoin() == LineJoin.Miter || pen.LineJoin() == LineJoin.MiterClipped)
{
GetWriter().Write("{0} setmiterlimit", NumberFormatter.FormatFloat(pen.MiterLimit()));
}
if (pen.DashStyle() != DashStyle.Solid)
{
// The dash pattern is built differently depending on whether the cap code is nonzero.
float[] pattern = StrokeStyleHelper.GetDashPattern(pen, capStyle != 0);
GetWriter().WriteArray(pattern);
GetWriter().WriteLine();
GetWriter().Write(NumberFormatter.FormatFloat(pen.DashOffset()));
GetWriter().WriteLine("setdash");
}
GetWriter().WriteLine("stroke");
GetWriter().WriteLine("grestore");
}
private PostScriptWriter2 GetWriter()
{
return entryWriter.GetOwner();
}
private PatternWriter GetPatternWriter()
{
if (patternWriter == null)
{
patternWriter = new PatternWriter(entryWriter);
}
return patternWriter;
}
}
