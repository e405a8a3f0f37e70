/*
 * Draws one shape onto a Canvas at a given left and top. The constructor picks a matrix from the
 * shape's kind, angle and mirror flags, passes it to the canvas once, and records in rotated
 * whether a rotation or flip builder ran. RenderBorders fills and outlines the path from
 * CreatePath, which subclasses override because the base path is empty, and then draws the text
 * through DrawContent. DrawContent insets the rectangle and, for rotated shapes, counter-turns the
 * text about its centre. Dispose only sets the Disposed flag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class ShapeBase2 : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	protected Canvas Surface;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool Disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float Left;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float Top;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	protected ElementContext Shape;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float Indent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float StartX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float StartY;

	/// <summary>
	/// Set by every matrix builder and by the text-box branch; DrawContent reads it to decide
	/// whether the text gets its own counter-rotation.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool rotated;

	internal ShapeBase2(Canvas gra, float x, float y, ElementContext shp)
	{
		Indent = 0f;
		Surface = gra;
		Shape = shp;
		Left = x;
		Top = y;
		StartX = Left;
		StartY = Top;
		// The matrix starts as identity, so cases that build nothing still pass an identity matrix
		// to the canvas at the end.
		Matrix matrix = new Matrix();
		switch (Shape.rna())
		{
		case ShapeKind2.TextBox:
		case ShapeKind2.Label:
		case ShapeKind2.Comment:
		case ShapeKind2.Chart:
		case ShapeKind2.FormControl:
			// Only a nonzero angle rotates. The centre comes from Left, Top and the rlu() size, or
			// from rmv() when that size has a zero side; for example, rect (10, 20, 40, 60) turns
			// about (30, 50).
			if (shp.rls() != 0)
			{
				RectangleF val2 = new RectangleF(Left, Top, Shape.rlu().Width, Shape.rlu().Height);
				if (Shape.rlu().Height == 0f || Shape.rlu().Width == 0f)
				{
					val2 = Shape.rmv();
				}
				PointF val3 = new PointF(val2.X + val2.Width / 2f, val2.Y + val2.Height / 2f);
				matrix.Translate(ExportHelper.PassThroughFloat(val3.X), ExportHelper.PassThroughFloat(val3.Y));
				matrix.Rotate((float)shp.rls());
				matrix.Translate(0f - ExportHelper.PassThroughFloat(val3.X), 0f - ExportHelper.PassThroughFloat(val3.Y));
				rotated = true;
			}
			break;
		case ShapeKind2.ArrowUp:
			// A y-mirrored up arrow is turned a further 180 degrees instead, and rli writes the
			// new angle back to the shape, so the shape's own angle changes, for example from 30
			// to 210.
			if (Shape.rmt())
			{
				shp.rli(shp.rls() + 180);
				matrix = CreateRotationMatrix(Shape.rls());
			}
			else if (Shape.rls() > 0)
			{
				matrix = CreateRotationMatrix(Shape.rls());
			}
			break;
		case ShapeKind2.ArrowDown:
			// Down arrows take the extra 180-degree turn when they are not y-mirrored, which is
			// the reverse of the test for up arrows.
			if (!Shape.rmt())
			{
				shp.rli(shp.rls() + 180);
				matrix = CreateRotationMatrix(Shape.rls());
			}
			else if (Shape.rls() > 0)
			{
				matrix = CreateRotationMatrix(Shape.rls());
			}
			break;
		case ShapeKind2.StraightConnector:
		case ShapeKind2.BentConnector2:
		case ShapeKind2.BentConnector3:
		case ShapeKind2.BentConnector4:
		case ShapeKind2.BentConnector5:
		case ShapeKind2.CurvedConnector2:
		case ShapeKind2.CurvedConnector3:
		case ShapeKind2.CurvedConnector4:
			// Connectors with rkl set get the flip matrix; all others get the combined transform,
			// even at angle 0 with no mirroring, which still sets rotated.
			if (Shape.rkl)
			{
				matrix = CreateFlipMatrix(Shape);
			}
			else
			{
				matrix = CreateTransform(Shape);
			}
			break;
		case ShapeKind2.Picture:
			if (Shape.rkl)
			{
				matrix = CreateFlipMatrix(Shape);
			}
			else if (Shape.rmu() || Shape.rmt() || Shape.rls() != 0)
			{
				matrix = CreateTransform(Shape);
			}
			break;
		case ShapeKind2.Line:
			if (Shape.rkl)
			{
				bool flipH = Shape.rmu();
				matrix = CreateFlipMatrix(Shape);
				Shape.rlk(flipH);
			}
			else if (Shape.rls() > 0)
			{
				// A y-mirrored line at exactly 180 degrees keeps the identity matrix and leaves
				// rotated false.
				if (Shape.rmt() && Shape.rls() == 180)
				{
					break;
				}
				// rkl is already false in this branch, so rkn alone chooses between the two
				// rotation builders.
				if (!Shape.rkl && !Shape.rkn)
				{
					matrix = CreateCenteredRotation(Shape);
				}
				else
				{
					matrix = CreateRotationMatrix(shp.rls());
				}
			}
			break;
		case ShapeKind2.Group:
			if (Shape.rkl)
			{
				bool flipH = Shape.rmu();
				matrix = CreateFlipMatrix(Shape);
				Shape.rlk(flipH);
			}
			else if (Shape.rls() > 0)
			{
				if (!Shape.rkn)
				{
					matrix = CreateCenteredRotation(Shape);
				}
				else
				{
					matrix = CreateRotationMatrix(shp.rls());
				}
			}
			break;
		case ShapeKind2.Arc:
			// Arcs always get the flip matrix, even with no angle or mirror, so rotated is always
			// set for them.
			matrix = CreateFlipMatrix(Shape);
			break;
		default:
			// Only positive angles rotate here; zero and negative angles keep the identity matrix.
			if (Shape.rls() > 0)
			{
				if (!Shape.rkl && !Shape.rkn)
				{
					matrix = CreateCenteredRotation(Shape);
				}
				else
				{
					matrix = CreateRotationMatrix(shp.rls());
				}
			}
			break;
		}
		Surface.lpn(matrix);
	}

	internal virtual GraphicsPath CreatePath(RectangleF rect)
	{
		return new GraphicsPath();
	}

	internal virtual void DrawOutline(Canvas gra, float x, float y, float width, float height)
	{
		RectangleF rectangle = new RectangleF(x, y, width, height);
		GraphicsPath path = CreatePath(rectangle);
		OutlinePen pen = CanvasPainter.CreateOutlinePen(Shape.rlw());
		// The GraphicsState taken before the smoothing change is handed back after drawing, so the
		// high-quality mode used for outlines of width 2 or more stays local to this outline.
		GraphicsState gstate = gra.lpx();
		if (Shape.rlw().nzt() >= 2f)
		{
			gra.lpn(SmoothingMode.HighQuality, true);
		}
		gra.lpn(pen, path);
		gra.lpn(gstate);
		path.Dispose();
	}

	internal virtual void FillShape(Canvas gra, float x, float y, float width, float height)
	{
		RectangleF rectangle = new RectangleF(x, y, width, height);
		GraphicsPath path = CreatePath(rectangle);
		Brush brush = CanvasPainter.CreateFillBrush(Shape.rlv(), path);
		GraphicsState gstate = gra.lpx();
		// Fills are always anti-aliased; the brush and path are disposed only after the saved
		// state is handed back.
		gra.lpn(SmoothingMode.AntiAlias, true);
		gra.lpn(brush, path);
		gra.lpn(gstate);
		brush.Dispose();
		path.Dispose();
	}

	/// <summary>
	/// Builds a pill shape. A wide rect gets semicircles of diameter Height at both ends, joined by
	/// the lines GraphicsPath adds between arcs; for example, 100 by 40 puts the arcs at x..x+40
	/// and x+60..x+100. A tall rect gets its arcs at the top and bottom, and a square becomes a
	/// circle.
	/// </summary>
	internal GraphicsPath CreateCapsulePath(RectangleF rct)
	{
		GraphicsPath val = new GraphicsPath();
		try
		{
			RectangleF val2;
			if (rct.Width > rct.Height)
			{
				float height = rct.Height;
				SizeF val3 = new SizeF(height, height);
				val2 = new RectangleF(rct.Location, val3);
				val.AddArc(val2, 90f, 180f);
				val2.X = rct.Right - height;
				val.AddArc(val2, 270f, 180f);
				return val;
			}
			if (rct.Width < rct.Height)
			{
				float width = rct.Width;
				SizeF val4 = new SizeF(width, width);
				val2 = new RectangleF(rct.Location, val4);
				val.AddArc(val2, 180f, 180f);
				val2.Y = rct.Bottom - width;
				val.AddArc(val2, 0f, 180f);
				return val;
			}
			val.AddEllipse(rct);
			return val;
		}
		catch
		{
			// Any exception while adding the arcs falls back to a plain ellipse over the whole
			// rect.
			val.AddEllipse(rct);
			return val;
		}
		finally
		{
			// This runs after the return value is chosen but on the same path object, so every
			// returned path has its figure closed.
			val.CloseFigure();
		}
	}

	internal virtual void RenderBorders()
	{
		// The fill comes before the outline so the outline lies on top. Either is skipped when its
		// arwz() or nzn() test is true, but the content is always drawn.
		if (!Shape.rlv().arwz())
		{
			FillShape(Surface, Left, Top, Shape.rlu().Width, Shape.rlu().Height);
		}
		if (!Shape.rlw().nzn())
		{
			DrawOutline(Surface, Left, Top, Shape.rlu().Width, Shape.rlu().Height);
		}
		RenderContent();
	}

	internal virtual void RenderContent()
	{
		DrawContent(Shape.rlu());
	}

	internal virtual void DrawContent(RectangleF rect)
	{
		// When rmj() equals the pooled string, nothing is drawn.
		if (Shape.rmj().Equals(StringPool.Lookup(-187721542)))
		{
			return;
		}
		if (!Shape.rlw().nzn())
		{
			// Insets by half the outline width on each side; for example, width 4 shrinks the rect
			// by 2 per side and by 4 overall.
			rect.Inflate(-(Shape.rlw().nzt() / 2f), -(Shape.rlw().nzt() / 2f));
		}
		float num = CanvasPainter.DivideByFour(Shape.rlx().Size);
		// The extra num inset applies only when the matching margin is zero: Left mode shifts X
		// and narrows the rect, while Right mode only narrows it.
		if (Shape.rlz() == AutoFitMode.Left && (int)Shape.rll().boag() == 0)
		{
			rect.X += num;
			rect.Width -= num;
		}
		else if (Shape.rlz() == AutoFitMode.Right && (int)Shape.rll().boai() == 0)
		{
			rect.Width -= num;
		}
		// The rll() margins move the origin by boag and boah and shrink each axis by both of its
		// margins.
		rect.X += (float)Shape.rll().boag();
		rect.Width -= (float)(Shape.rll().boag() + Shape.rll().boai());
		rect.Y += (float)Shape.rll().boah();
		rect.Height -= (float)(Shape.rll().boah() + Shape.rll().boaj());
		int val = Shape.rlx().Height;
		// A rect shorter than rlx().Height is grown to that height around its old middle; for
		// example, height 10 against 16 moves Y up by 3 and sets the height to 16.
		if (rect.Height < (float)val)
		{
			float num2 = ((float)val - rect.Height) / 2f;
			rect = new RectangleF(rect.X, rect.Y - num2, rect.Width, val);
		}
		GraphicsState graphicsState = null;
		if (rotated)
		{
			graphicsState = Surface.lpx();
			// The centre is truncated to whole units, so 10.7 becomes 10. The negated angle and
			// the mirror matrix from GetTextRotation are applied between lpt calls with the centre
			// and its negation, so they act about that point.
			Point point = new Point((int)(rect.Left + rect.Width / 2f), (int)(rect.Top + rect.Height / 2f));
			Surface.lpt(point.X, point.Y);
			Matrix val2 = new Matrix();
			double num3 = 0.0;
			GetTextRotation(ref val2, ref num3);
			Surface.lpn(-(float)num3);
			Surface.lpn(val2);
			Surface.lpt(-point.X, -point.Y);
		}
		CanvasPainter.DrawLabel(Surface, Shape, rect, Shape.rmj(), Shape.rmc(), Shape.rlx(), Shape.rly(), Shape.rlz(), Shape.rma());
		// graphicsState is non-null only when rotated, so the state is handed back exactly when it
		// was taken.
		if (rotated)
		{
			Surface.lpn(graphicsState);
		}
	}

	/// <summary>
	/// Turns by the given angle about the centre of the Left, Top and rlu() size rect, and marks
	/// the shape rotated even when the angle is 0.
	/// </summary>
	private Matrix CreateRotationMatrix(int angle)
	{
		RectangleF rct = new RectangleF(Left, Top, Shape.rlu().Width, Shape.rlu().Height);
		Matrix val = new Matrix();
		PointF val2 = new PointF(rct.X + rct.Width / 2f, rct.Y + rct.Height / 2f);
		val.Translate(ExportHelper.PassThroughFloat(val2.X), ExportHelper.PassThroughFloat(val2.Y));
		val.Rotate((float)angle);
		val.Translate(0f - ExportHelper.PassThroughFloat(val2.X), 0f - ExportHelper.PassThroughFloat(val2.Y));
		rotated = true;
		return val;
	}

	private Matrix CreateCenteredRotation(ElementContext shp)
	{
		Matrix val = new Matrix();
		int num = shp.rls();
		float num2;
		float num3;
		// The centre is normally rlq() + rlo()/2 across and rlr() + rlp()/2 down; the axes swap
		// only when both rlt() and rnp() hold.
		if (shp.rlt())
		{
			if (shp.rnp())
			{
				num2 = shp.rlr() + shp.rlp() / 2f;
				num3 = shp.rlq() + shp.rlo() / 2f;
			}
			else
			{
				num2 = shp.rlq() + shp.rlo() / 2f;
				num3 = shp.rlr() + shp.rlp() / 2f;
			}
		}
		else
		{
			num2 = shp.rlq() + shp.rlo() / 2f;
			num3 = shp.rlr() + shp.rlp() / 2f;
		}
		val.RotateAt((float)num, new PointF(ExportHelper.PassThroughFloat(num2), ExportHelper.PassThroughFloat(num3)));
		// In that swapped case the matrix is also shifted by half the difference of rlp() and
		// rlo(); for example, rlo 100 and rlp 40 give a shift of (-30, 30).
		if (shp.rlt() && shp.rnp())
		{
			val.Translate(ExportHelper.PassThroughFloat(shp.rlp() / 2f - shp.rlo() / 2f), ExportHelper.PassThroughFloat(shp.rlo() / 2f - shp.rlp() / 2f));
		}
		rotated = true;
		return val;
	}

	internal Matrix CreateFlipMatrix(ElementContext shp)
	{
		float num;
		float num2;
		// The swapped centre is used only when rkl is false and rlt() holds; the constructor calls
		// this method with rkl false only for arcs.
		if (!shp.rkl)
		{
			if (shp.rlt())
			{
				num = shp.rlr() + shp.rlp() / 2f;
				num2 = shp.rlq() + shp.rlo() / 2f;
			}
			else
			{
				num = shp.rlq() + shp.rlo() / 2f;
				num2 = shp.rlr() + shp.rlp() / 2f;
			}
		}
		else
		{
			num = shp.rlq() + shp.rlo() / 2f;
			num2 = shp.rlr() + shp.rlp() / 2f;
		}
		// Each mirrored axis gets scale -1 and an offset of twice the centre, which reflects about
		// the centre: with centre 50, x = 30 maps to 70.
		Matrix val = new Matrix(shp.rmu() ? -1 : 1, 0f, 0f, shp.rmt() ? -1 : 1, shp.rmu() ? ExportHelper.PassThroughFloat(num * 2f) : 0f, shp.rmt() ? ExportHelper.PassThroughFloat(num2 * 2f) : 0f);
		// With exactly one axis mirrored the angle is negated, because one reflection reverses the
		// sense of turning; two mirrors cancel each other.
		val.RotateAt((float)((shp.rmu() ^ shp.rmt()) ? (-shp.rls()) : shp.rls()), new PointF(ExportHelper.PassThroughFloat(num), ExportHelper.PassThroughFloat(num2)));
		rotated = true;
		return val;
	}

	internal Matrix CreateTransform(ElementContext shp)
	{
		float num = 0f;
		float num2 = 0f;
		// When rlt() holds, the centre ignores rlq() and rlr() and sits at 1 plus half of rlp()
		// across and 1 plus half of rlo() down; any position offset comes from the shifts below.
		if (shp.rlt())
		{
			num = 1f + shp.rlp() / 2f;
			num2 = 1f + shp.rlo() / 2f;
		}
		else
		{
			num = shp.rlq() + shp.rlo() / 2f;
			num2 = shp.rlr() + shp.rlp() / 2f;
		}
		Matrix val = new Matrix(shp.rmu() ? -1 : 1, 0f, 0f, shp.rmt() ? -1 : 1, shp.rmu() ? ExportHelper.PassThroughFloat(num * 2f) : 0f, shp.rmt() ? ExportHelper.PassThroughFloat(num2 * 2f) : 0f);
		val.RotateAt((float)((shp.rmu() ^ shp.rmt()) ? (-shp.rls()) : shp.rls()), new PointF(ExportHelper.PassThroughFloat(num), ExportHelper.PassThroughFloat(num2)));
		if (shp.rlt())
		{
			if (!shp.rkl)
			{
				val.Translate(ExportHelper.PassThroughFloat(shp.rlp() / 2f - shp.rlo() / 2f), ExportHelper.PassThroughFloat(shp.rlo() / 2f - shp.rlp() / 2f));
			}
			else if (shp.rls() == 90)
			{
				val.Translate(ExportHelper.PassThroughFloat(shp.rlr() + (shp.rlp() / 2f - shp.rlo() / 2f)), ExportHelper.PassThroughFloat(0f - shp.rlq() + (shp.rlo() / 2f - shp.rlp() / 2f)));
			}
			else if (shp.rls() == 270)
			{
				val.Translate(ExportHelper.PassThroughFloat(shp.rlr() + (shp.rlp() / 2f - shp.rlo() / 2f)), ExportHelper.PassThroughFloat(shp.rlq() + (shp.rlo() / 2f - shp.rlp() / 2f)));
			}
			else
			{
				val.Translate(ExportHelper.PassThroughFloat(shp.rlp() / 2f - shp.rlo() / 2f), ExportHelper.PassThroughFloat(shp.rlo() / 2f - shp.rlp() / 2f));
			}
		}
		else if (shp.rls() == 180 || shp.rls() == 0)
		{
			val.Translate(ExportHelper.PassThroughFloat(shp.rlq()), ExportHelper.PassThroughFloat(shp.rlr()));
		}
		rotated = true;
		return val;
	}

	public void Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void ReleaseResources(bool bRes)
	{
		// Subclasses override this; the base only sets Disposed the first time it runs.
		if (!Disposed)
		{
			Disposed = true;
		}
	}

	private void GetTextRotation(ref Matrix mt, ref double num)
	{
		// Groups, judged by rkp's type, and lines get an angle summed up the rkp chain; every
		// other kind uses rls() and leaves mt unchanged.
		if (ShapeKind2.Group == Shape.rkp.GetShapeType() || ShapeKind2.Line == Shape.rna())
		{
			float num2 = 1f;
			float num3 = 1f;
			// num2 and num3 track x and y mirroring as plus or minus 1. Each alcw() or alcx() flag
			// flips its sign, and each angle counts with the product of the signs so far.
			num = Shape.rkp.GetRotation();
			if (Shape.rkp.alcw())
			{
				num2 = 0f - num2;
			}
			if (Shape.rkp.alcx())
			{
				num3 = 0f - num3;
			}
			num = (double)(num2 * num3) * num;
			CellData next;
			// Climbs through IsReferenceShape links via GetTagValue, accumulating the flips. For
			// example, an own angle of 30 with alcw gives -30, then an unflipped parent at 20 adds
			// -20, giving -50.
			for (CellData val = Shape.rkp; val.IsReferenceShape(); val = next)
			{
				next = (CellData)val.GetTagValue();
				if (next.alcw())
				{
					num2 = 0f - num2;
				}
				if (next.alcx())
				{
					num3 = 0f - num3;
				}
				num += (double)(num2 * num3) * next.GetRotation();
			}
			// C# % keeps the sign, so 730 becomes 10 and -450 becomes -90.
			num = (float)(num % 360.0);
			// The accumulated mirrors become a pure scale matrix, which DrawContent applies
			// together with the angle.
			mt = new Matrix(num2, 0f, 0f, num3, 0f, 0f);
		}
		else
		{
			num = Shape.rls();
		}
	}
}
