/*
 * Draws single elements onto a Canvas from the geometry, fill, outline and text of an
 * ElementContext. The larger methods lay out captions, lines trimmed for Open arrows, ellipse and
 * picture backgrounds, tooltips and small widgets, while the one-line methods hand the canvas, the
 * rlq()/rlr() origin and the context to other shape classes. Most text painters fill and outline
 * through PaintBackgroundAndBorder, inset the box by half the stroke and the rll() margins, grow
 * it to rlx().Height and pass it to CanvasPainter.DrawLabel. BuildRotationMatrix supplies
 * mirroring and rotation, some methods bracket drawing with a.lpx() and a.lpn(GraphicsState), and
 * several outline painters clear the rlw() arrow kinds only while a pen is built.
 */
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing;
using System;

internal partial struct ItemPainter
{
/// <summary>
/// Paints a caption into rmv() rather than rlu(). When rkl is set a matrix is always applied, built
/// after rlk(true) is called exactly when alcw() of the Frame2 in rkp.UserData and rmt() disagree;
/// otherwise a matrix is applied only for a nonzero rls(). The box then gets the half-stroke inset,
/// an alignment indent, the rll() margins and the font-height growth before DrawLabel.
/// </summary>
internal static void PaintCaption(Canvas a, ElementContext b)
{
int height;
float num6;
bool savedFlip;
System.Drawing.Drawing2D.Matrix matrix2;
System.Drawing.Drawing2D.Matrix matrix;
if (b.rkl)
{
// savedFlip keeps rmu() as read on entry so it can be handed back to rlk once BuildRotationMatrix
// has read the context.
savedFlip = b.rmu();
// Together the two tests call rlk(true) when exactly one of alcw() and rmt() is true; when both
// are true or both false nothing is changed.
if (!((Frame2)b.rkp.UserData).alcw())
{
if (b.rmt())
{
b.rlk(true);
}
}
if (((Frame2)b.rkp.UserData).alcw() && !b.rmt())
{
b.rlk(true);
}
matrix2 = ItemPainter.BuildRotationMatrix(b);
a.lpn(matrix2);
// Passes the saved value back to rlk, so the change made above only affects the matrix just built.
b.rlk(savedFlip);
}
else if (b.rls() != 0)
{
// Without rkl, an element whose rls() is 0 gets no matrix at all, so the rmu()/rmt() mirroring is
// not applied in that case.
matrix = ItemPainter.BuildRotationMatrix(b);
a.lpn(matrix);
}
ItemPainter.PaintBackgroundAndBorder(a, b);
System.Drawing.RectangleF bounds = b.rmv();
if (!b.rlw().nzn())
{
// A stroke of width w straddles the edge, so insetting each side by w/2 keeps text off it: a
// 2-unit border removes 1 from every side. Skipped when nzn() is true.
bounds.Inflate(-(b.rlw().nzt() / 2f), -(b.rlw().nzt() / 2f));
}
// num6 is the CanvasPainter.DivideByFour value of rlx().Size, used as an extra indent beside the
// border.
num6 = CanvasPainter.DivideByFour(b.rlx().Size);
// The indent is added on the left only for Left alignment and only when boag() truncates to 0, so
// a margin of 0.5 counts as none and still gets the indent.
if (b.rlz() == AutoFitMode.Left && (int)b.rll().boag() == 0)
{
bounds.X += num6;
}
// With TopToBottom text the same indent also comes off the width.
if (b.rmc() == TextRotation.TopToBottom)
{
bounds.Width -= num6;
}
// boag() moves X right and is taken from the width, boah() moves Y down; for TopToBottom both are
// taken off again from width and height, then boai() and boaj() come off width and height.
// Horizontal example: X 0, width 100, boag 4, boai 6 gives X 4, width 90.
bounds.X += (float)b.rll().boag();
bounds.Width -= (float)b.rll().boag();
bounds.Y += (float)b.rll().boah();
if (b.rmc() == TextRotation.TopToBottom)
{
bounds.Width -= (float)b.rll().boag();
bounds.Height -= (float)b.rll().boah();
}
bounds.Width -= (float)b.rll().boai();
bounds.Height -= (float)b.rll().boaj();
height = b.rlx().Height;
// A box shorter than rlx().Height is grown to exactly that height and moved up by half the
// shortfall, keeping its vertical centre: Y 20, height 10 and a height of 16 give Y 17, height 16.
if (bounds.Height < height)
{
float num8 = (height - bounds.Height) / 2f;
bounds = new System.Drawing.RectangleF(bounds.X, bounds.Y - num8, bounds.Width, height);
}
// rmj() is the text and rmc() the rotation; rly(), rlz() and rma() go through from the context
// unchanged.
CanvasPainter.DrawLabel(a, b, bounds, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}

/// <summary>
/// Draws the element as one straight segment spanning rlo() by rlp() from (rlq(), rlr()), choosing
/// direction from rki and pulling in each end whose arrow kind is Open by about 0.6 of nzt().
/// Nothing is drawn when nzn() is true.
/// </summary>
private static void PaintLine(Canvas a, ElementContext b)
{
if (!b.rlw().nzn())
{
double num10;
double num6;
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
// dashOffset holds nzt(); here it is only used to scale the Open trim.
double dashOffset = b.rlw().nzt();
double num3 = 0;
ArrowKind arrowKind = b.rlw().nzu();
// num3, from nzu(), trims the first point passed to lpn and num6, from nzx(), trims the second.
// Only Open gives a nonzero trim: with nzt() of 5 it is about 3.0. Arrow, Stealth, Oval, Diamond
// and kinds not listed leave 0.
switch (arrowKind)
{
case ArrowKind.Arrow:
case ArrowKind.Stealth:
num3 = 0.0;
break;
case ArrowKind.Open:
num3 = dashOffset * 0.6000000238418579;
break;
case ArrowKind.Oval:
num3 = 0.0;
break;
case ArrowKind.Diamond:
num3 = 0.0;
break;
}
num6 = 0.0;
arrowKind = b.rlw().nzx();
switch (arrowKind)
{
case ArrowKind.Arrow:
case ArrowKind.Stealth:
num6 = 0.0;
break;
case ArrowKind.Open:
num6 = dashOffset * 0.6000000238418579;
break;
case ArrowKind.Oval:
num6 = 0.0;
break;
case ArrowKind.Diamond:
num6 = 0.0;
break;
}
// A zero rlo() means a vertical segment from rlr() down to rlu().Bottom; rki of 1 or 4 draws it
// top to bottom, any other value bottom to top, and the trims follow the drawing order. An element
// with both extents zero also lands here.
if (b.rlo() == 0f)
{
System.Drawing.PointF p1 = new System.Drawing.PointF(b.rlq(), b.rlr());
System.Drawing.PointF p2 = new System.Drawing.PointF(b.rlq(), b.rlu().Bottom);
if (b.rki == 1 || b.rki == 4)
{
p1.Y += (float)num3;
p2.Y -= (float)num6;
a.lpn(pen, p1, p2);
}
else
{
p2.Y -= (float)num3;
p1.Y += (float)num6;
a.lpn(pen, p2, p1);
}
}
else if (b.rlp() == 0f)
{
// A zero rlp() means a horizontal segment of length rlo(); rki of 1 or 2 draws it left to right,
// any other value right to left.
System.Drawing.PointF pointF3 = new System.Drawing.PointF(b.rlq(), b.rlr());
System.Drawing.PointF pointF4 = new System.Drawing.PointF(b.rlq() + b.rlo(), b.rlr());
if (b.rki == 1 || b.rki == 2)
{
pointF3.X += (float)num3;
pointF4.X -= (float)num6;
a.lpn(pen, pointF3, pointF4);
}
else
{
pointF4.X -= (float)num3;
pointF3.X += (float)num6;
a.lpn(pen, pointF4, pointF3);
}
}
else
{
// For a slanted segment each trim is split along its direction: num7 is the length and the trims
// are scaled by rlo()/num7 and rlp()/num7. With extents 30 by 40 the length is 50, so a trim of 3
// becomes 1.8 in X and 2.4 in Y.
double num7 = System.Math.Sqrt(System.Math.Pow(b.rlo(), 2.0) + System.Math.Pow((double)b.rlp(), 2.0));
double num8 = b.rlo() * num3 / num7;
double num9 = b.rlp() * num3 / num7;
num10 = b.rlo() * num6 / num7;
double num11 = b.rlp() * num6 / num7;
// dP to dP4 are (rlq, rlr), (rlq, rlr+rlp), (rlq+rlo, rlr+rlp) and (rlq+rlo, rlr); with positive
// extents these are top-left, bottom-left, bottom-right and top-right.
System.Drawing.PointF dP = new System.Drawing.PointF(b.rlq(), b.rlr());
System.Drawing.PointF dP2 = new System.Drawing.PointF(b.rlq(), b.rlr() + b.rlp());
System.Drawing.PointF dP3 = new System.Drawing.PointF(b.rlq() + b.rlo(), b.rlr() + b.rlp());
System.Drawing.PointF dP4 = new System.Drawing.PointF(b.rlq() + b.rlo(), b.rlr());
// rki 1 draws dP to dP3, 2 draws dP2 to dP4, 3 draws dP3 to dP and any other value dP4 to dP2; the
// start moves inward by num8/num9 and the end by num10/num11.
if (b.rki == 1)
{
dP.X += (float)num8;
dP.Y += (float)num9;
dP3.X -= (float)num10;
dP3.Y -= (float)num11;
a.lpn(pen, dP, dP3);
// Only the slanted branch stores the drawn, trimmed endpoints in rkq and rkr; the vertical and
// horizontal branches leave them as they were.
b.rkq = dP;
b.rkr = dP3;
}
else if (b.rki == 2)
{
dP2.X += (float)num8;
dP2.Y -= (float)num9;
dP4.X -= (float)num10;
dP4.Y += (float)num11;
a.lpn(pen, dP2, dP4);
b.rkq = dP2;
b.rkr = dP4;
}
else if (b.rki == 3)
{
dP3.X -= (float)num8;
dP3.Y -= (float)num9;
dP.X += (float)num10;
dP.Y += (float)num11;
a.lpn(pen, dP3, dP);
b.rkq = dP3;
b.rkr = dP;
}
else
{
dP4.X -= (float)num8;
dP4.Y += (float)num9;
dP2.X += (float)num10;
dP2.Y -= (float)num11;
a.lpn(pen, dP4, dP2);
b.rkq = dP4;
b.rkr = dP2;
}
}
}
}

/// <summary>
/// Turns the canvas by rls() around a centre point: the centre goes to lpt, the angle to lpn, then
/// the negated centre to lpt, the order commonly used for rotating about a point instead of the
/// origin. For rlq 10, rlr 20 and a 40 by 60 rlu() the centre is (30, 50).
/// </summary>
private static void ApplyRotation(Canvas a, ElementContext b)
{
float x = b.rlq();
float y = b.rlr();
System.Drawing.RectangleF rectangleF = b.rlu();
System.Drawing.RectangleF rectangleF2 = rectangleF;
float width = rectangleF2.Width;
rectangleF2 = b.rlu();
// Only width and height come from rlu(); the origin is rlq()/rlr().
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, width, rectangleF2.Height);
System.Drawing.PointF pointF = new System.Drawing.PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
a.lpt(pointF.X, pointF.Y);
a.lpn((float)b.rls());
a.lpt((0f - pointF.X), (0f - pointF.Y));
}

/// <summary>
/// Paints text in rlu() after the background and border, with the same half-stroke inset and
/// font-height growth as PaintCaption but no matrix; only boag() and boah() move the box, and
/// neither changes its size.
/// </summary>
internal static void PaintHeaderText(Canvas a, ElementContext b)
{
ItemPainter.PaintBackgroundAndBorder(a, b);
System.Drawing.RectangleF rectangleF = b.rlu();
if (!b.rlw().nzn())
{
rectangleF.Inflate(-(b.rlw().nzt() / 2f), -(b.rlw().nzt() / 2f));
}
float num = CanvasPainter.DivideByFour(b.rlx().Size);
// Left or Top alignment puts the indent on the left when boag() truncates to 0; Bottom or Right
// takes it off the width when boai() truncates to 0; other rlz() values get no indent.
if (b.rlz() == AutoFitMode.Left || b.rlz() == AutoFitMode.Top)
{
if ((int)b.rll().boag() == 0)
{
rectangleF.X += num;
}
}
else if (b.rlz() == AutoFitMode.Bottom || b.rlz() == AutoFitMode.Right)
{
if ((int)b.rll().boai() == 0)
{
rectangleF.Width -= num;
}
}
rectangleF.X += (float)b.rll().boag();
rectangleF.Y += (float)b.rll().boah();
// Same growth to rlx().Height as in PaintCaption, centred on the old box.
int height = b.rlx().Height;
if (rectangleF.Height < height)
{
float num3 = (height - rectangleF.Height) / 2f;
rectangleF = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y - num3, rectangleF.Width, height);
}
CanvasPainter.DrawLabel(a, b, rectangleF, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}

/// <summary>
/// Paints an ellipse filling rlu(), its outline, and text in the largest box whose corners touch
/// that ellipse. An rlu() that ExportHelper.IsEmptyRectangleF reports as empty paints nothing.
/// </summary>
internal static void PaintPieBackground(Canvas a, ElementContext b)
{
if (ExportHelper.IsEmptyRectangleF(b.rlu()))
{
return;
}
System.Drawing.RectangleF bounds = b.rlu();
if (!b.rlv().arwz())
{
System.Drawing.Brush brush = CanvasPainter.CreateFillBrushForRect(b.rlv(), b.rlu());
System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
// A pie swept from 0 to 360 degrees is a closed ellipse touching all four sides of the bounds.
graphicsPath.AddPie(bounds.X, bounds.Y, bounds.Width, bounds.Height, 0f, 360f);
graphicsPath.CloseFigure();
a.lpn(brush, graphicsPath);
}
if (!b.rlw().nzn())
{
// Arrowheads are cleared only while the pen is built and are put back afterwards.
ArrowKind nzu = b.rlw().nzu();
ArrowKind nzx = b.rlw().nzx();
b.rlw().nzn(ArrowKind.None);
b.rlw().nzo(ArrowKind.None);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
b.rlw().nzn(nzu);
b.rlw().nzo(nzx);
a.lpn(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
}
System.Drawing.RectangleF textRect = b.rlu();
// InsetForEllipse shrinks the box so its corners lie on the ellipse; a 100 by 60 box loses about
// 14.6 per side horizontally and 8.8 vertically. The half-stroke inset below comes on top of that.
textRect = ItemPainter.InsetForEllipse(textRect);
if (!b.rlw().nzn())
{
textRect.Inflate(-(b.rlw().nzt() / 2f), -(b.rlw().nzt() / 2f));
}
// When rmd() is true only the alignment indent is applied, as in PaintHeaderText; otherwise all
// four rll() margins are applied and no indent.
if (b.rmd())
{
float num = CanvasPainter.DivideByFour(b.rlx().Size);
if (b.rlz() == AutoFitMode.Left || b.rlz() == AutoFitMode.Top)
{
if ((int)b.rll().boag() == 0)
{
textRect.X += num;
}
}
else if ((b.rlz() == AutoFitMode.Bottom || b.rlz() == AutoFitMode.Right) && (int)b.rll().boai() == 0)
{
textRect.Width -= num;
}
}
else
{
// When boah() is exactly 0 the box is raised one unit before the margins are applied.
if (0.0 == b.rll().boah())
{
textRect.Y -= 1f;
}
textRect.X += (float)b.rll().boag();
// Width loses boag()+boai() and height boah()+boaj(): margins 2, 3, 4, 5 turn 80 by 40 into 74 by
// 32 while X moves by 2 and Y by 3.
textRect.Width -= (float)(b.rll().boag() + b.rll().boai());
textRect.Y += (float)b.rll().boah();
textRect.Height -= (float)(b.rll().boah() + b.rll().boaj());
}
int height = b.rlx().Height;
if (textRect.Height < height)
{
float num2 = (height - textRect.Height) / 2f;
textRect = new System.Drawing.RectangleF(textRect.X, textRect.Y - num2, textRect.Width, height);
}
CanvasPainter.DrawLabel(a, b, textRect, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}

/// <summary>
/// Draws rmj() in rlu() with no fill or outline, grown to rlx().Height if needed, always black and
/// with Left and Top passed in place of the context's rlz() and rma().
/// </summary>
internal static void PaintOutlinedText(Canvas a, ElementContext b)
{
System.Drawing.RectangleF rectangleF = b.rlu();
int height = b.rlx().Height;
if (rectangleF.Height < height)
{
float num2 = (height - rectangleF.Height) / 2f;
rectangleF = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y - num2, rectangleF.Width, height);
}
CanvasPainter.DrawLabel(a, b, rectangleF, b.rmj(), b.rmc(), b.rlx(), System.Drawing.Color.Black, AutoFitMode.Left, AutoFitMode.Top);
}

/// <summary>
/// Draws a black frame over (rlq, rlr, rlo, rlp) whose top edge is broken where the text sits, and
/// centres the text vertically on that edge.
/// </summary>
internal static void PaintTooltip(Canvas a, ElementContext b)
{
System.Drawing.Drawing2D.GraphicsPath graphicsPath;
// num2 is the fixed 8-unit piece of top edge left of the text; num3 starts as the same piece on
// the right and is widened below to fill the rest.
float num2 = 8f;
float num3 = 8f;
OutlinePen pen = new OutlinePen(System.Drawing.Color.Black);
System.Drawing.SizeF size = a.lpn(b.rmj(), b.rlx());
System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
// If text plus both pieces is wider than rlo(), the text width is cut to rlo()-16; otherwise the
// right piece takes the slack. With rlo() 100 and text 40 wide, num3 becomes 52 and the gap runs
// from X+8 to X+48.
if (size.Width + num2 + num3 > b.rlo())
{
size.Width = b.rlo() - num2 - num3;
}
else
{
num3 = b.rlo() - num2 - size.Width;
}
graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
// The path runs from the left piece down the left side, along the bottom one unit inside it, up
// the right side and ends at the right piece, leaving the top open between them.
graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X + num2, rectangleF.Y);
graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X, rectangleF.Bottom - 1f);
graphicsPath.AddLine(rectangleF.X, rectangleF.Bottom - 1f, rectangleF.Right, rectangleF.Bottom - 1f);
graphicsPath.AddLine(rectangleF.Right, rectangleF.Bottom - 1f, rectangleF.Right, rectangleF.Y);
graphicsPath.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right - num3, rectangleF.Y);
a.lpn(pen, graphicsPath);
// The label box starts after the left piece and is raised by half its height, so the top edge runs
// through the middle of the text.
System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF(rectangleF.X + num2, rectangleF.Y - size.Height / 2f, size.Width, size.Height);
CanvasPainter.DrawLabel(a, b, rectangle, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}

