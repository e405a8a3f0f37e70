/*
 * Runs the shared layout steps for rendering one shape. It sizes the layout from either the
 * top-level bounds or the shape's own format, optionally scaled by the enclosing groups, then
 * builds an hgs layout around a DrawingObject. It also adds effects and an outline, rewrites brush
 * matrices for group placement, and creates renderer settings. GetLayoutScale sets isScaled and
 * GetEffectiveScale reads it, so the layout must be built before transforms are applied for the
 * inverse group scale to take effect. Group offsets come from the mutually recursive
 * GetGroupTransform and GetGroupScaleTransform.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;

internal class ShapeLayoutBase
{
	public ShapeLayoutBase(tsk shape)
	{
		this.layoutShape = shape;
	}

	protected hgs BuildLayout(vyt source)
	{
		// Calling GetLayoutScale here also records whether group scaling was applied, and the
		// later transform steps depend on that record.
		return this.BuildLayoutWithSize(this.GetLayoutScale(), source, this.layoutShape.agng().eehg() as ColorSpace);
	}

	protected hgs BuildLayoutWithSize(SizeF size, vyt source, ColorSpace colorSpace)
	{
		DrawingObject drawing = this.CreateTransform(source.erjc());
		drawing.fbbh(this.layoutShape.fjtu.emke());
		drawing.fbbh(source.erje());
		drawing.fbbh(this.layoutShape.fjtu.emkf());
		drawing.fbbi(source.erjf());
		drawing.fbbj(source.erjg());
		drawing.fbbh(this.layoutShape.aydb().fexl());
		return new hgs(size.Width, size.Height, this.layoutShape.agni(), this.layoutShape.agnh(), drawing, colorSpace);
	}

	protected DrawingObject CreateTransform(tcr source)
	{
		// A shape without its own node list gets an empty NodeList instead of null.
		return new DrawingObject(this.layoutShape, source, this.layoutShape.agnk() ?? new NodeList());
	}

	protected GradientBrush ApplyEffects(tfm effects, hgs layout)
	{
		GradientBrush brush = vts.eqkd(effects, layout);
		brush = this.ApplyOutline(layout, brush);
		return brush;
	}

	protected SizeF GetLayoutScale()
	{
		FormatSet format = this.layoutShape.fjtu;
		azt textShape = this.layoutShape as azt;
		// Top-level text shapes that wrap (wrap mode not None), fail the aycj check and have a
		// non-null fexa() take their width and height from the top-level Bounds through
		// PointConverter.dosw. All other shapes use format.emjx and emjy.
		bool flag = this.layoutShape.aydb().IsTopLevel && textShape != null && !this.layoutShape.aycj() && textShape.agym().bxmm() != TextBoxWrapMode.None && this.layoutShape.aydb().fexa() != null;
		double num;
		if (flag)
		{
			RectangleF bounds = this.layoutShape.aydb().Bounds;
			num = PointConverter.dosw(bounds.Width);
		}
		else
		{
			num = (double)format.emjx();
		}
		double num2 = num;
		double num3;
		if (flag)
		{
			RectangleF bounds2 = this.layoutShape.aydb().Bounds;
			num3 = PointConverter.dosw(bounds2.Height);
		}
		else
		{
			num3 = (double)format.emjy();
		}
		double num4 = num3;
		SizeF sizeF = ShapeLayoutBase.GetAccumulatedScale(this.layoutShape.aydb());
		// Group scale is applied only when either axis differs from 1 and agyj() holds. For
		// example, width 100 and height 40 inside a group scaling by 2 and 0.5 become 200 by 20.
		if (!MathUtil.adye((double)sizeF.Width, 1.0) || !MathUtil.adye((double)sizeF.Height, 1.0))
		{
			if (this.layoutShape.agyj())
			{
				this.isScaled = true;
				num2 *= (double)sizeF.Width;
				num4 *= (double)sizeF.Height;
			}
		}
		return new SizeF((float)num2, (float)num4);
	}

	protected void ApplyTransforms(iyx transform, GradientBrush elements)
	{
		SizeF sizeF = this.GetEffectiveScale();
		TransformPair value = transform.cdtc((double)sizeF.Width, (double)sizeF.Height);
		// Null entries are skipped. Shape2 entries get their two brushes adjusted, and every other
		// element goes to the virtual ApplyElement hook, which does nothing in this class.
		// Afterwards the second matrix of the pair replaces the elements' matrix.
		for (int i = 0; i < elements.bwox(); i++)
		{
			DrawingElement element = elements[i];
			if (element != null)
			{
				Shape2 run = element as Shape2;
				if (run != null)
				{
					this.ApplyRun(run, transform);
				}
				else
				{
					this.ApplyElement(element, transform);
				}
			}
		}
		elements.aifb(value.GetSecond());
	}

	protected void ApplyCenteredTransform(iyx transform, GradientBrush elements, bool keepScale)
	{
		SizeF sizeF = this.GetEffectiveScale();
		double num = transform.cdtd().cvfs();
		double num2 = transform.cdtd().cvft();
		double num3 = transform.cdtd().cvfv();
		// Three values read from cdtd() are saved before any change. While the pair is computed
		// they are overridden: with 0, 1 and 1 when keepScale is false, or by copying the second
		// saved value into both cvfp and cvfu otherwise. They are written back afterward.
		if (!keepScale)
		{
			transform.cdtd().cvfq(0.0);
			transform.cdtd().cvfp(1.0);
			transform.cdtd().cvfu(1.0);
		}
		else
		{
			transform.cdtd().cvfp(num2);
			transform.cdtd().cvfu(num2);
		}
		TransformPair value = transform.cdtc((double)sizeF.Width, (double)sizeF.Height);
		if (!keepScale)
		{
			transform.cdtd().cvfq(num3);
		}
		transform.cdtd().cvfp(num);
		transform.cdtd().cvfu(num2);
		// With no existing matrix, the first matrix of the pair is set directly; otherwise it is
		// prepended to the existing one.
		if (elements.aifb() == null)
		{
			elements.aifb(value.GetFirst());
			return;
		}
		elements.aifb().cdov(value.GetFirst(), MatrixOrder.Prepend);
	}

	protected ShapeSettings2 CreateRenderable(tsk shape, GradientBrush elements, hgs layout)
	{
		BoundsCalculator calculator = new BoundsCalculator();
		RectangleF rectangleF = calculator.ejfk(elements);
		// Top-level shapes use a point that GeometryUtil.bplv derives from the bounds. Nested
		// shapes use half the bounds' width and height, which ignores the bounds' position.
		PointF pointF = shape.aydb().IsTopLevel ? GeometryUtil.bplv(rectangleF) : new PointF(rectangleF.Width / 2f, rectangleF.Height / 2f);
		bool flag = ShapeLayoutBase.HasMarkedFirstElement(shape, elements);
		PointF pointF2 = new PointF((float)(shape.aycq() / 2), (float)(shape.aycr() / 2));
		ShapeSettings2 settings = this.CreateRenderer(shape, pointF2, pointF, this.fillFormat, this.lineFormat, layout);
		if (settings != null)
		{
			settings.cnrr(flag);
		}
		return settings;
	}

	private static bool HasMarkedFirstElement(tsk shape, GradientBrush elements)
	{
		bool result = false;
		if (shape.agyi() == Counter.Group && elements.bwox() > 0)
		{
			GradientBrush first = elements[0] as GradientBrush;
			if (first != null && first.etjj())
			{
				result = true;
			}
		}
		return result;
	}

	protected ShapeSettings2 CreateRenderer(tsk shape, PointF center, PointF origin, FirstResult fill, SecondResult line, hgs layout)
	{
		// A null result means efs.axsu rejected the fill and line pair; CreateRenderable returns
		// that null without calling cnrr.
		if (!efs.axsu(fill, this.lineFormat))
		{
			return null;
		}
		return egq.axxj(shape, center, origin, fill, line, djq.asgz(fill.dveb().dblp()), layout);
	}

	private GradientBrush ApplyOutline(hgs layout, GradientBrush elements)
	{
		DrawingObject drawing = layout.bqzv();
		RectangleF rectangleF = drawing.fbbk();
		// No outline is added when there is no line format, when its eogt width is 0, or when the
		// drawing rectangle is near zero in either dimension. Otherwise the color defaults to
		// ColorValue.azbo unless eogq supplies one.
		if (this.lineFormat == null || this.lineFormat.eogt() == 0.0 || MathUtil.adyg((double)rectangleF.Width) || MathUtil.adyg((double)rectangleF.Height))
		{
			return elements;
		}
		ColorValue color = ColorValue.azbo;
		if (this.lineFormat.eogq() != null)
		{
			color = this.lineFormat.eogq().cajk(drawing.fbbi(), drawing.fbbj());
		}
		StrokeStyle stroke = new StrokeStyle(color, (float)this.lineFormat.eogt());
		return vii.enpg(elements, stroke, rectangleF);
	}

	private SizeF GetEffectiveScale()
	{
		// Falls back to (1, 1) unless scaling was recorded, agyj() still holds and aycy() is a
		// ShapeBase.
		if (!this.isScaled || !this.layoutShape.agyj())
		{
			return new SizeF(1f, 1f);
		}
		ShapeBase shapeBase = this.layoutShape.aycy() as ShapeBase;
		if (shapeBase == null)
		{
			return new SizeF(1f, 1f);
		}
		return ShapeLayoutBase.GetInverseScale(this.layoutShape.aydb());
	}

	protected void ApplyRun(Shape2 run, iyx transform)
	{
		this.ApplyBrushTransform(run.ciov(), transform);
		this.ApplyBrushTransform(run.ciou(), transform);
	}

	protected void ApplyShading(PathGroup path, iyx transform)
	{
		path.cmcr(this.GetTransform(transform, true));
	}

	protected TransformMatrix GetTransform(iyx transform, bool keepScale)
	{
		SizeF sizeF = this.GetEffectiveScale();
		return transform.cdtc((double)sizeF.Width, (double)sizeF.Height, keepScale).GetFirst();
	}

	protected internal static SizeF GetInverseScale(ShapeBase shape)
	{
		SizeF sizeF = ShapeLayoutBase.GetAccumulatedScale(shape);
		// A near-zero factor maps to 1 instead of being divided by, so a scale of (4, 0) gives
		// (0.25, 1).
		float x = MathUtil.adyg((double)sizeF.Width) ? 1f : (1f / sizeF.Width);
		float y = MathUtil.adyg((double)sizeF.Height) ? 1f : (1f / sizeF.Height);
		return new SizeF(x, y);
	}

	protected internal static SizeF GetAccumulatedScale(ShapeBase shape)
	{
		// Walks up through the GroupShape parents, multiplying in each parent's aocg and aoch.
		// Each level whose adjusted rotation passes Transform2.euvj toggles swapped, which
		// exchanges the two factors. A parent with factors 2 and 3 adds (2, 3) normally and (3, 2)
		// when swapped, and the toggle carries over to every higher level.
		ShapeBase current = shape;
		GroupShape parent = current.ParentNode as GroupShape;
		float scaleX = 1f;
		float scaleY = 1f;
		bool swapped = false;
		while (parent != null)
		{
			if (Transform2.euvj(ShapeLayoutBase.AdjustRotation((float)current.Rotation, current.FlipOrientation)))
			{
				swapped = !swapped;
			}
			if (swapped)
			{
				scaleX *= parent.fexa().fjtu.aoch();
				scaleY *= parent.fexa().fjtu.aocg();
			}
			else
			{
				scaleX *= parent.fexa().fjtu.aocg();
				scaleY *= parent.fexa().fjtu.aoch();
			}
			current = parent;
			parent = current.ParentNode as GroupShape;
		}
		return new SizeF(scaleX, scaleY);
	}

	private static float AdjustRotation(float rotation, FlipOrientation flip)
	{
		if (flip == FlipOrientation.Horizontal || flip == FlipOrientation.Vertical)
		{
			rotation = -rotation;
		}
		return rotation;
	}

	protected static TransformMatrix GetGroupTransform(tsk shape)
	{
		TransformMatrix matrix = ShapeLayoutBase.GetGroupScaleTransform(shape);
		// When cdpg() holds for the scale matrix it is returned as it is. Otherwise the code
		// appends a translation built from the mapped emkf point minus emkg and the emjz and emkb
		// offsets.
		if (matrix.cdpg())
		{
			return matrix;
		}
		FormatSet format = shape.fjtu;
		PointF pointF = matrix.cdov(format.emkf());
		float num = pointF.X - format.emkg().X;
		float num2 = pointF.Y - format.emkg().Y;
		matrix.cdov(-(num + (float)format.emjz()), -(num2 + (float)format.emkb()), MatrixOrder.Append);
		return matrix;
	}

	private static TransformMatrix GetGroupScaleTransform(ehm shape)
	{
		GroupShape groupShape = shape.aycy() as GroupShape;
		if (groupShape == null)
		{
			return new TransformMatrix();
		}
		FormatSet format = groupShape.fexa().fjtu;
		TransformMatrix matrix = new TransformMatrix();
		matrix.cdow((double)format.aocg(), (double)format.aoch(), MatrixOrder.Prepend);
		if (groupShape.ParentNode != null && groupShape.ParentNode.NodeType == NodeType.GroupShape)
		{
			matrix.cdov(ShapeLayoutBase.GetGroupTransform(groupShape.fexa()), MatrixOrder.Append);
		}
		return matrix;
	}

	private void ApplyBrushTransform(Brush brush, iyx transform)
	{
		if (brush == null)
		{
			return;
		}
		// Radial brushes take the layout transform without keeping scale, and the other kinds take
		// the group transform. Nothing changes when cdpg() holds for the chosen matrix, for
		// textures whose wrap mode is not Clamp, or for unlisted kinds.
		TransformMatrix matrix = (brush.dfzd() == ElementKind2.Radial) ? this.GetTransform(transform, false) : ShapeLayoutBase.GetGroupTransform(this.layoutShape);
		if (matrix.cdpg())
		{
			return;
		}
		ElementKind2 kind = brush.dfzd();
		switch (kind)
		{
		case ElementKind2.Texture:
			if (((GraphicsContext)brush).ecdq() != WrapMode.Clamp)
			{
				return;
			}
			((GraphicsContext)brush).ecdp().cdov(matrix, MatrixOrder.Append);
			return;
		case ElementKind2.LinearGradient:
		{
			BrushPaint paint = (BrushPaint)brush;
			// At a bkzn angle of 0 or 180, the linear gradient's points are mapped through
			// GeometryUtil.bplv instead of being appended to its matrix.
			if (MathUtil.adyp((double)this.layoutShape.agnh().bkzn()) || MathUtil.adye(180.0, (double)this.layoutShape.agnh().bkzn()))
			{
				paint.dnmf(GeometryUtil.bplv(paint.dnmf(), matrix));
				return;
			}
			paint.ecdp().cdov(matrix, MatrixOrder.Append);
			return;
		}
		case ElementKind2.PathGradient:
			((PathElement)brush).ecdp().cdov(matrix, MatrixOrder.Append);
			return;
		case ElementKind2.Radial:
		{
			EffectElement effect = (EffectElement)brush;
			effect.bkew().cmcr(matrix);
			effect.bkew(matrix.cdov(effect.bkex()));
			return;
		}
		default:
			return;
		}
	}

	protected virtual void ApplyElement(DrawingElement element, iyx transform)
	{
	}

	private bool isScaled;

	private readonly tsk layoutShape;

	protected FirstResult fillFormat;

	protected SecondResult lineFormat;
}
