using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Shaping;

/// <summary>
/// Visitor that performs shape coordinates scaling.
/// </summary>
internal sealed class ScalingVisitor : INodeVisitor2, IAcceptanceRule
{
	private float mScale;
	/// <summary>
	/// Stores if the scaling is from parent shape coordinate system to internal shape coordinate system.
	/// </summary>
	private bool mParentToInternal;
	private readonly UniqueSet<object> mVisited = new UniqueSet<object>();

	/// <summary>
	/// Cache of original fonts and their scaled copies.
	/// </summary>
	private readonly Dictionary<FontBase, FontBase> mFontCache = new Dictionary<FontBase, FontBase>();
	private readonly bool mScaleFonts = true;

	public ScalingVisitor()
	{
	}

	/// <summary>
	/// The ratio is the integer value of the target over that of the source. Example: 96 to 72
	/// gives 0.75.
	/// </summary>
	public void ScaleByRatio(Drawable node, ContextOptions2 from, ContextOptions2 to)
	{
		Apply(node, (float)(int)to / (int)from, true);
	}

	public void ScaleBy(Drawable node, double scale)
	{
		Apply(node, (float)scale, false);
	}

	public static RectangleF ScaleRectangleByRatio(RectangleF rect, ContextOptions2 from, ContextOptions2 to)
	{
		return ScaleRectangle(rect, (float)(int)to / (int)from);
	}