/// <summary>
/// Paints a ControlColor panel over rlu() with white lines on the top and left edges, black lines
/// on the bottom and right edges, and a ControlDarkColor line one unit inside the bottom and right.
/// The label is drawn after rlu() is passed to lpo, between a.lpx() and a.lpn(GraphicsState), so
/// that lpo change is undone before returning.
/// </summary>
internal static void PaintTabFrame(Canvas a, ElementContext b)
{
System.Drawing.Drawing2D.GraphicsPath graphicsPath;
System.Drawing.Drawing2D.GraphicsPath graphicsPath2;
System.Drawing.Drawing2D.GraphicsPath graphicsPath3;
System.Drawing.Color ligntGray = ColorPalette.ControlColor;
System.Drawing.Color ligntDarkGray = ColorPalette.ControlDarkColor;
System.Drawing.Color white = System.Drawing.Color.White;
System.Drawing.Color black = System.Drawing.Color.Black;
System.Drawing.RectangleF rectangleF = b.rlu();
a.lpo(new System.Drawing.SolidBrush(ligntGray), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath.AddLine(rectangleF.X + 1f, rectangleF.Bottom - 1f, rectangleF.Right - 1f, rectangleF.Bottom - 1f);
graphicsPath.AddLine(rectangleF.Right - 1f, rectangleF.Y + 1f, rectangleF.Right - 1f, rectangleF.Bottom - 1f);
a.lpn(new OutlinePen(ligntDarkGray), graphicsPath);
graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath2.AddLine(rectangleF.X, rectangleF.Y, rectangleF.Right, rectangleF.Y);
graphicsPath2.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X, rectangleF.Bottom);
a.lpn(new OutlinePen(white), graphicsPath2);
graphicsPath3 = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath3.AddLine(rectangleF.X, rectangleF.Bottom, rectangleF.Right, rectangleF.Bottom);
graphicsPath3.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right, rectangleF.Bottom);
a.lpn(new OutlinePen(black), graphicsPath3);
// The state saved here is restored after the label, ending whatever lpo(rlu()) changed.
System.Drawing.Drawing2D.GraphicsState writeMetafileBrush = a.lpx();
a.lpo(b.rlu());
CanvasPainter.DrawLabel(a, b, b.rlu(), b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
a.lpn(writeMetafileBrush);
}

