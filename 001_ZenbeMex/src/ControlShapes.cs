/*
 * Builds vector Drawable shapes for control chrome: bevelled borders and frames, check-box and
 * radio-button glyphs, and arrow triangles. Public methods assemble private primitives (L-shaped
 * edge polygons, a rectangular band, half-ring and full-ring paths) into a ShapeGroup. Each part
 * gets a SolidFill in a SystemColors shade wrapped by ColorValue2.dicc. The bevel look comes from
 * stacking 0.7-wide bands: outer bands sit on the rect edge and inner ones are inset by 0.7, light
 * or dark per side. The glyph methods add the face and mark to the group before the border.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal static class ControlShapes
{
	/// <summary>
	/// A 0.7-wide ControlLight band runs round the rect, stopping 0.7 short of the right and
	/// bottom, where the outer ControlDarkDark bottom-right edge lies. A second ControlDarkDark
	/// band sits just inside the top-left. For rect (0,0,10,10) the light band spans 0–9.3, the
	/// dark strips cover x 9.3–10 and y 9.3–10, and the inner dark band covers 0.7–1.4.
	/// </summary>
	public static Drawable RaisedBorder(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.FrameShape(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, 0.7f, ColorValue2.dicc(SystemColors.ControlLight)));
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left + 0.7f, rect.Right - 1.4f, rect.Top + 0.7f, rect.Bottom - 1.4f, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		return group;
	}

	/// <summary>
	/// Same three-band geometry as RaisedBorder, with a ControlDark band and ControlLightLight
	/// edges for the opposite shading.
	/// </summary>
	public static Drawable SunkenBorder(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.FrameShape(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, 0.7f, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left + 0.7f, rect.Right - 1.4f, rect.Top + 0.7f, rect.Bottom - 1.4f, ColorValue2.dicc(SystemColors.ControlLightLight)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlLightLight)));
		return group;
	}

	/// <summary>
	/// The outer top-left edge stops 0.7 short of the right and bottom, exactly where the full-size
	/// bottom-right edge begins, so the two outer bands meet at the corners without overlapping.
	/// The inset ControlDark bottom-right edge lies just inside the outer ControlDarkDark one.
	/// </summary>
	public static Drawable RaisedFrame(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlLight)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		return group;
	}

	/// <summary>
	/// Two bands per side: outer then inner top-left in ControlDark and ControlDarkDark, inner then
	/// outer bottom-right in ControlLight and ControlLightLight. The two heavy variants below keep
	/// this geometry and change only the colours.
	/// </summary>
	public static Drawable SunkenFrame(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left + 0.7f, rect.Right - 1.4f, rect.Top + 0.7f, rect.Bottom - 1.4f, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlLight)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlLightLight)));
		return group;
	}

	public static Drawable SunkenFrameHeavy(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left + 0.7f, rect.Right - 1.4f, rect.Top + 0.7f, rect.Bottom - 1.4f, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlLight)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlLightLight)));
		return group;
	}

	public static Drawable RaisedFrameHeavy(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left, rect.Right - 0.7f, rect.Top, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlLightLight)));
		group.ahsr(ControlShapes.TopLeftEdge(rect.Left + 0.7f, rect.Right - 1.4f, rect.Top + 0.7f, rect.Bottom - 1.4f, ColorValue2.dicc(SystemColors.ControlLight)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.BottomRightEdge(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		return group;
	}

	/// <summary>
	/// One band of the given thickness and colour along all four edges of the rect; CheckBoxGlyph
	/// uses it with thickness 1.4 for its flat border.
	/// </summary>
	public static Drawable ThickBorder(RectangleF rect, float thickness, ColorValue2 color)
	{
		return ControlShapes.FrameShape(rect.Left, rect.Right, rect.Top, rect.Bottom, thickness, color);
	}

	/// <summary>
	/// Six points trace one closed L of width 0.7: a strip along the top from left to right, joined
	/// to a strip down the left from top to bottom.
	/// </summary>
	private static DrawingShape TopLeftEdge(float left, float right, float top, float bottom, ColorValue2 color)
	{
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(left, top),
			new PointF(right, top),
			new PointF(right, top + 0.7f),
			new PointF(left + 0.7f, top + 0.7f),
			new PointF(left + 0.7f, bottom),
			new PointF(left, bottom)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Mirror of TopLeftEdge: a 0.7-wide strip down the right side from top to bottom joined to one
	/// along the bottom from left to right, meeting at the bottom-right corner.
	/// </summary>
	private static DrawingShape BottomRightEdge(float left, float right, float top, float bottom, ColorValue2 color)
	{
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(right, bottom),
			new PointF(right, top),
			new PointF(right - 0.7f, top),
			new PointF(right - 0.7f, bottom - 0.7f),
			new PointF(left, bottom - 0.7f),
			new PointF(left, bottom)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Traces the outer rectangle right, down, left and up, then steps in by thickness and traces
	/// the inner rectangle down, right, up and back. The two loops are joined through the top-left
	/// corner. Because they run in opposite directions, Winding fill leaves the inner area empty
	/// and fills only a band of width thickness.
	/// </summary>
	private static DrawingShape FrameShape(float left, float right, float top, float bottom, float thickness, ColorValue2 color)
	{
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(left, top),
			new PointF(right, top),
			new PointF(right, bottom),
			new PointF(left, bottom),
			new PointF(left, top),
			new PointF(left + thickness, top),
			new PointF(left + thickness, bottom - thickness),
			new PointF(right - thickness, bottom - thickness),
			new PointF(right - thickness, top + thickness),
			new PointF(left, top + thickness)
		}, false, true);
		shape.dbye().aegy(FillMode.Winding);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Round 3D border built from four half rings. The outer and inset upper-left arcs are
	/// ControlDark and ControlDarkDark, and the lower-right arcs are ControlLightLight and
	/// ControlLight. Each upper-left/lower-right pair is rotated 180° apart, so together they close
	/// a full ring.
	/// </summary>
	public static Drawable ButtonBorder(RectangleF rect)
	{
		ShapeGroup group = new ShapeGroup(null);
		group.ahsr(ControlShapes.UpperLeftArc(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlDark)));
		group.ahsr(ControlShapes.UpperLeftArc(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		group.ahsr(ControlShapes.LowerRightArc(rect.Left, rect.Right, rect.Top, rect.Bottom, ColorValue2.dicc(SystemColors.ControlLightLight)));
		group.ahsr(ControlShapes.LowerRightArc(rect.Left + 0.7f, rect.Right - 0.7f, rect.Top + 0.7f, rect.Bottom - 0.7f, ColorValue2.dicc(SystemColors.ControlLight)));
		return group;
	}

	/// <summary>
	/// Flat round border: a full ring 1.4 thick just inside the rect's ellipse, filled with the
	/// given colour.
	/// </summary>
	public static Drawable BorderOutline(RectangleF rect, ColorValue2 color)
	{
		DrawingShape shape = new DrawingShape(ControlShapes.RingPath(rect.Left, rect.Right, rect.Top, rect.Bottom, 1.4f));
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// The half ring gets a new TransformMatrix, which is then turned -45° about the ellipse
	/// centre. LowerRightArc is identical but uses 135°, the opposite half.
	/// </summary>
	private static DrawingShape UpperLeftArc(float left, float right, float top, float bottom, ColorValue2 color)
	{
		DrawingShape shape = new DrawingShape(ControlShapes.HalfRingPath(left, right, top, bottom));
		shape.dbyc(new SolidFill(color));
		shape.bcgj(new TransformMatrix());
		shape.bcgj().elfp(-45f, new PointF((left + right) / 2f, (top + bottom) / 2f), MatrixOrder.Prepend);
		return shape;
	}

	private static DrawingShape LowerRightArc(float left, float right, float top, float bottom, ColorValue2 color)
	{
		DrawingShape shape = new DrawingShape(ControlShapes.HalfRingPath(left, right, top, bottom));
		shape.dbyc(new SolidFill(color));
		shape.bcgj(new TransformMatrix());
		shape.bcgj().elfp(135f, new PointF((left + right) / 2f, (top + bottom) / 2f), MatrixOrder.Prepend);
		return shape;
	}

	/// <summary>
	/// Closed figure with three parts: an arc on the outer ellipse starting at 180 and sweeping
	/// 180, a straight step 0.7 inward at the right-hand midpoint, then the inner ellipse arc from
	/// 0 by -180. Closing it gives a half ring 0.7 thick whose two ends lie on the horizontal
	/// centre line.
	/// </summary>
	private static PathData HalfRingPath(float left, float right, float top, float bottom)
	{
		float middle = (top + bottom) / 2f;
		PathFigure figure = new PathFigure();
		figure.copg(new ArcGeometry(RectangleF.FromLTRB(left, top, right, bottom), 180.0, 180.0));
		figure.coph(new PointF(right, middle), new PointF(right - 0.7f, middle));
		figure.copg(new ArcGeometry(RectangleF.FromLTRB(left + 0.7f, top + 0.7f, right - 0.7f, bottom - 0.7f), 0.0, -180.0));
		figure.coph(true);
		PathData path = new PathData(1);
		path.aeha().Add(figure);
		path.aegy(FillMode.Winding);
		return path;
	}

	/// <summary>
	/// Built like HalfRingPath but with full 360° arcs and a chosen thickness. The inner ellipse
	/// runs opposite to the outer one, so Winding fill leaves the centre empty.
	/// </summary>
	private static PathData RingPath(float left, float right, float top, float bottom, float thickness)
	{
		float middle = (top + bottom) / 2f;
		PathFigure figure = new PathFigure();
		figure.copg(new ArcGeometry(RectangleF.FromLTRB(left, top, right, bottom), 0.0, 360.0));
		figure.coph(new PointF(right, middle), new PointF(right - thickness, middle));
		figure.copg(new ArcGeometry(RectangleF.FromLTRB(left + thickness, top + thickness, right - thickness, bottom - thickness), 0.0, -360.0));
		figure.coph(true);
		PathData path = new PathData(1);
		path.aeha().Add(figure);
		path.aegy(FillMode.Winding);
		return path;
	}

	/// <summary>
	/// A face and a centred dot are drawn only when state is not TriState.ahop. ahoo picks a Window
	/// face with a ControlText dot; any other drawn state picks a ButtonFace face with a
	/// ControlDark dot. A 3D or flat border is added in every case.
	/// </summary>
	public static Drawable RadioButtonGlyph(RectangleF rect, bool threeDimensional, TriState state)
	{
		ShapeGroup group = new ShapeGroup(null);
		if (state != TriState.ahop)
		{
			DrawingShape background = DrawingShape.dbyc(rect);
			background.dbyc(new SolidFill(ColorValue2.dicc((state == TriState.ahoo) ? SystemColors.Window : SystemColors.ButtonFace)));
			group.ahsr(background);
			PathFigure dotFigure = new PathFigure();
			// The dot is 40% of the rect and is offset 30% on each axis, which centres it. With
			// width 10 at X 0 it spans 3 to 7.
			dotFigure.copg(new ArcGeometry(new RectangleF(rect.X + rect.Width * 0.6f / 2f, rect.Y + rect.Height * 0.6f / 2f, rect.Width * 0.4f, rect.Height * 0.4f), 0.0, 360.0));
			dotFigure.coph(true);
			DrawingShape dot = new DrawingShape();
			dot.dbye().aeha().Add(dotFigure);
			dot.dbyc(new SolidFill(ColorValue2.dicc((state == TriState.ahoo) ? SystemColors.ControlText : SystemColors.ControlDark)));
			group.ahsr(dot);
		}
		if (threeDimensional)
		{
			group.ahsr(ControlShapes.ButtonBorder(rect));
		}
		else
		{
			group.ahsr(ControlShapes.BorderOutline(rect, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		}
		return group;
	}

	/// <summary>
	/// Same state and colour rules as RadioButtonGlyph, but with a check mark instead of a dot. The
	/// border is a SunkenFrame, or a flat 1.4-thick band.
	/// </summary>
	public static Drawable CheckBoxGlyph(RectangleF rect, bool threeDimensional, TriState state)
	{
		ShapeGroup group = new ShapeGroup(null);
		if (state != TriState.ahop)
		{
			DrawingShape background = DrawingShape.dbyc(rect);
			background.dbyc(new SolidFill(ColorValue2.dicc((state == TriState.ahoo) ? SystemColors.Window : SystemColors.ButtonFace)));
			group.ahsr(background);
			// Points are fractions of the rect size measured from (0,0) and outline a thick check
			// stroke. For a 10×10 box the upper edge runs (2.3,3.8)→(4.2,5.8)→(7.7,2.3), and the
			// lower edge returns through (7.7,4.6), (4.2,8) and (2.3,6.2).
			DrawingShape checkMark = DrawingShape.dbyc(new PointF[]
			{
				new PointF(rect.Width * 0.23f, rect.Height * 0.38f),
				new PointF(rect.Width * 0.42f, rect.Height * 0.58f),
				new PointF(rect.Width * 0.77f, rect.Height * 0.23f),
				new PointF(rect.Width * 0.77f, rect.Height * 0.46f),
				new PointF(rect.Width * 0.42f, rect.Height * 0.8f),
				new PointF(rect.Width * 0.23f, rect.Height * 0.62f)
			}, false, true);
			checkMark.dbyc(new SolidFill(ColorValue2.dicc((state == TriState.ahoo) ? SystemColors.ControlText : SystemColors.ControlDark)));
			// The last two matrix arguments carry rect.Left and rect.Top, moving the origin-based
			// check mark onto the box.
			checkMark.bcgj(new TransformMatrix(1f, 0f, 0f, 1f, rect.Left, rect.Top));
			group.ahsr(checkMark);
		}
		if (threeDimensional)
		{
			group.ahsr(ControlShapes.SunkenFrame(rect));
		}
		else
		{
			group.ahsr(ControlShapes.ThickBorder(rect, 1.4f, ColorValue2.dicc(SystemColors.ControlDarkDark)));
		}
		return group;
	}

	/// <summary>
	/// Triangle centred in the rect, with its base at the bottom and its apex at the top. For a
	/// 16×12 rect, ArrowSize gives base 6 and height 3, so the apex is 1.5 above the vertical
	/// centre and the base 1.5 below it.
	/// </summary>
	public static Drawable UpArrowGlyph(RectangleF rect, ColorValue2 color)
	{
		SizeF arrowSize = ControlShapes.ArrowSize(rect.Height, rect.Width);
		float centerX = (rect.Left + rect.Right) / 2f;
		float top = (rect.Top + rect.Bottom) / 2f - arrowSize.Height / 2f;
		float bottom = top + arrowSize.Height;
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(centerX - arrowSize.Width / 2f, bottom),
			new PointF(centerX + arrowSize.Width / 2f, bottom),
			new PointF(centerX, top)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// The up arrow flipped: base on the upper line, apex on the lower.
	/// </summary>
	public static Drawable DownArrowGlyph(RectangleF rect, ColorValue2 color)
	{
		SizeF arrowSize = ControlShapes.ArrowSize(rect.Height, rect.Width);
		float centerX = (rect.Left + rect.Right) / 2f;
		float top = (rect.Top + rect.Bottom) / 2f - arrowSize.Height / 2f;
		float bottom = top + arrowSize.Height;
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(centerX - arrowSize.Width / 2f, top),
			new PointF(centerX + arrowSize.Width / 2f, top),
			new PointF(centerX, bottom)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Horizontal arrows use arrowSize.Height as the depth along x and Width as the base along y,
	/// with the apex on the left here. In a 16×12 rect the depth is 3 and the base 6.
	/// </summary>
	public static Drawable LeftArrowGlyph(RectangleF rect, ColorValue2 color)
	{
		SizeF arrowSize = ControlShapes.ArrowSize(rect.Width, rect.Height);
		float centerX = (rect.Left + rect.Right) / 2f;
		float centerY = (rect.Top + rect.Bottom) / 2f;
		float left = centerX - arrowSize.Height / 2f;
		float right = left + arrowSize.Height;
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(right, centerY - arrowSize.Width / 2f),
			new PointF(right, centerY + arrowSize.Width / 2f),
			new PointF(left, centerY)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Mirror of LeftArrowGlyph: base on the left, apex on the right.
	/// </summary>
	public static Drawable RightArrowGlyph(RectangleF rect, ColorValue2 color)
	{
		float centerX = (rect.Left + rect.Right) / 2f;
		SizeF arrowSize = ControlShapes.ArrowSize(rect.Width, rect.Height);
		float centerY = (rect.Top + rect.Bottom) / 2f;
		float left = centerX - arrowSize.Height / 2f;
		float right = left + arrowSize.Height;
		DrawingShape shape = DrawingShape.dbyc(new PointF[]
		{
			new PointF(left, centerY - arrowSize.Width / 2f),
			new PointF(left, centerY + arrowSize.Width / 2f),
			new PointF(right, centerY)
		}, false, true);
		shape.dbyc(new SolidFill(color));
		return shape;
	}

	/// <summary>
	/// Depends only on the shorter side, since Math.Min ignores argument order: the base is half of
	/// it and the depth a quarter. A zero-size side gives a zero-size triangle.
	/// </summary>
	private static SizeF ArrowSize(float length, float breadth)
	{
		float val = Math.Min(length, breadth);
		return new SizeF(val / 2f, val / 4f);
	}
}
