/*
 * Holds a selectable, labelled node that a report visitor can visit, and draws a ribbon shape made
 * of five closed paths sized from the shape's adjustment values. Draw asks BuildBorderPath for
 * each piece, fills three with the default brush and two with the fallback brush, outlines all
 * five, and then draws the text. Building piece 0 also moves the text rectangle to the central
 * band, so text placement depends on that call coming before DrawContent. ComputeArrowPoints is a
 * separate static helper that returns four points from a bounding rectangle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

sealed class FormNode : IDrawable
{
    readonly PointF _origin;
    readonly int _index;
    readonly string _label;
	bool _selected;

	/// <summary>
	/// Origin, index and label stay fixed for the node's life, and only the selection flag changes
	/// afterwards.
	/// </summary>
	public FormNode(PointF point, int nointype, string noxstartType)
	{
		this._origin = point;
		this._index = nointype;
		this._label = noxstartType;
	}

	public override void Accept(ReportVisitor stringBuilder)
	{
		// Only VisitBegin is called, and the visitor receives the node itself.
		stringBuilder.VisitBegin(this);
	}

	public PointF GetOrigin()
	{
		return this._origin;
	}

	public int GetIndex()
	{
		return this._index;
	}

	public string GetLabel()
	{
	    return this._label;
	}

	public bool IsSelected()
	{
		return this._selected;
	}

	public void SetSelected(bool l)
	{
		this._selected = l;
	}

	public override void Write(System.IO.TextWriter w)
	{
	}
}

sealed class RibbonShape : ShapeBase3
{
	/// <summary>
	/// _centerHalfWidth and _ribbonHeight are recomputed from the adjustments on every
	/// BuildBorderPath call.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    float _centerHalfWidth;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    float _ribbonHeight;
	/// <summary>
	/// _textBounds starts as the whole graphic's bounds and is replaced by the central band
	/// whenever piece 0 is built.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    RectangleF _textBounds;
	internal RibbonShape(Canvas server, float x, float y, Shape2 graphical)
		: base(server, x, y, graphical)
	{
		this._textBounds = new RectangleF(x, y, 
            graphical.GetBounds().Width, graphical.GetBounds().Height);
		// The angle is 180 degrees when the shape is not flipped horizontally and 0 when it is.
		if (!ShapeSettings.GetIsFlippedH())
		{
		    ShapeSettings.SetAngle(180);
        }
	    else
	    {
	        ShapeSettings.SetAngle(0);
        }
	}

	internal override void Draw()
	{
		float left = ShapeSettings.GetLeft();
		float top = ShapeSettings.GetTop();
		float width = ShapeSettings.GetWidth();
		float height = ShapeSettings.GetHeight();
		// This rectangle path only shapes the two brushes and is never drawn itself.
		System.Drawing.RectangleF rect = new System.Drawing.RectangleF(left, top, width, height);
		System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
		path.AddRectangle(rect);
		System.Drawing.Brush backfil = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), path);
		System.Drawing.Brush darkshow = BrushTransforms.CreateFallbackBrush(ShapeSettings.GetHandler(), path);
		OutlinePen lineupder = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
		// Piece 0 has to be built here, before DrawContent, because building it sets the text
		// rectangle.
		System.Drawing.Drawing2D.GraphicsPath blockshow = this.BuildBorderPath(left, top, width, height, 0);
		System.Drawing.Drawing2D.GraphicsPath downshow = this.BuildBorderPath(left, top, width, height, 1);
		System.Drawing.Drawing2D.GraphicsPath writster = this.BuildBorderPath(left, top, width, height, 2);
		System.Drawing.Drawing2D.GraphicsPath blooker = this.BuildBorderPath(left, top, width, height, 3);
		System.Drawing.Drawing2D.GraphicsPath filterbush = this.BuildBorderPath(left, top, width, height, 4);
		if (!ShapeSettings.GetHandler().IsNone())
		{
			GraphicsCanvas.RenderPath(backfil, blockshow);
			GraphicsCanvas.RenderPath(backfil, downshow);
			GraphicsCanvas.RenderPath(backfil, writster);
			// The two fold pieces use the fallback brush, while the band and the two ends use the
			// default brush.
			GraphicsCanvas.RenderPath(darkshow, blooker);
			GraphicsCanvas.RenderPath(darkshow, filterbush);
		}

		if (!ShapeSettings.GetOutline().IsNone())
		{
			GraphicsCanvas.RenderPath(lineupder, blockshow);
			GraphicsCanvas.RenderPath(lineupder, downshow);
			GraphicsCanvas.RenderPath(lineupder, writster);
			GraphicsCanvas.RenderPath(lineupder, blooker);
			GraphicsCanvas.RenderPath(lineupder, filterbush);
		}

		path.Dispose();
		backfil.Dispose();
		darkshow.Dispose();
		lineupder.Dispose();
		blockshow.Dispose();
		downshow.Dispose();
		writster.Dispose();
		blooker.Dispose();
		filterbush.Dispose();

		// Text is drawn last, so it lies over the fills and outlines.
		this.DrawContent();
	}

	public System.Drawing.Drawing2D.GraphicsPath BuildBorderPath(float x, float y, float wdth, float height, int num)
	{
		System.Drawing.Drawing2D.GraphicsPath graphpath = new System.Drawing.Drawing2D.GraphicsPath();
		if (ShapeSettings.GetAdjustments() != null)
		{
			// With only one adjustment value, both measures fall back to the defaults below and
			// that value is ignored.
			if (ShapeSettings.GetAdjustments().Values.Count > 1)
			{
				// Adjustment values are in 1/100000 units: 16667 gives about a sixth of the
				// height, 50000 half the half-width. Both are read only when two values exist.
				this._ribbonHeight = ((ShapeSettings.GetHeight() * System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0])) / 100000);
				this._centerHalfWidth = ((ShapeSettings.GetWidth() / 2) * System.Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1])) / 100000;
			}
			else
			{
				this._ribbonHeight = ((ShapeSettings.GetHeight() * 16667) / 100000);
				this._centerHalfWidth = ((ShapeSettings.GetWidth() / 2) * 50000) / 100000;
			}
		}
		else
		{
			this._ribbonHeight = ((ShapeSettings.GetHeight() * 16667) / 100000);
			this._centerHalfWidth = ((ShapeSettings.GetWidth() / 2) * 50000) / 100000;
		}

		// At 200 by 120 with no adjustments, the ribbon height is 20.0004 and the centre
		// half-width is 50. That gives depth 50, topheight about 100 and unknwo about 20. unknwo
		// equals the ribbon height only when height matches the shape's stored height.
		float depth = wdth / 2 - this._centerHalfWidth;
		float topheight = height - this._ribbonHeight;
		float unknwo = height - topheight;
		if (num == 0)
		{
			// Arcs are 0.0555 of the width across, and 0.0277 is about half of that, so each line
			// starts where an arc ends. 0.9445 makes the right arc end flush at x + wdth - depth.
			graphpath.AddArc(x + depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 180, -90);
			graphpath.AddLine(x + depth + 0.0277f * wdth, y + unknwo, x + wdth - 0.0277f * wdth - depth, y + unknwo);
			graphpath.AddArc(x + 0.9445f * wdth - depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 90, -90);
			graphpath.AddLine(x + wdth - depth, y + (3 * unknwo) / 4, x + wdth - depth, y + height - unknwo / 4);
			graphpath.AddArc(x + wdth - 0.0555f * wdth - depth, y + height - unknwo / 2, 0.0555f * wdth, unknwo / 2, 0, 90);
			graphpath.AddLine(x + wdth - depth - 0.0277f * wdth, y + height, x + depth + 0.0277f * wdth, y + height);
			graphpath.AddArc(x + depth, y + height - unknwo / 2, 0.0555f * wdth, unknwo / 2, 90, 90);
			graphpath.CloseFigure();
			// In the example above, this gives a 100 by 100 text box that starts 50 right and 20
			// down from the origin.
			this._textBounds = new System.Drawing.RectangleF(x + depth, y + unknwo, wdth - 2 * depth, topheight);
		}
		else if (num == 1)
		{
			// This is the left end piece. It runs from the left edge to the band and has a notch
			// point 0.125 of the width in, halfway down topheight.
			graphpath.AddLine(x, y + height - unknwo, x + depth, y + height - unknwo);
			graphpath.AddLine(x + depth, y + height - unknwo, x + depth, y + (3 * unknwo) / 4);
			graphpath.AddArc(x + depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 180, 90);
			graphpath.AddLine(x + depth + 0.0277f * wdth, y + (unknwo / 2), x + depth + 0.1f * wdth, y + (unknwo / 2));
			graphpath.AddArc(x + depth + 0.07225f * wdth, y, 0.0555f * wdth, unknwo / 2, 90, -180);
			graphpath.AddLine(x + depth + 0.1f * wdth, y, x, y);
			graphpath.AddLine(x, y, x + 0.125f * wdth, y + topheight / 2);
			graphpath.CloseFigure();
		}
		else if (num == 2)
		{
			// This is the right end piece, mirroring piece 1 with fractions measured from the
			// right edge.
			graphpath.AddLine(x + wdth, y + height - unknwo, x + wdth - depth, y + height - unknwo);
			graphpath.AddLine(x + wdth - depth, y + height - unknwo, x + wdth - depth, y + (3 * unknwo) / 4);
			graphpath.AddArc(x + 0.9445f * wdth - depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 0, -90);
			graphpath.AddLine(x + 0.97225f * wdth - depth, y + (unknwo / 2), x + 0.89995f * wdth - depth, y + (unknwo / 2));
			graphpath.AddArc(x + 0.8722f * wdth - depth, y, 0.0555f * wdth, unknwo / 2, 90, 180);
			graphpath.AddLine(x + 0.89995f * wdth - depth, y, x + wdth, y);
			graphpath.AddLine(x + wdth, y, x + 0.875f * wdth, y + topheight / 2);
			graphpath.CloseFigure();
		}
		else if (num == 3)
		{
			// This is the left fold, joining the band to the left end under its top edge.
			graphpath.AddArc(x + depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 90, 180);
			graphpath.AddLine(x + depth + 0.0277f * wdth, y + (unknwo / 2), x + depth + 0.1f * wdth, y + (unknwo / 2));
			graphpath.AddArc(x + depth + 0.07225f * wdth, y, 0.0555f * wdth, unknwo / 2, 90, -90);
			graphpath.AddLine(x + depth + 0.12775f * wdth, y + (unknwo / 4), x + depth + 0.12775f * wdth, y + unknwo);
			graphpath.CloseFigure();
		}
		else
		{
			// Any num other than 0 to 3 reaches this branch and builds the right fold.
			graphpath.AddArc(x + 0.9445f * wdth - depth, y + (unknwo / 2), 0.0555f * wdth, unknwo / 2, 90, -180);
			graphpath.AddLine(x + 0.97225f * wdth - depth, y + (unknwo / 2), x + 0.89995f * wdth - depth, y + (unknwo / 2));
			graphpath.AddArc(x + 0.8722f * wdth - depth, y, 0.0555f * wdth, unknwo / 2, 90, 90);
			graphpath.AddLine(x + 0.8722f * wdth - depth, y + (unknwo / 4), x + 0.8722f * wdth - depth, y + unknwo);
			graphpath.CloseFigure();
		}

		return graphpath;
	}

	internal static System.Drawing.PointF[] ComputeArrowPoints(System.Drawing.RectangleF bounds, CopyableItem shapePro)
	{
		float wdth = bounds.Width;
		float height = bounds.Height;
		float x = bounds.X;
		float y = bounds.Y;
		float topheight;
	    // Despite their names, depth is the right edge of bounds and bottom is its lower edge.
	    float depth = bounds.X + wdth;
	    float bottom = bounds.Y + height;
		float leftPart = x + (wdth / 2);
		topheight = height * 0.16667f;
		if (shapePro != null)
		{
			if (shapePro.GetOrCreateItems().Count > 0)
			{
				// The first item's value is used directly as a fraction of the height, not in
				// 1/100000 units. A null shapePro or an empty item list keeps 0.16667.
				topheight = height * (float)shapePro.GetOrCreateItems()[0].GetValue();
			}
		}

		var points = new System.Drawing.PointF[4];
		// For a height of 120, the points sit at y + 20 at the centre, at about y + 50 set 0.1277
		// of the width in from each side, and at the bottom centre.
		points[0] = new System.Drawing.PointF(leftPart, y + topheight);
		points[1] = new System.Drawing.PointF(x + 0.1277f * wdth, y + (height - topheight) / 2);
		points[2] = new System.Drawing.PointF(leftPart, bottom);
		points[3] = new System.Drawing.PointF(depth - 0.1277f * wdth, points[1].Y);
		return points;
	}

	internal override void DrawContent()
	{
		// This uses whatever _textBounds holds, so the text box is the constructor's rectangle
		// until piece 0 has been built.
		base.DrawText(this._textBounds);
	}
}