/// <summary>
/// Paints a 10-unit box 5 units in from the left of (rlq, rlr, rlo, rlp), vertically centred, with
/// a tick for cdr.Checked or a 50% hatch for cdr.Mixed, and its text to the right. State is saved
/// after the background and restored at the very end, so lpo(rect) and everything after it are
/// undone together.
/// </summary>
internal static void PaintCheckBox(Canvas a, ElementContext b)
{
ItemPainter.PaintBackgroundAndBorder(a, b);
System.Drawing.Drawing2D.GraphicsState graphicsState = a.lpx();
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
// Widths or heights of zero or less are raised to 0.01 so lpo is not given an empty rectangle.
if (rect.Width <= 0f)
{
rect.Width = 0.01f;
}
if (rect.Height <= 0f)
{
rect.Height = 0.01f;
}
a.lpo(rect);
float num = 10f;
// The box Y centres it: a 30-high element at Y 0 puts the 10-unit box at Y 10.
System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(rect.X + 5f, rect.Y + (rect.Height - num) / 2f, num, num);
System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
a.lpo(brush, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
if (b.rml() == cdr.Checked)
{
System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
// The tick is two segments from (3, 6) to (5, 8) and on to (7, 4), relative to the box corner.
graphicsPath.AddLine(rectangleF.X + 3f, rectangleF.Y + 6f, rectangleF.X + 5f, rectangleF.Y + 8f);
graphicsPath.AddLine(rectangleF.X + 5f, rectangleF.Y + 8f, rectangleF.X + 7f, rectangleF.Y + 4f);
a.lpn(new OutlinePen(System.Drawing.Color.Black), graphicsPath);
}
else if (b.rml() == cdr.Mixed)
{
System.Drawing.Brush brush2 = new GradientCapableBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, System.Drawing.Color.Black, System.Drawing.Color.White);
a.lpo(brush2, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
}
// The black outline is drawn last so it lies over the white, tick or hatch.
a.lpr(new OutlinePen(System.Drawing.Color.Black), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
if (!string.IsNullOrEmpty(b.rmj()))
{
System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
format.FormatFlags |= System.Drawing.StringFormatFlags.LineLimit;
// The layout box is at least rlo()+1 wide, at least as wide as the first character, and exactly
// one character tall; with LineLimit only whole lines that fit are laid out, so the text is
// measured as a single line.
float num2 = b.rlo() + 1f;
string s = StringPool.Lookup(-187829861);
if (b.rmj().Length > 0)
{
s = b.rmj().Substring(0, 1);
}
System.Drawing.SizeF sizeF = a.lpn(s, b.rlx());
if (num2 < sizeF.Width)
{
num2 = sizeF.Width;
}
float height = sizeF.Height;
System.Drawing.SizeF size = new System.Drawing.SizeF(num2, height);
System.Drawing.SizeF sizeF2 = a.lpn(b.rmj(), b.rlx(), size, format);
int spacing = (int)ExportHelper.ComputeLineSpacing(a, b.rlx());
// The label starts ComputeLineSpacing units, truncated to int, right of the box and is centred
// vertically on the element by its measured height.
System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(rectangleF.Right + spacing, rect.Y + (rect.Height - sizeF2.Height) / 2f, sizeF2.Width, sizeF2.Height);
CanvasPainter.DrawLabel(a, b, rect2, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}
a.lpn(graphicsState);
}

/// <summary>
/// Same layout as PaintCheckBox with a round marker: a 10-unit black circle, a white fill one unit
/// inside it and, for cdr.Checked, a black dot of half the diameter. Unlike PaintCheckBox it saves
/// no canvas state, never passes a lone rectangle to lpo, and draws the label without an empty-text
/// test.
/// </summary>
internal static void PaintRadioButton(Canvas a, ElementContext b)
{
int spacing;
System.Drawing.StringFormat format;
string text;
float height;
System.Drawing.SizeF size;
System.Drawing.SizeF sizeF;
System.Drawing.RectangleF rect;
System.Drawing.SizeF sizeF2;
System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
ItemPainter.PaintBackgroundAndBorder(a, b);
float num = 10f;
System.Drawing.RectangleF rectangleF3 = new System.Drawing.RectangleF(rect2.X + 5f, rect2.Y + (rect2.Height - num) / 2f, num, num);
a.lpo(new OutlinePen(System.Drawing.Color.Black), rectangleF3.X, rectangleF3.Y, rectangleF3.Width, rectangleF3.Height, 0f, 360f);
System.Drawing.Brush brush2 = new System.Drawing.SolidBrush(System.Drawing.Color.White);
// The fill is inset one unit on each side so the black circle stays visible; a 450-degree sweep
// from -90 covers the whole circle.
a.lpn(brush2, rectangleF3.X + 1f, rectangleF3.Y + 1f, rectangleF3.Width - 2f, rectangleF3.Height - 2f, -90f, 450f);
if (b.rml() == cdr.Checked)
{
// The dot is 5 units across at offset 2.5, leaving 2.5 on each side within the 10-unit circle.
a.lpn((System.Drawing.Brush)new System.Drawing.SolidBrush(System.Drawing.Color.Black), rectangleF3.X + 2.5f, rectangleF3.Y + 2.5f, num / 2f, num / 2f, 0f, 360f);
}
format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
format.FormatFlags |= System.Drawing.StringFormatFlags.LineLimit;
float num2 = b.rlo() + 1f;
text = StringPool.Lookup(-187829861);
if (b.rmj().Length > 0)
{
text = b.rmj().Substring(0, 1);
}
size = a.lpn(text, b.rlx());
if (num2 < size.Width)
{
num2 = size.Width;
}
height = size.Height;
sizeF = new System.Drawing.SizeF(num2, height);
sizeF2 = a.lpn(b.rmj(), b.rlx(), sizeF, format);
spacing = (int)ExportHelper.ComputeLineSpacing(a, b.rlx());
rect = new System.Drawing.RectangleF(rectangleF3.Right + spacing, rect2.Y + (rect2.Height - sizeF2.Height) / 2f, sizeF2.Width, sizeF2.Height);
CanvasPainter.DrawLabel(a, b, rect, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
}

/// <summary>
/// Paints rmm() items from index rmn(), one row per measured line height until rows reach the
/// bottom of rlu(), framing every row whose index is in rmo(). A 14-unit bar on the right holds two
/// small buttons and, when not every item fits, a thumb sized and placed by the visible share of
/// the list.
/// </summary>
internal static void PaintListBox(Canvas a, ElementContext b)
{
System.Drawing.Drawing2D.GraphicsPath graphicsPath;
System.Drawing.Drawing2D.GraphicsPath graphicsPath2;
float num4;
System.Drawing.RectangleF rectangleF = b.rlu();
float num = 14f;
// r is rlu() less the 14-unit bar; its black frame covers only the top, left and bottom.
System.Drawing.RectangleF r = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width - num, rectangleF.Height);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.White), r.X, r.Y, r.Width, r.Height);
graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath.AddLine(r.X, r.Y, r.Right, r.Y);
graphicsPath.AddLine(r.X, r.Y, r.X, r.Bottom);
graphicsPath.AddLine(r.X, r.Bottom, r.Right, r.Bottom);
a.lpn(new OutlinePen(System.Drawing.Color.Black), graphicsPath);
// Row height is the measured height of a pooled string in rlx().
System.Drawing.SizeF sizeF = a.lpn(StringPool.Lookup(-187829861), b.rlx());
float height = sizeF.Height;
float num2 = rectangleF.Y + 1f;
int i = b.rmn();
// Rows stop when rmm() is null, the list ends, or the next row's top reaches one unit above the
// bottom; the last row started may extend past rlu().Bottom.
for (; b.rmm() != null && i < b.rmm().Count && num2 < rectangleF.Bottom - 1f; i++)
{
string text2 = System.Convert.ToString(b.rmm()[i]);
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(rectangleF.X + 1f, num2, r.Width - 2f, height);
CanvasPainter.DrawLabel(a, b, rect, text2, b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
if (b.rmo() != null)
{
foreach (object selected in b.rmo())
{
// Each rmo() entry is converted with Convert.ToInt16 and compared to the row index, so duplicate
// entries draw the same frame again and entries outside the Int16 range throw.
if (System.Convert.ToInt16(selected) == i)
{
a.lpr(new OutlinePen(System.Drawing.Color.Black), rect.X, rect.Y, rect.Width, rect.Height);
}
}
}
num2 += height;
}
// lastRow is the index of the last row painted; if none was painted it is rmn()-1.
int lastRow = i - 1;
System.Drawing.RectangleF r2 = new System.Drawing.RectangleF(r.Right + 1f, r.Y, num, rectangleF.Height);
// The bar is filled one unit taller than the box.
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(212, 208, 200)), r2.X, r2.Y, r2.Width, r2.Height + 1f);
// The top button is painted inline with PaintButton's steps except the line one unit below its
// bottom.
System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(r2.X, r2.Y, num, 11f);
a.lpo(new System.Drawing.SolidBrush(ColorPalette.ControlColor), rect2.X, rect2.Y, rect2.Width, rect2.Height);
a.lpo(new OutlinePen(System.Drawing.Color.White), rect2.X + 1f, rect2.Y + 1f, rect2.X + 1f, rect2.Bottom - 1f);
a.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect2.X + 1f, rect2.Bottom, rect2.Right - 2f, rect2.Bottom);
a.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect2.Right - 1f, rect2.Y + 1f, rect2.Right - 1f, rect2.Bottom - 1f);
graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath2.AddLine(rect2.Right, rect2.Y, rect2.Right, rect2.Bottom);
graphicsPath2.AddLine(rect2.Right - 1f, rect2.Bottom, rect2.Right, rect2.Bottom);
a.lpn(new OutlinePen(System.Drawing.Color.Black), graphicsPath2);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.Black), rect2.X + 5f, rect2.Y + 5f, 2f, 2f);
// The bottom button occupies the last 11 units of the bar and goes through PaintButton.
System.Drawing.RectangleF rectangleF2 = new System.Drawing.RectangleF(r2.X, r2.Bottom - 11f, num, 11f);
ItemPainter.PaintButton(a, rectangleF2);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.Black), rectangleF2.X + 5f, rectangleF2.Y + 5f, 2f, 2f);
if (b.rmm() != null && lastRow - b.rmn() < b.rmm().Count - 1)
{
num4 = (float)(lastRow - b.rmn() + 1) / (float)b.rmm().Count * (rectangleF.Height - rect2.Height - rectangleF2.Height);
float num5 = (float)(b.rmn() + 1) / (float)b.rmm().Count * (rectangleF.Height - rect2.Height - rectangleF2.Height);
System.Drawing.RectangleF rectangle = new System.Drawing.RectangleF(r2.X, r2.Y + rect2.Height + num5, num, num4);
ItemPainter.PaintButton(a, rectangle);
}
}