	public static RectangleF ScaleRectangle(RectangleF rect, float scale)
	{
		return new RectangleF(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
	}

	/// <summary>
	/// The cache maps each original font to one scaled copy, so nodes that share a font keep
	/// sharing it. The cache key must be the unscaled font.
	/// </summary>
	public static void ScaleFontCached(ShapeNode2 node, float scale, Dictionary<FontBase, FontBase> cache)
	{
		FontBase font;
		if (cache != null && cache.TryGetValue(node.ebpm(), out font))
		{
			node.ebpl(font);
			return;
		}
		font = node.ebpm().cfvq(scale);
		if (cache != null)
			cache.Add(node.ebpm(), font);
		node.ebpl(font);
	}

	public static void ScaleGlyphs(ShapeNode2 node, float scale)
	{
		if (node.ebqe() == null)
			return;

		for (int i = 0; i < node.ebqe().Length; i++)
		{
			Cluster cluster = node.ebqe()[i];

			for (int j = 0; j < cluster.Glyphs.Length; j++)
			{
				// Only Glyph3 entries are rebuilt. The advance and offsets are copied unscaled.
				Glyph3 glyph = cluster.Glyphs[j] as Glyph3;
				if (glyph != null)
					cluster.Glyphs[j] = new Glyph3(glyph.GlyphIndex, glyph.dpxb() * scale, glyph.Advance, glyph.AdvanceOffset, glyph.AscenderOffset);
			}
		}
	}

	/// <summary>
	/// Scales the node and its content.
	/// </summary>
	/// <param name="node">Visited node.</param>
	/// <param name="scale">Value of scaling.</param>
	/// <param name="parentSizeToInternal">Flag specifying if the scaling is from parent shape coordinate system to internal shape coordinate system.</param>
	private void Apply(Drawable node, float scale, bool parentSizeToInternal)
	{
		// A scale of 1 is treated as a no-op. The visited set and the font cache stay as they are.
		if (MathUtil.efpg(scale, 1f))
			return;

		mScale = scale;
		mParentToInternal = parentSizeToInternal;
		node.aaec(this);
	}

	/// <summary>
	///  Clears the visited nodes and the cache of old-new fonts relation.
	/// </summary>
	public void Reset()
	{
		mVisited.ehtr();
		mFontCache.Clear();
	}

	public override void Visit(ShapeGroup group)
	{
		// Prevent possible infinite recursion.
		if (CheckVisited(group))
			return;

		group.bcgj(Scale(group.bcgj()));
		group.bcgl(Scale(group.bcgl()));

		if (group.bcgk() != null)
			group.bcgk().aegy(this);
	}

	private RectangleF Scale(RectangleF rect)
	{
		return ScaleRectangle(rect, mScale);
	}

	public override void Visit(ShapeNode2 node)
	{
		// Prevent possible infinite recursion.
		if (CheckVisited(node))
			return;

		// Children are visited before the node's own bounds change.
		if (node.bcgk() != null)
			node.bcgk().aegy(this);

		node.bcgj(Scale(node.bcgj()));

		if (node.ebpm() != null && mScaleFonts)
		{
			ScaleFontCached(node, mScale, mFontCache);
			ScaleGlyphs(node, mScale);
		}

		// Both calls go through the same setter, so the second call overwrites the first.
		node.ebpl(Scale(node.ebpp()));
		node.ebpl(Scale(node.ebpu()));
	}

	public override void Visit(DrawingShape shape)
	{
		// Prevent possible infinite recursion.
		if (CheckVisited(shape))
			return;

		shape.bcgj(Scale(shape.bcgj()));

		if (shape.dbyc() != null)
			Scale(shape.dbyc());

		if (shape.dbyd() != null)
			Scale(shape.dbyd());

		if (shape.bcgk() != null)
			shape.bcgk().aegy(this);

		shape.dbye().aegy(this);
	}

	bool IAcceptanceRule.CanAccept(PathFigure figure)
	{
		return true;
	}

	bool IAcceptanceRule.CanDecline(PathFigure figure)
	{
		return true;
	}

	bool IAcceptanceRule.CanHandle(PathShape3 path)
	{
		if (CheckVisited(path))
			return true;

		for (int i = 0; i < path.dwdj().dmcv(); i++)
			path.dwdj()[i] = Scale(path.dwdj()[i]);

		return true;
	}

	bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
	{
		if (CheckVisited(segment))
			return true;

		segment.eetv(Scale(segment.eetv()), Scale(segment.eetx()), Scale(segment.eetz()), Scale(segment.eeua()));
		return true;
	}

	public override void Visit(Border3 border)
	{
		if (CheckVisited(border))
			return;

		border.ecrg(Scale(border.ecrh()));
		border.ecrg(Scale(border.ecri()));
	}

	public override void Visit(TextAnchor2 anchor)
	{
		if (CheckVisited(anchor))
			return;

		anchor.Position(Scale(anchor.Position()));
	}

	public override void Visit(AnchoredPoint point)
	{
		if (CheckVisited(point))
			return;

		point.Location(Scale(point.Location()));
	}

	public override void Visit(PositionedTextNode node)
	{
		if (CheckVisited(node))
			return;

		node.erfg(Scale(node.erfh()));
	}

	public override void Visit(Caption2 caption)
	{
		if (CheckVisited(caption))
			return;

		caption.erfg(Scale(caption.erfh()));
	}

	public override void Visit(Hyperlink2 hyperlink)
	{
		if (CheckVisited(hyperlink))
			return;

		hyperlink.erfg(Scale(hyperlink.erfh()));
	}

	public override void Visit(PlacedTextLine line)
	{
		if (CheckVisited(line))
			return;

		line.erfg(Scale(line.erfh()));
	}

	public override void Visit(Background background)
	{
		if (CheckVisited(background))
			return;

		background.eowv(new TransformMatrix(ScaleX(), 0f, 0f, ScaleY(), 0f, 0f));
	}

	/// <summary>
	/// Rescales shape rendering attributes.
	/// </summary>
	/// <param name="info">Attributes to rescale.</param>
	private DisplayInfo Scale(DisplayInfo info)
	{
		if (info == null)
			return null;

		DisplayInfo result = info.ajih();
		result.bhqe(Scale(info.bhqd()));
		return result;
	}

	/// <summary>
	/// Rescales transformation matrix by multiplying it with scaling matrix. 
	/// </summary>
	/// <param name="matrix">Transformation matrix.</param>
	/// <returns>Transformed transformation matrix.</returns>
	private TransformMatrix Scale(TransformMatrix matrix)
	{
		if (matrix == null)
			return null;

		TransformMatrix transformationMatrix = matrix.elfw();
		// Scaling is appended and its inverse is prepended. Example: with scale 2, M becomes
		// S(1/2)·M·S(2), so M acts in the rescaled space without changing its effect.
		transformationMatrix.elfq(ScaleX(), ScaleY(), MatrixOrder.Append);
		transformationMatrix.elfq(1/ScaleX(), 1/ScaleY(), MatrixOrder.Prepend);

		return transformationMatrix;
	}

	/// <summary>
	/// Rescales a fill.
	/// </summary>
	/// <param name="fill">Fill to rescale.</param>
	private void Scale(FillSource2 fill)
	{
		if (fill == null)
			return;

		if (CheckVisited(fill))
			return;

		switch (fill.efxw())
		{
			default:
				return;
			case ShapeKind2.Gradient:
				GradientSource gradient = (GradientSource)fill;
				gradient.byjt(Scale(gradient.byjt()));
				gradient.dspv(Scale(gradient.dspv()));
				return;
			case ShapeKind2.Texture:
				TextureBrush2 texture = (TextureBrush2)fill;
				texture.byjt(Scale(texture.byjt()));
				return;
			case ShapeKind2.Bitmap:
				BitmapImage image = (BitmapImage)fill;
				image.byjt(Scale(image.byjt()));
				image.doht(Scale(image.dohu()));
				image.doht().aegy(this);
				return;
			case ShapeKind2.Brush:
				BrushTarget brush = (BrushTarget)fill;
				// In the parent-to-internal direction the brush matrix is conjugated like any
				// other. Otherwise it is only post-multiplied by the scale.
				if (mParentToInternal)
				{
					brush.byjt(Scale(brush.byjt()));
					return;
				}
				brush.byjt(brush.byjt().elfw());
				brush.byjt().elfq(ScaleX(), ScaleY(), MatrixOrder.Append);
				return;
		}
	}

	/// <summary>
	/// Rescales a stroke.
	/// </summary>
	/// <param name="stroke">Stroke to rescale.</param>
	private void Scale(NodeWriter2 stroke)
	{
		if (CheckVisited(stroke))
			return;

		stroke.cedw(stroke.ceea() * mScale);

		Scale(stroke.ceee());
	}

	/// <summary>
	/// Rescales <see cref="PointF"/>.
	/// </summary>
	/// <param name="point">Point to rescale.</param>
	private PointF Scale(PointF point)
	{
		return new PointF(point.X*mScale, point.Y*mScale);
	}

	/// <summary>
	/// Rescales <see cref="SizeF"/>.
	/// </summary>
	/// <param name="size">Size to rescale.</param>
	private SizeF Scale(SizeF size)
	{
		return new SizeF(size.Width*mScale, size.Height*mScale);
	}

	/// <summary>
	/// Marks <paramref name="item"/> as rescaled.
	/// </summary>
	/// <param name="item">Object to audit.</param>
	/// <returns>False if object was not scaled yet, otherwise True.</returns>
	private bool CheckVisited(object item)
	{
		// Returns true on repeat visits so each object is scaled once, even when it is reached
		// through shared references or cycles.
		if (mVisited.ehts(item))
			return true;

		mVisited.Add(item);
		return false;
	}

	/// <summary>
	/// X and Y always return the same factor. They are kept apart only so the call sites read
	/// clearly.
	/// </summary>
	private float ScaleX()
	{
		return mScale;
	}

	private float ScaleY()
	{
		return mScale;
	}
}