/// <summary>
/// Paints a raised button: ControlColor fill, a white inner left line, ControlDarkColor inner
/// bottom and right lines, and a black right edge plus a black line one unit below rect.Bottom, so
/// it draws one unit taller than rect.
/// </summary>
private static void PaintButton(Canvas a, System.Drawing.RectangleF rect)
{
a.lpo(new System.Drawing.SolidBrush(ColorPalette.ControlColor), rect.X, rect.Y, rect.Width, rect.Height);
a.lpo(new OutlinePen(System.Drawing.Color.White), rect.X + 1f, rect.Y + 1f, rect.X + 1f, rect.Bottom - 1f);
a.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect.X + 1f, rect.Bottom, rect.Right - 2f, rect.Bottom);
a.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect.Right - 1f, rect.Y + 1f, rect.Right - 1f, rect.Bottom - 1f);
System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath.AddLine(rect.Right, rect.Y, rect.Right, rect.Bottom);
graphicsPath.AddLine(rect.Right - 1f, rect.Bottom, rect.Right, rect.Bottom);
graphicsPath.AddLine(rect.Right - 1f, rect.Bottom, rect.Right - 1f, rect.Bottom + 1f);
graphicsPath.AddLine(rect.X, rect.Bottom + 1f, rect.Right - 1f, rect.Bottom + 1f);
a.lpn(new OutlinePen(System.Drawing.Color.Black), graphicsPath);
}

/// <summary>
/// Paints a white field in rlu() with a button along its right edge holding a downward triangle;
/// fields wider than tall also show rmp() 5 units in from rlq(). A gray border is drawn last over
/// everything.
/// </summary>
internal static void PaintDropArrow(Canvas a, ElementContext b)
{
System.Drawing.PointF pointF3;
System.Drawing.RectangleF rectangleF = b.rlu();
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
float num = 0f;
// num is the shorter side, so in a wide field the button is as wide as the field is tall, and a
// field taller than wide is filled by the button.
num = ((!(rectangleF.Width > rectangleF.Height)) ? rectangleF.Width : rectangleF.Height);
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(rectangleF.Right - num, rectangleF.Y, num, rectangleF.Height);
ItemPainter.PaintButtonFace(a, rect);
// Triangle size comes from half the button's shorter side: a 20 by 20 button gives num2 10 and
// num3 5, an apex 2 below the centre and a base 5 above the apex, 10 wide.
float num2 = rect.Width / 2f;
if (rect.Height < rect.Width)
{
num2 = rect.Height / 2f;
}
float num3 = num2 / 2f;
System.Drawing.PointF pointF = new System.Drawing.PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f + num3 * 0.4f);
System.Drawing.PointF pointF2 = new System.Drawing.PointF(pointF.X - num2 / 2f, pointF.Y - num3);
pointF3 = new System.Drawing.PointF(pointF.X + num2 / 2f, pointF2.Y);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF[]
{
pointF,
pointF2,
pointF3
});
// Text appears only when the field is wider than tall and rmp() is neither null nor empty;
// DrawLabel gets Left and Center instead of rlz() and rma().
if (rectangleF.Width > rectangleF.Height && !string.IsNullOrEmpty(b.rmp()))
{
System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
rect2.X += 5f;
CanvasPainter.DrawLabel(a, b, rect2, b.rmp(), b.rmc(), b.rlx(), b.rly(), AutoFitMode.Left, AutoFitMode.Center);
}
a.lpr(new OutlinePen(System.Drawing.Color.FromArgb(130, 135, 144)), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
}

/// <summary>
/// Paints a boxed label under an offset chosen from rnb(), rnc(), rnd() and rne(), two thick lines
/// along its right and bottom edges, then, after the saved state is restored, a thin pen with a 3
/// by 3 arrow cap from pt to point. The same comparisons pick both the offset and the arrow ends.
/// </summary>
internal static void PaintArrowConnector(Canvas a, ElementContext b)
{
System.Drawing.PointF pt2;
System.Drawing.RectangleF rect;
System.Drawing.Drawing2D.GraphicsState graphicsState = a.lpx();
// rne()>rnc() with rnd()+1<=rnb() gives (rnh(), 0); rnd()+1>rnb() with rne()<=rnc() gives (0,
// rni()); both exceeded gives (0, 0); otherwise (rnh(), rni()).
if (b.rne() > b.rnc() && b.rnd() + 1 <= b.rnb())
{
a.lpt(b.rnh(), 0f);
}
else if (b.rnd() + 1 > b.rnb() && b.rne() <= b.rnc())
{
a.lpt(0f, b.rni());
}
else if (b.rnd() + 1 > b.rnb() && b.rne() > b.rnc())
{
a.lpt(0f, 0f);
}
else
{
a.lpt(b.rnh(), b.rni());
}
ItemPainter.PaintBackgroundAndBorder(a, b);
System.Drawing.RectangleF rectangleF = b.rlu();
// Text is inset 3 units on the left and right and 1 unit top and bottom, drawn black with Left and
// Top.
rectangleF.Inflate(-3f, -1f);
CanvasPainter.DrawLabel(a, b, rectangleF, b.rmj(), b.rmc(), b.rlx(), System.Drawing.Color.Black, AutoFitMode.Left, AutoFitMode.Top);
System.Drawing.RectangleF rectangleF2 = b.rlu();
System.Drawing.PointF pt = new System.Drawing.PointF(rectangleF2.X, rectangleF2.Y);
// The edge lines sit one unit outside the box: the right one from 3 below its top to 2 below its
// bottom, the bottom one from 3 in from its left to 3 past its right, both with aupm set to 3.
System.Drawing.PointF pointF3 = new System.Drawing.PointF(rectangleF2.Right + 1f, rectangleF2.Y + 3f);
pt2 = new System.Drawing.PointF(rectangleF2.Right + 1f, rectangleF2.Bottom + 2f);
System.Drawing.PointF pointF4 = new System.Drawing.PointF(rectangleF2.X + 3f, rectangleF2.Bottom + 1f);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
pen.aupm(3f);
a.lpn(pen, pointF3, pt2);
pt2 = new System.Drawing.PointF(rectangleF2.Right + 3f, rectangleF2.Bottom + 1f);
a.lpn(pen, pointF4, pt2);
// Restoring here means the arrow is not affected by the lpt call made at the start.
a.lpn(graphicsState);
pen.aupm(1f);
System.Drawing.Drawing2D.AdjustableArrowCap customEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(3f, 3f);
pen.aupk(customEndCap);
// Defaults run from the top-left of rlu() to (rnh(), rni()); the branches below move one or both
// ends and leave the defaults when no inner condition holds.
System.Drawing.PointF point = new System.Drawing.PointF(b.rnh(), b.rni());
if (b.rne() > b.rnc() && b.rnd() + 1 <= b.rnb())
{
// First case: the arrow ends at (rnh(), 0) and starts at X 0, 5 above the bottom of rmv(), or at
// (0, rni()) when rni() is less than the rlu() height.
float x = 0f;
rect = b.rmv();
pt = new System.Drawing.PointF(x, rect.Height - 5f);
point = new System.Drawing.PointF(b.rnh(), 0f);
float num = b.rni();
rectangleF = b.rlu();
if (num < rectangleF.Height)
{
pt = new System.Drawing.PointF(0f, b.rni());
}
}
else if (b.rnd() + 1 > b.rnb() && b.rne() <= b.rnc())
{
// Second case: the arrow ends at (rlu() width, rni()) and starts 5 left of rmv()'s right edge at Y
// 0, or at (rnh(), 0) when rnh() is less than the rlu() width.
rect = b.rmv();
pt = new System.Drawing.PointF(rect.Width - 5f, 0f);
rect = b.rlu();
point = new System.Drawing.PointF(rect.Width, b.rni());
float num2 = b.rnh();
rect = b.rlu();
if (num2 < rect.Width)
{
pt = new System.Drawing.PointF(b.rnh(), 0f);
}
}
else if (b.rnd() + 1 > b.rnb() && b.rne() > b.rnc())
{
// Third case splits on whether rni() exceeds the rlu() height and rnh() its width; past both it
// ends at the far corner, past only the width at the top-right, past only the height at 5 left of
// rmv()'s width on the bottom, and with neither the defaults stay.
rect = b.rlu();
if (b.rni() > rect.Height && b.rnh() > rect.Width)
{
rect = b.rmv();
pt = new System.Drawing.PointF(rect.Width - 5f, b.rni());
rect = b.rlu();
point = new System.Drawing.PointF(rect.Width, rect.Height);
}
else if (b.rni() <= rect.Height && b.rnh() > rect.Width)
{
rect = b.rmv();
pt = new System.Drawing.PointF(rect.Width - 5f, b.rni());
rect = b.rlu();
point = new System.Drawing.PointF(rect.Width, 0f);
}
else if (b.rni() > rect.Height && b.rnh() <= rect.Width)
{
float x3 = b.rnh();
rect = b.rmv();
pt = new System.Drawing.PointF(x3, rect.Height - 5f);
float x4 = rect.Width - 5f;
rect = b.rlu();
point = new System.Drawing.PointF(x4, rect.Height);
}
}
a.lpn(pen, pt, point);
}

/// <summary>
/// Paints a light-gray panel over rlu() with one-pixel shade lines on its bottom, left and right
/// edges, two pixel tables near its top and bottom, and a seven-row thumb placed by rmq() between
/// rmr() and rms(). Every shade is used for R, G and B alike, and every pixel is drawn as a
/// one-unit line.
/// </summary>
internal static void PaintWindowChrome(Canvas a, ElementContext b)
{
int num5;
float height;
System.Drawing.RectangleF rect = b.rlu();
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(240, 240, 240)), rect.X, rect.Y, rect.Width, rect.Height);
// Six lines step upward from the bottom edge, one unit apart, each with its own shade.
float num = rect.Bottom - 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(234, 234, 234)), rect.Left, num, rect.Right, num);
num -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(244, 244, 244)), rect.Left, num, rect.Right, num);
num -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(244, 244, 244)), rect.Left, num, rect.Right, num);
num -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(243, 243, 243)), rect.Left, num, rect.Right, num);
num -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(242, 242, 242)), rect.Left, num, rect.Right, num);
num -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(241, 241, 241)), rect.Left, num, rect.Right, num);
// Six vertical lines step right from the left edge, then three step left from the right edge.
float num2 = rect.Left;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(248, 248, 248)), num2, rect.Top, num2, rect.Bottom);
num2 += 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(227, 227, 227)), num2, rect.Top, num2, rect.Bottom);
num2 += 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(227, 227, 227)), num2, rect.Top, num2, rect.Bottom);
num2 += 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(231, 231, 231)), num2, rect.Top, num2, rect.Bottom);
num2 += 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(237, 237, 237)), num2, rect.Top, num2, rect.Bottom);
num2 += 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(239, 239, 239)), num2, rect.Top, num2, rect.Bottom);
num2 = rect.Right - 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(234, 234, 234)), num2, rect.Top, num2, rect.Bottom);
num2 -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(242, 242, 242)), num2, rect.Top, num2, rect.Bottom);
num2 -= 1f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(241, 241, 241)), num2, rect.Top, num2, rect.Bottom);
// Each entry is drawn as one gray pixel; rows go down and columns go right.
int[,] array = new int[,]
{
{
245,
246,
243,
241,
236,
246,
238,
249,
243,
242,
241,
240,
240,
240,
240
},
{
237,
235,
232,
237,
242,
245,
247,
244,
244,
244,
242,
242,
241,
240,
240
},
{
240,
245,
242,
239,
250,
243,
243,
34,
246,
244,
243,
241,
240,
240,
240
},
{
244,
231,
242,
247,
245,
249,
32,
36,
66,
249,
242,
242,
242,
241,
240
},
{
239,
247,
245,
248,
236,
33,
42,
89,
88,
78,
254,
243,
248,
240,
234
},
{
241,
247,
243,
246,
31,
55,
86,
117,
116,
93,
78,
240,
244,
246,
244
},
{
238,
243,
247,
45,
78,
125,
153,
154,
155,
148,
126,
113,
252,
237,
247
},
{
243,
247,
104,
138,
176,
191,
186,
191,
191,
196,
195,
193,
167,
246,
246
},
{
241,
249,
242,
249,
241,
251,
247,
244,
239,
246,
247,
239,
239,
243,
247
},
{
242,
245,
249,
243,
243,
241,
244,
247,
247,
250,
248,
240,
250,
249,
234
}
};
// Rows and columns bound the loops. The table is centred horizontally and vertically on a point
// half the width below the top; lo/2 and num5/2 are integer divisions, so with 15 columns, 10 rows
// and width 17 the table starts at X+1.5 and Y+3.5.
num5 = ArrayHelper.GetDimensionLength(array, 0);
int lo = ArrayHelper.GetDimensionLength(array, 1);
float x = rect.X + rect.Width / 2f - lo / 2;
float y = rect.Y + rect.Width / 2f - num5 / 2;
for (int i = 0; i < num5; i++)
{
float num3 = x;
for (int j = 0; j < lo; j++)
{
int num4 = array[i, j];
// Each value is drawn as a line from num3 to num3+1 on row y.
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(num4, num4, num4)), num3, y, num3 + 1f, y);
num3 += 1f;
}
y += 1f;
}
int[,] array2 = new int[,]
{
{
242,
248,
241,
245,
249,
242,
243,
246,
245,
241,
251,
238,
244,
245
},
{
244,
245,
243,
240,
245,
244,
249,
247,
241,
248,
243,
247,
249,
245
},
{
246,
55,
45,
31,
29,
35,
28,
26,
37,
41,
84,
122,
244,
233
},
{
244,
247,
100,
104,
88,
84,
91,
85,
108,
156,
180,
238,
245,
251
},
{
244,
245,
249,
124,
130,
132,
121,
155,
183,
204,
246,
247,
245,
239
},
{
241,
241,
246,
243,
133,
139,
154,
178,
198,
241,
245,
245,
241,
243
},
{
240,
241,
246,
242,
247,
132,
185,
205,
254,
244,
253,
238,
237,
239
},
{
240,
239,
245,
244,
242,
251,
189,
244,
241,
246,
236,
238,
247,
241
},
{
240,
239,
240,
241,
244,
245,
246,
245,
244,
240,
240,
240,
240,
240
}
};
// The second table is centred on a point half the width above the bottom; with width 17 and 9 rows
// its first row is 12.5 above the bottom.
num5 = ArrayHelper.GetDimensionLength(array2, 0);
lo = ArrayHelper.GetDimensionLength(array2, 1);
x = rect.X + rect.Width / 2f - lo / 2;
y = rect.Bottom - rect.Width / 2f - num5 / 2;
for (int k = 0; k < num5; k++)
{
float num3 = x;
for (int l = 0; l < lo; l++)
{
int num6 = array2[k, l];
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(num6, num6, num6)), num3, y, num3 + 1f, y);
num3 += 1f;
}
y += 1f;
}
// array3 shades the thumb's seven rows: its first and last entries the top and bottom lines, its
// middle five the rows beside the corner table.
int[] array3 = new int[]
{
154,
227,
221,
215,
211,
221,
150
};
// Single shades for the thumb's edge columns, and cornerShades for its four corner pixels.
int rightEdgeShade = 150;
int rightInnerShade = 207;
int leftEdgeShade = 151;
int[] cornerShades = new int[]
{
203,
206,
199,
187
};
// array4 is drawn at the thumb's left end: five rows from height-2 down, six columns from X+2.
int[,] array4 = new int[,]
{
{
246,
246,
246,
242,
241,
239
},
{
245,
245,
243,
240,
238,
236
},
{
245,
243,
240,
236,
234,
232
},
{
244,
241,
236,
233,
231,
230
},
{
228,
241,
239,
236,
235,
234
}
};
// This is the thumb's vertical position. The track runs between two end buttons, each one width
// tall, and the position is scaled by rmq - rmr over the span rms - rmr. For Y = 0, width 17, height
// 200, rmr = 0, rmq = 50 and a span of 100, it is 17 + 166*0.5 = 100.
height = rect.Y + rect.Width + (b.rms() == b.rmr() ? 0f : (rect.Height - 2f * rect.Width) * (b.rmq() - b.rmr()) / (b.rms() - b.rmr()));
// height is the thumb centre from the line above; when rms() equals rmr() the scaled part is
// skipped and the centre sits one width below the top.
num5 = ArrayHelper.GetDimensionLength(array4, 0);
lo = ArrayHelper.GetDimensionLength(array4, 1);
x = rect.X + 2f;
y = height - 2f;
for (int m = 0; m < num5; m++)
{
float num3 = x;
for (int n = 0; n < lo; n++)
{
int num8 = array4[m, n];
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(num8, num8, num8)), num3, y, num3 + 1f, y);
num3 += 1f;
}
y += 1f;
}
// Corner pixels sit one row above and below the table rows, at X+1 to X+2 and at Right-3 to
// Right-2.
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(cornerShades[0], cornerShades[0], cornerShades[0])), rect.X + 1f, height - 3f, rect.X + 2f, height - 3f);
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(cornerShades[1], cornerShades[1], cornerShades[1])), rect.Right - 3f, height - 3f, rect.Right - 2f, height - 3f);
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(cornerShades[2], cornerShades[2], cornerShades[2])), rect.X + 1f, height + 3f, rect.X + 2f, height + 3f);
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(cornerShades[3], cornerShades[3], cornerShades[3])), rect.Right - 3f, height + 3f, rect.Right - 2f, height + 3f);
// The middle entries of array3 continue each table row to the right, from just past the six table
// columns to Right-3.
float num9 = rect.X + 2f + ArrayHelper.GetDimensionLength(array4, 1);
y = height - 2f;
for (int num10 = 1; num10 < array3.Length - 1; num10++)
{
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(array3[num10], array3[num10], array3[num10])), num9, y, rect.Right - 3f, y);
y += 1f;
}
num9 = rect.X + 2f;
y = height - 3f;
// The top and bottom thumb lines run from X+2 to Right-3 at height-3 and height+3, so the thumb is
// seven rows tall centred on height.
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(array3[0], array3[0], array3[0])), num9, y, rect.Right - 3f, y);
num9 = rect.X + 2f;
y = height + 3f;
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(array3[array3.Length - 1], array3[array3.Length - 1], array3[array3.Length - 1])), num9, y, rect.Right - 3f, y);
// Edge columns at X+1, Right-2 and Right-3 each cover the five middle rows.
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(leftEdgeShade, leftEdgeShade, leftEdgeShade)), rect.X + 1f, height - 2f, rect.X + 1f, height + 2f);
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(rightEdgeShade, rightEdgeShade, rightEdgeShade)), rect.Right - 2f, height - 2f, rect.Right - 2f, height + 2f);
a.lpo(new OutlinePen(System.Drawing.Color.FromArgb(rightInnerShade, rightInnerShade, rightInnerShade)), rect.Right - 3f, height - 2f, rect.Right - 3f, height + 2f);
}

/// <summary>
/// Paints two stacked buttons in the top and bottom halves of rlu(), over a white fill, with an
/// upward triangle in the top one and a downward one in the bottom. Triangle size comes from the
/// top half and is reused for the bottom half, which has the same size.
/// </summary>
internal static void PaintSpinButtons(Canvas a, ElementContext b)
{
System.Drawing.PointF pointF3;
System.Drawing.RectangleF rectangleF = b.rlu();
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height / 2f);
ItemPainter.PaintButtonFace(a, rect);
float num = rect.Width / 2f;
if (rect.Height < rect.Width)
{
num = rect.Height / 2f;
}
float num2 = num / 2f;
// The apex sits 0.4·num2 above the centre and the base num2 below the apex: a 20 by 10 half gives
// num 5, num2 2.5, an apex 1 above centre and a base 1.5 below it, 5 wide.
System.Drawing.PointF pointF = new System.Drawing.PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f - num2 * 0.4f);
System.Drawing.PointF pointF2 = new System.Drawing.PointF(pointF.X - num / 2f, pointF.Y + num2);
pointF3 = new System.Drawing.PointF(pointF.X + num / 2f, pointF2.Y);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF[]
    {
        pointF,
        pointF2,
        pointF3
    });
System.Drawing.RectangleF rect2 = new System.Drawing.RectangleF(rectangleF.X, rectangleF.Y + rectangleF.Height / 2f, rectangleF.Width, rectangleF.Height / 2f);
ItemPainter.PaintButtonFace(a, rect2);
// The lower triangle mirrors it: apex 0.4·num2 below its centre, base num2 above.
pointF = new System.Drawing.PointF(rect2.X + rect2.Width / 2f, rect2.Y + rect2.Height / 2f + num2 * 0.4f);
pointF2 = new System.Drawing.PointF(pointF.X - num / 2f, pointF.Y - num2);
pointF3 = new System.Drawing.PointF(pointF.X + num / 2f, pointF2.Y);
a.lpo(new System.Drawing.SolidBrush(System.Drawing.Color.Black), new System.Drawing.PointF[]
{
pointF,
pointF2,
pointF3
});
}

/// <summary>
/// Paints the image from the stream ExportHelper.OpenSourceStream gives for rkp, under the
/// BuildRotationMatrix transform, over an optional fill and under an optional outline. A null or
/// zero-length stream ends the call after the fill, so no outline is drawn; a stream
/// Image.FromStream rejects is closed and reported as a FormulaException with ErrorKind.IO.
/// </summary>
internal static void PaintPictureItem(Canvas a, ElementContext b)
{
System.Drawing.Drawing2D.Matrix value = ItemPainter.BuildRotationMatrix(b);
a.lpn(value);
System.Drawing.Image image = null;
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
if (!b.rlv().arwz())
{
System.Drawing.Brush brush = CanvasPainter.CreateFillBrushForRect(b.rlv(), rect);
a.lpo(brush, rect);
}
System.IO.Stream stream = ExportHelper.OpenSourceStream((AnnotationField)b.rkp);
if (stream == null || stream.Length == 0L)
{
if (stream != null)
{
stream.Close();
}
return;
}
ImageFormatCode imageType = bwi.adlq(stream);
// When PageRenderer3.IsImageSupported accepts the ImageFormatCode from bwi.adlq, the stream is
// swapped for the ReplaceTransparentColor result, the old one closed and the new one rewound so
// FromStream reads from its start.
if (PageRenderer3.IsImageSupported(b.rkp, imageType))
{
System.IO.Stream stream2 = PageRenderer3.ReplaceTransparentColor(b.rkp, stream);
stream.Close();
stream = stream2;
stream.Position = 0L;
}
try
{
image = System.Drawing.Image.FromStream(stream);
}
catch (System.ArgumentException)
{
stream.Close();
throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187851716));
}
// With GetFlagOne() set, the image is copied into a Bitmap, the loaded image disposed and the
// ExportHelper.CopyBitmap result used; if that throws, the Bitmap copy is kept.
if (b.rkp.GetShadowFormat().GetFlagOne())
{
System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image);
try
{
image.Dispose();
System.Drawing.Bitmap bitmap2 = ExportHelper.CopyBitmap(bitmap);
image = bitmap2;
}
catch
{
image = bitmap;
}
}
if (image == null)
{
if (stream != null)
{
stream.Close();
}
return;
}
ProfileState profile = b.rkp.GetShadowFormat();
// Crops are fractions of the image size: ReadRawC and ReadRawD cut the horizontal span, ReadRawA
// and ReadRawB the vertical. A 200 by 100 image with 0.1 and 0.2 horizontally and no vertical crop
// gives a source area at X 20, width 140, full height.
double cropLeft = profile.ReadRawC();
double cropRight = profile.ReadRawD();
double cropTop = profile.ReadRawA();
double cropBottom = profile.ReadRawB();
System.Drawing.Size size2 = image.Size;
float x = (float)(size2.Width * cropLeft);
size2 = image.Size;
float num = (float)(size2.Height * cropTop);
size2 = image.Size;
float width2 = (float)(size2.Width * (1.0 - cropLeft - cropRight));
size2 = image.Size;
float num5 = (float)(size2.Height * (1.0 - cropTop - cropBottom));
// Any nonzero crop draws that source area into the destination truncated to whole units; the
// grayscale step below is not reached in that case.
if (cropLeft + cropRight + cropTop + cropBottom != 0.0)
{
if (image != null)
{
a.lpn(image, new System.Drawing.Rectangle((int)b.rlq(), (int)b.rlr(), (int)b.rlo(), (int)b.rlp()), x, num, width2, num5, System.Drawing.GraphicsUnit.Pixel);
}
}
else if (image != null)
{
// Without crops, GetFlagOne() or GetFlagTwo() swaps the image for a CreateGrayscaleBitmap copy
// sized to the destination, unless either size truncates to 0; with neither flag it is drawn as
// loaded.
if (!profile.GetFlagOne() && !profile.GetFlagTwo())
{
a.lpn(image, b.rlq(), b.rlr(), b.rlo(), b.rlp());
}
else
{
if ((int)b.rlo() != 0 && (int)b.rlp() != 0)
{
System.Drawing.Image grey = ItemPainter.CreateGrayscaleBitmap(image, b);
image.Dispose();
image = grey;
}
a.lpn(image, b.rlq(), b.rlr(), b.rlo(), b.rlp());
}
}
// The image is disposed before the stream is closed, since an Image made by Image.FromStream needs
// its stream open while it is used.
if (image != null)
{
image.Dispose();
}
if (stream != null)
{
stream.Close();
}
if (!b.rlw().nzn())
{
ArrowKind nzu = b.rlw().nzu();
ArrowKind nzx = b.rlw().nzx();
b.rlw().nzn(ArrowKind.None);
b.rlw().nzo(ArrowKind.None);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
// Unlike the inward insets used for text, the outline box grows by half the stroke on each side: a
// stroke of 4 grows it by 2 per side. Arrow kinds are cleared while the pen is built and restored
// after drawing.
rect.Inflate(b.rlw().nzt() / 2f, b.rlw().nzt() / 2f);
a.lpr(pen, rect.X, rect.Y, rect.Width, rect.Height);
b.rlw().nzn(nzu);
b.rlw().nzo(nzx);
}
}

/// <summary>
/// Builds the transform for the rlq()/rlr()/rlo()/rlp() box: a mirror about its centre where rmu()
/// mirrors X and rmt() mirrors Y, a turn of rls() degrees about the same centre, and, when rlt()
/// and rnp() are true and rkn and rkl false, a final shift by half the height-width difference.
/// </summary>
internal static System.Drawing.Drawing2D.Matrix BuildRotationMatrix(ElementContext a)
{
System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(a.rlq(), a.rlr(), a.rlo(), a.rlp());
float num = rectangleF.X + rectangleF.Width / 2f;
float num2 = rectangleF.Y + rectangleF.Height / 2f;
// A scale of -1 with offset 2·centre maps x to 2·cx−x: with cx 50, x 30 becomes 70 and the centre
// stays put.
System.Drawing.Drawing2D.Matrix matrix2 = new System.Drawing.Drawing2D.Matrix(a.rmu() ? (-1) : 1, 0f, 0f, a.rmt() ? (-1) : 1, a.rmu() ? ((float)ExportHelper.PassThroughFloat(num) * 2f) : 0f, a.rmt() ? ((float)ExportHelper.PassThroughFloat(num2) * 2f) : 0f);
System.Drawing.Drawing2D.Matrix matrix = matrix2;
// One mirror reverses the sense of rotation, so the angle is negated when exactly one flip is on;
// two mirrors cancel and keep it.
int angle = (a.rmu() ^ a.rmt()) ? (-a.rls()) : a.rls();
// RotateAt prepends by default, so a point is turned first and mirrored after.
matrix.RotateAt((float)angle, new System.Drawing.PointF((float)ExportHelper.PassThroughFloat(num), (float)ExportHelper.PassThroughFloat(num2)));
if (a.rlt() && !a.rkn && !a.rkl && a.rnp())
{
// The shift is appended after mirror and turn: width 100 and height 40 move by (-30, 30).
matrix2.Translate((float)ExportHelper.PassThroughFloat(rectangleF.Height / 2f - rectangleF.Width / 2f), (float)ExportHelper.PassThroughFloat(rectangleF.Width / 2f - rectangleF.Height / 2f), System.Drawing.Drawing2D.MatrixOrder.Append);
}
return matrix2;
}

/// <summary>
/// Returns a new Bitmap of the image scaled to rlo() by rlp() with every non-transparent pixel made
/// opaque gray; fully transparent pixels are left as scaled.
/// </summary>
private static System.Drawing.Bitmap CreateGrayscaleBitmap(System.Drawing.Image a, ElementContext b)
{
System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(a, (int)b.rlo(), (int)b.rlp());
float num4 = 0.8f;
for (int i = bitmap.Width - 1; i >= 0; i--)
{
for (int j = bitmap.Height - 1; j >= 0; j--)
{
System.Drawing.Color pixel = bitmap.GetPixel(i, j);
byte a2 = pixel.A;
int num = pixel.R;
int num2 = pixel.G;
int num3 = pixel.B;
if (a2 != 0)
{
// Pure black is first turned white, so it ends as 204 gray rather than 0.
if (num + num3 + num2 == 0)
{
num = (num2 = (num3 = 255));
}
// Gray is the truncated average of the channels, each first scaled by 0.8 and truncated: R 100, G
// 150, B 200 gives (80+120+160)/3 = 120.
int num5 = ((int)((float)num * num4) + (int)((float)num3 * num4) + (int)((float)num2 * num4)) / 3;
// Alpha is forced to 255, so a half-transparent pixel becomes opaque.
bitmap.SetPixel(i, j, System.Drawing.Color.FromArgb(255, num5, num5, num5));
}
}
}
return bitmap;
}

/// <summary>
/// Paints the link image bytes of the EmbeddedOleObject in rkp into (rlq, rlr, rlo, rlp) after
/// ApplyImageAdjustments and any crop, then an outline grown by half the stroke. A null byte array,
/// empty stream or zero-size box skips the picture but still draws the outline.
/// </summary>
internal static void PaintImageItem(Canvas a, ElementContext b)
{
System.Drawing.Image image = null;
System.IO.Stream stream = null;
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(b.rlq(), b.rlr(), b.rlo(), b.rlp());
EmbeddedOleObject oleObject = (EmbeddedOleObject)b.rkp;
byte[] array = oleObject.GetLinkImage();
if (array != null)
{
// When bwi.adls accepts GetPreviewSize(), the bytes are replaced by the bwi.adlr result before
// loading.
if (bwi.adls(oleObject.GetPreviewSize()))
{
array = bwi.adlr(array, oleObject.GetPreviewSize());
}
stream = new System.IO.MemoryStream(array);
if (stream != null && stream.Length != 0L)
{
image = System.Drawing.Image.FromStream(stream);
if (image != null && rect.Width != 0f && rect.Height != 0f)
{
double cropLeft = b.rkp.GetShadowFormat().ReadRawC();
double cropRight = b.rkp.GetShadowFormat().ReadRawD();
double cropTop = b.rkp.GetShadowFormat().ReadRawA();
double cropBottom = b.rkp.GetShadowFormat().ReadRawB();
// image is passed by ref and may come back as a new Image; the crop sizes below are taken from the
// adjusted image.
ItemPainter.ApplyImageAdjustments(ref image, b.rkp.GetShadowFormat());
System.Drawing.Size size;
if (cropLeft + cropRight + cropTop + cropBottom != 0.0)
{
size = image.Size;
float num = (float)(size.Width * cropLeft);
size = image.Size;
float num2 = (float)(size.Height * cropTop);
size = image.Size;
float num3 = (float)(size.Width * (1.0 - cropLeft - cropRight));
size = image.Size;
float height = (float)(size.Height * (1.0 - cropTop - cropBottom));
// The cropped area is widened by half a unit on every side: a 100 by 80 image with every crop at
// 0.1 gives X 9.5, Y 7.5, width 81, height 65.
float num4 = 0.5f;
System.Drawing.RectangleF destRect = new System.Drawing.RectangleF(num - num4, num2 - num4, num3 + 2f * num4, height + 2f * num4);
a.lpn(image, rect, destRect, System.Drawing.GraphicsUnit.Pixel);
}
else
{
size = image.Size;
// An uncropped image with zero width or height is not drawn.
if (size.Width != 0)
{
size = image.Size;
if (size.Height != 0)
{
a.lpn(image, b.rlq(), b.rlr(), b.rlo(), b.rlp());
}
}
}
}
if (image != null)
{
image.Dispose();
}
}
if (stream != null)
{
stream.Close();
}
}
if (b.rlw().nzn())
{
return;
}
ArrowKind nzu = b.rlw().nzu();
ArrowKind nzx = b.rlw().nzx();
b.rlw().nzn(ArrowKind.None);
b.rlw().nzo(ArrowKind.None);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
rect.Inflate(b.rlw().nzt() / 2f, b.rlw().nzt() / 2f);
a.lpr(pen, rect.X, rect.Y, rect.Width, rect.Height);
b.rlw().nzn(nzu);
b.rlw().nzo(nzx);
}

/// <summary>
/// Replaces the image in turn with a grayscale version when either flag is set, a
/// brightness-adjusted one for a nonzero GetOffsetPercent(), and a contrast-adjusted one for a
/// nonzero GetGain(); each step uses the previous result and its size. A zero-size image is left as
/// it is.
/// </summary>
private static void ApplyImageAdjustments(ref System.Drawing.Image a, ProfileState b)
{
if (a.Width == 0 || a.Height == 0)
{
return;
}
if (b.GetFlagOne() || b.GetFlagTwo())
{
a = ExportHelper.ToGrayscale(a, a.Width, a.Height);
}
if (b.GetOffsetPercent() != 0.0)
{
a = ExportHelper.ApplyBrightness(a, a.Width, a.Height, b.GetOffsetPercent());
}
if (b.GetGain() != 0.0)
{
a = ExportHelper.ApplyContrast(a, a.Width, a.Height, b.GetGain());
}
}

/// <summary>
/// Returns the box whose corners lie where its diagonals cross the inscribed ellipse. With
/// semi-axes a and b the angle is atan(b/a) and the polar radius there places the corner at (a/√2,
/// b/√2) from the centre, so each side moves in by about 0.293 of its semi-axis: 100 by 60 becomes
/// about 70.7 by 42.4.
/// </summary>
internal static System.Drawing.RectangleF InsetForEllipse(System.Drawing.RectangleF a)
{
double num = a.Width / 2f;
double num2 = a.Height / 2f;
double num3 = System.Math.Atan(num2 / num);
double num4 = System.Math.Sqrt(1.0 / (System.Math.Cos(num3) * System.Math.Cos(num3) / (num * num) + System.Math.Sin(num3) * System.Math.Sin(num3) / (num2 * num2)));
float num5 = (float)(num - num4 * System.Math.Cos(num3));
float num6 = (float)(num2 - num4 * System.Math.Sin(num3));
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(a.X, a.Y, a.Width, a.Height);
rect.Inflate(-num5, -num6);
return rect;
}

/// <summary>
/// Builds a rectangle from two squares inscribed in circles of half the shorter and half the longer
/// side, both anchored at a.Location: the longer axis takes position and size from the larger
/// square, the shorter axis from the smaller. For 100 by 40 at the origin the result is about
/// (14.6, 5.9), sized 70.7 by 28.3.
/// </summary>
private static System.Drawing.RectangleF GetCenteredSquare(System.Drawing.RectangleF a, int b)
{
float num = 0f;
float num2 = 0f;
bool flag = true;
if (a.Width > a.Height)
{
flag = true;
num = a.Height / 2f;
num2 = a.Width / 2f;
}
else
{
flag = false;
num = a.Width / 2f;
num2 = a.Height / 2f;
}
System.Drawing.RectangleF rectangleF = ItemPainter.GetInscribedSquare(num, a.Location);
System.Drawing.RectangleF rectangleF2 = ItemPainter.GetInscribedSquare(num2, a.Location);
System.Drawing.PointF location = default(System.Drawing.PointF);
System.Drawing.SizeF size = default(System.Drawing.SizeF);
if (flag)
{
location.X = rectangleF2.Left;
location.Y = rectangleF.Top;
size.Width = rectangleF2.Width;
size.Height = rectangleF.Height;
}
else
{
location.X = rectangleF.Left;
location.Y = rectangleF2.Top;
size.Width = rectangleF.Width;
size.Height = rectangleF2.Height;
}
return new System.Drawing.RectangleF(location, size);
}

/// <summary>
/// Returns the square inscribed in a circle of radius a whose bounding square starts at b: centre
/// (b.X+a, b.Y+a), corners at 45 degrees, side a·√2. For a of 10 at the origin, about (2.93, 2.93)
/// with side 14.14.
/// </summary>
private static System.Drawing.RectangleF GetInscribedSquare(float a, System.Drawing.PointF b)
{
float x = b.X + a;
float y = b.Y + a;
double num = 0.7853981633974483;
float num2 = (float)(x - (double)a * System.Math.Cos(num));
float num3 = (float)(y - (double)a * System.Math.Sin(num));
float num4 = (float)(2.0 * (double)a * System.Math.Cos(num));
System.Drawing.RectangleF r = new System.Drawing.RectangleF(num2, num3, num4, num4);
return r;
}

/// <summary>
/// Fills rlu() with a brush built for its rectangle path when arwz() is false, then, unless nzn()
/// is true, outlines (rlq, rlr, rlo, rlp) with the arrow kinds cleared while the pen is built and
/// restored after drawing.
/// </summary>
private static void PaintBackgroundAndBorder(Canvas a, ElementContext b)
{
float num;
float num2;
if (!b.rlv().arwz())
{
System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
graphicsPath.AddRectangle(b.rlu());
System.Drawing.Brush brush = CanvasPainter.CreateFillBrush(b.rlv(), graphicsPath);
a.lpo(brush, b.rlu());
}
if (!b.rlw().nzn())
{
ArrowKind nzu = b.rlw().nzu();
ArrowKind nzx = b.rlw().nzx();
b.rlw().nzn(ArrowKind.None);
b.rlw().nzo(ArrowKind.None);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
float x = b.rlq();
float y = b.rlr();
num = b.rlo();
num2 = b.rlp();
// Strokes of 1 or less shrink width and height by half the stroke, so a 50 by 20 box with a 1-unit
// stroke is outlined as 49.5 by 19.5; thicker strokes keep the full size.
if (b.rlw().nzt() <= 1f)
{
num -= b.rlw().nzt() / 2f;
num2 -= b.rlw().nzt() / 2f;
}
a.lpr(pen, x, y, num, num2);
b.rlw().nzn(nzu);
b.rlw().nzo(nzx);
}
}

/// <summary>
/// Runs the faz constructor with the canvas, rlq(), rlr() and the context, then PaintLine on the
/// same canvas and context.
/// </summary>
internal static void PaintBorderedCell(Canvas a, ElementContext b)
{
new faz(a, b.rlq(), b.rlr(), b);
ItemPainter.PaintLine(a, b);
}

/// <summary>
/// This and each method after it except PaintWindowFrame construct one helper with the canvas, the
/// rlq()/rlr() origin and the context and call a single drawing method on it; here that method is
/// BuildShape.
/// </summary>
internal static void PaintSpacer(Canvas a, ElementContext b)
{
new PresetShape(a, b.rlq(), b.rlr(), b).BuildShape();
}

internal static void PaintSeparator(Canvas a, ElementContext b)
{
new isf(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHandle(Canvas a, ElementContext b)
{
new dos(a, b.rlq(), b.rlr(), b).kdu();
}

/// <summary>
/// GeometryRecord2 is entered through BuildRecord rather than kdu.
/// </summary>
internal static void PaintMarker(Canvas a, ElementContext b)
{
new GeometryRecord2(a, b.rlq(), b.rlr(), b).BuildRecord();
}

internal static void PaintBullet(Canvas a, ElementContext b)
{
new aju(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRuler(Canvas a, ElementContext b)
{
new iuj(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintLeaderDots(Canvas a, ElementContext b)
{
new PathPresetShape(a, b.rlq(), b.rlr(), b).Render();
}

/// <summary>
/// GeometryRecord is entered through Emit.
/// </summary>
internal static void PaintUnderline(Canvas a, ElementContext b)
{
new GeometryRecord(a, b.rlq(), b.rlr(), b).Emit();
}

internal static void PaintStrike(Canvas a, ElementContext b)
{
new dfz(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHighlight(Canvas a, ElementContext b)
{
new yu(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCursorBar(Canvas a, ElementContext b)
{
new fxj(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSelection(Canvas a, ElementContext b)
{
new gfw(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHoverFrame(Canvas a, ElementContext b)
{
new cxx(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFocusRing(Canvas a, ElementContext b)
{
new ArrowShapeGeometry2(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintDropShadow(Canvas a, ElementContext b)
{
new ShapeOutlineBuilder(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintGlow(Canvas a, ElementContext b)
{
new cab(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBevel(Canvas a, ElementContext b)
{
new ifq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintGroove(Canvas a, ElementContext b)
{
new jna(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRidge(Canvas a, ElementContext b)
{
new jyy(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintStripe(Canvas a, ElementContext b)
{
new te(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintDotGrid(Canvas a, ElementContext b)
{
new ArrowShape3(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintChevron(Canvas a, ElementContext b)
{
new geq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCrossMark(Canvas a, ElementContext b)
{
new fuz(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPlusMark(Canvas a, ElementContext b)
{
new ShapeLayout2(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMinusMark(Canvas a, ElementContext b)
{
new kac(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCheckMark(Canvas a, ElementContext b)
{
new ShapeGeometry4(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintStar(Canvas a, ElementContext b)
{
new tq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHeart(Canvas a, ElementContext b)
{
new jdz(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFlag(Canvas a, ElementContext b)
{
new iel(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBanner(Canvas a, ElementContext b)
{
new dqh(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRibbonTab(Canvas a, ElementContext b)
{
new AdjustedShapeRenderer(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintToolbarGrip(Canvas a, ElementContext b)
{
new RectangleGeometry(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintStatusDot(Canvas a, ElementContext b)
{
new ChamferedRectangleShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintProgressFill(Canvas a, ElementContext b)
{
new InsetRectShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintProgressTrack(Canvas a, ElementContext b)
{
new ParallelogramShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTickMarks(Canvas a, ElementContext b)
{
new fyo(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintScaleLabels(Canvas a, ElementContext b)
{
new elu(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTrackThumb(Canvas a, ElementContext b)
{
new hmv(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintKnobCap(Canvas a, ElementContext b)
{
new BannerShape(a, b.rlq(), b.rlr(), b).kdu();
}

/// <summary>
/// EdgePainter is entered through Paint.
/// </summary>
internal static void PaintNeedle(Canvas a, ElementContext b)
{
new EdgePainter(a, b.rlq(), b.rlr(), b).Paint();
}

internal static void PaintSparkline(Canvas a, ElementContext b)
{
new hpr(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHistogram(Canvas a, ElementContext b)
{
new dr(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPieSlice(Canvas a, ElementContext b)
{
new cgn(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintDoughnut(Canvas a, ElementContext b)
{
new TriangleShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintGaugeArc(Canvas a, ElementContext b)
{
new TabHeaderPainter(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintRadarGrid(Canvas a, ElementContext b)
{
new dlc(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBubble(Canvas a, ElementContext b)
{
new fao(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCallout(Canvas a, ElementContext b)
{
new CylinderGeometry(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSpeechTail(Canvas a, ElementContext b)
{
new fdn(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTabStrip(Canvas a, ElementContext b)
{
new iin(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMenuBar(Canvas a, ElementContext b)
{
new ScrollPathShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMenuItem(Canvas a, ElementContext b)
{
new ArcEndsRenderer(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSubmenuArrow(Canvas a, ElementContext b)
{
new ArrowShapeRenderer(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintIconFrame(Canvas a, ElementContext b)
{
new hej(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintThumbnail(Canvas a, ElementContext b)
{
new sb(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPlaceholder(Canvas a, ElementContext b)
{
new RoundedRectangleRenderer(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintWatermark(Canvas a, ElementContext b)
{
new czy(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintOverlay(Canvas a, ElementContext b)
{
new HexagonShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMask(Canvas a, ElementContext b)
{
new bss(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFrameCorner(Canvas a, ElementContext b)
{
new jzq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRuledLines(Canvas a, ElementContext b)
{
new jgx(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintGridCells(Canvas a, ElementContext b)
{
new cow(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintColumnHeader(Canvas a, ElementContext b)
{
new eed(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRowHeader(Canvas a, ElementContext b)
{
new eau(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSortArrow(Canvas a, ElementContext b)
{
new OctagonGeometry(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFilterIcon(Canvas a, ElementContext b)
{
new azp(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintLockIcon(Canvas a, ElementContext b)
{
new htu(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintWarningIcon(Canvas a, ElementContext b)
{
new EllipsePathShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintErrorIcon(Canvas a, ElementContext b)
{
new gsg(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintInfoIcon(Canvas a, ElementContext b)
{
new hg(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintQuestionIcon(Canvas a, ElementContext b)
{
new eke(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPlayIcon(Canvas a, ElementContext b)
{
new BorderPainter4(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintPauseIcon(Canvas a, ElementContext b)
{
new cjy(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintStopIcon(Canvas a, ElementContext b)
{
new fwd(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRecordIcon(Canvas a, ElementContext b)
{
new CornerFoldRenderer(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRefreshIcon(Canvas a, ElementContext b)
{
new DialPainter(a, b.rlq(), b.rlr(), b).Paint();
}

internal static void PaintSearchIcon(Canvas a, ElementContext b)
{
new iyg(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintHomeIcon(Canvas a, ElementContext b)
{
new foy(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSaveIcon(Canvas a, ElementContext b)
{
new eid(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPrintIcon(Canvas a, ElementContext b)
{
new RoundedRectangleGeometry2(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintOpenIcon(Canvas a, ElementContext b)
{
// BorderPainter2 is entered through PaintBorder.
new BorderPainter2(a, b.rlq(), b.rlr(), b).PaintBorder();
}

internal static void PaintCloseIcon(Canvas a, ElementContext b)
{
new ddv(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSettingsIcon(Canvas a, ElementContext b)
{
new gmo(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintUserIcon(Canvas a, ElementContext b)
{
new agu(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMailIcon(Canvas a, ElementContext b)
{
new ezj(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintLinkIcon(Canvas a, ElementContext b)
{
new gar(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCalendarIcon(Canvas a, ElementContext b)
{
new bic(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintClockIcon(Canvas a, ElementContext b)
{
new ejk(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBatteryIcon(Canvas a, ElementContext b)
{
new FreeformShape(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintSignalIcon(Canvas a, ElementContext b)
{
new fce(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintWifiIcon(Canvas a, ElementContext b)
{
new ehq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintVolumeIcon(Canvas a, ElementContext b)
{
// RenderingSurface is entered through Render.
new RenderingSurface(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintMuteIcon(Canvas a, ElementContext b)
{
new hwd(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBrightnessIcon(Canvas a, ElementContext b)
{
new hiw(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCameraIcon(Canvas a, ElementContext b)
{
new bnf(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMicIcon(Canvas a, ElementContext b)
{
new btx(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCartIcon(Canvas a, ElementContext b)
{
new GaugeRenderer(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintTagIcon(Canvas a, ElementContext b)
{
new bnx(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPinIcon(Canvas a, ElementContext b)
{
new blq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBookIcon(Canvas a, ElementContext b)
{
new jkd(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFolderIcon(Canvas a, ElementContext b)
{
new StarPathShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintFileIcon(Canvas a, ElementContext b)
{
new fbs(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintImageIcon(Canvas a, ElementContext b)
{
new akm(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintChartIcon(Canvas a, ElementContext b)
{
new chq(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTableIcon(Canvas a, ElementContext b)
{
new arn(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCodeIcon(Canvas a, ElementContext b)
{
new irs(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTerminalIcon(Canvas a, ElementContext b)
{
new eof(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintDatabaseIcon(Canvas a, ElementContext b)
{
new ffe(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintCloudIcon(Canvas a, ElementContext b)
{
new WavyBorderShape(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintServerIcon(Canvas a, ElementContext b)
{
new idz(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintNetworkIcon(Canvas a, ElementContext b)
{
new iys(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintUsbIcon(Canvas a, ElementContext b)
{
new oa(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintPowerIcon(Canvas a, ElementContext b)
{
new ChartRenderer3(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintBoltIcon(Canvas a, ElementContext b)
{
new ImageRenderRecord(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintFireIcon(Canvas a, ElementContext b)
{
new fwx(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintDropIcon(Canvas a, ElementContext b)
{
new WedgeCalloutGeometry(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintLeafIcon(Canvas a, ElementContext b)
{
new dbn(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintSunIcon(Canvas a, ElementContext b)
{
new ShapeRenderer3(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintMoonIcon(Canvas a, ElementContext b)
{
new egp(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintRainIcon(Canvas a, ElementContext b)
{
new PageRenderer2(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintSnowflakeIcon(Canvas a, ElementContext b)
{
new PresetGeometryShape(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintGlobeIcon(Canvas a, ElementContext b)
{
new ShapeDrawer(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintMapPinIcon(Canvas a, ElementContext b)
{
new ShapePainter3(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintCompassIcon(Canvas a, ElementContext b)
{
new PathRenderer2(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintAnchorIcon(Canvas a, ElementContext b)
{
new PresetShapePainter(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintTargetIcon(Canvas a, ElementContext b)
{
new hxk(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintTrophyIcon(Canvas a, ElementContext b)
{
new jrd(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintGiftIcon(Canvas a, ElementContext b)
{
new no(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBellIcon(Canvas a, ElementContext b)
{
new ftz(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintEyeIcon(Canvas a, ElementContext b)
{
new gjh(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintKeyIcon(Canvas a, ElementContext b)
{
new CustomShape(a, b.rlq(), b.rlr(), b).Draw();
}

internal static void PaintShieldIcon(Canvas a, ElementContext b)
{
new ewi(a, b.rlq(), b.rlr(), b).kdu();
}

internal static void PaintBrushIcon(Canvas a, ElementContext b)
{
new PathShapeRenderer(a, b.rlq(), b.rlr(), b).Render();
}

internal static void PaintPenIcon(Canvas a, ElementContext b)
{
new jbq(a, b.rlq(), b.rlr(), b).kdu();
}

/// <summary>
/// Paints a panel with a title band only when GetWrapFlag() on rkp is false and rlu() has nonzero
/// width and height. The fill is a fixed light gray unless arwz() is false and arxa() is a
/// non-empty colour, and the outline pen from rlw() is used without clearing its arrow kinds.
/// </summary>
internal static void PaintWindowFrame(Canvas a, ElementContext b)
{
if (!b.rkp.GetWrapFlag() && b.rlu().Width != 0f && b.rlu().Height != 0f)
{
System.Drawing.Drawing2D.GraphicsState graphicsState = a.lpx();
System.Drawing.Color color = System.Drawing.Color.FromArgb(240, 240, 240);
System.Drawing.Color color2 = System.Drawing.Color.FromArgb(191, 205, 219);
if (!b.rlv().arwz())
{
System.Drawing.Color color3 = b.rlv().arxa();
if (!color3.IsEmpty)
{
color = b.rlv().arxa();
}
}
System.Drawing.RectangleF rectangleF = b.rlu();
a.lpo(new System.Drawing.SolidBrush(color), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
OutlinePen pen = CanvasPainter.CreateOutlinePen(b.rlw());
a.lpr(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
// The title band is 17 units tall, or the full height of a shorter panel, and starts one unit up
// and left of rlu().
float num = 17f;
if (rectangleF.Height < num)
{
num = rectangleF.Height;
}
System.Drawing.RectangleF rect = new System.Drawing.RectangleF(rectangleF.X - 1f, rectangleF.Y - 1f, rectangleF.Width, num);
a.lpo(new System.Drawing.SolidBrush(color2), rect.X, rect.Y, rect.Width, rect.Height);
// rect goes to lpo before the label, and restoring the state saved at the start ends that change.
a.lpo(rect);
CanvasPainter.DrawLabel(a, b, rect, b.rmj(), b.rmc(), b.rlx(), b.rly(), b.rlz(), b.rma());
a.lpn(graphicsState);
}
}
}
