/*
 * Render layer that turns shape settings into canvas elements. It can add a frame, a clear element
 * and a lighting block, then adds a shadow base, a transform about a pivot and the shaped
 * elements. It files those elements under a tree of GradientBrush groups that mirrors the
 * PushGroup and PopGroup calls. A rotation by cnrg() is undone on the shape in ApplyRotation and
 * reapplied to the produced elements in Render; rotationPending carries that state between the two
 * calls. Subclasses supply the shadow base, the outer frame and the lighting element.
 */
using System.Drawing;
using System;

internal abstract class RotatedPathLayer : RenderLayer
{
	private GradientBrush currentGroup;
	private readonly bool hasRotation;
	private bool rotationPending;
	private bool isScaled;

	protected abstract IGlyphPainter CreateShadowBase();
	protected abstract ILayoutRunner CreateOuterFrame();
	protected abstract ShadowElement CreateInnerLayer(Light light, FormulaArgument position);

	protected RotatedPathLayer(ShapeSettings2 settings, ColorSpace2 colorSpace)
		: base(settings, colorSpace)
	{
		// True when adyg rejects cnrg() and also rejects at least one of cnrj() or cnrk().
		hasRotation = !MathUtil.adyg(dyja.cnrg()) &&
		       (!MathUtil.adyg(dyja.cnrj()) || !MathUtil.adyg(dyja.cnrk()));
	}

	public override void PushGroup(GradientBrush group)
	{
		// The tree is rooted lazily at dyjd. Each push adds a child under the current node and
		// descends into it, and PopGroup climbs back through andn(), so pushes and pops must pair.
		// Once a group sets isScaled, it stays set.
		if (currentGroup == null) currentGroup = dyjd;
		var child = new GradientBrush(null);
		if (group.etjj()) isScaled = true;
		currentGroup.bwow(child);
		currentGroup = child;
		currentGroup.aifb(group.aifb());
		base.PushGroup(group);
	}

	public override void PopGroup(GradientBrush group)
	{
		base.PopGroup(group);
		currentGroup = (GradientBrush) currentGroup.andn();
	}

	public override void ApplyRotation(Shape2 shape)
	{
		if (hasRotation)
		{
			var rotation = CreateRotation(-dyja.cnrg());
			shape.ciot(rotation);
			// Render applies the positive angle to the produced elements and clears this flag, so
			// the two rotations about cnrm() cancel.
			rotationPending = true;
		}
		base.ApplyRotation(shape);
	}

	protected override void Render()
	{
		// The frame, clear and lighting elements are added only when cnrd() + cnre() is non-zero.
		if (dyja.cnrd() + dyja.cnre() != 0)
		{
			GetCanvas().cqml(CreateOuterFrame());
			GetCanvas().cqml(new ClearElement());
			GetCanvas().cqml(CreateLightingLayer());
		}

		// angleX is negated when dyiz.cdpl() is negative.
		var angleX = dyiz.cdpl() < 0f ? -dyja.cnrj() : dyja.cnrj();
		var pivot = GetPivot();

		GetCanvas().cqml(CreateShadowBase());
		var transform = RotationAbout(pivot, angleX, dyja.cnrk(), dyja.cnrl());
		GetCanvas().cqml(transform);

		var elements = GetCanvas().cqml(ToTransform(dyja), dyja.cnsd(), dyja.cnse());
		if (elements != null)
		{
			if (hasRotation && rotationPending)
			{
				var rotation = CreateRotation(dyja.cnrg());
				for (var i = 0; i < elements.Length; i++)
					((Shape2) elements[i]).ciot(rotation);
				rotationPending = false;
			}
			currentGroup.bwoy(elements);
		}

		dyiz.cdov();
		base.Render();
	}

	private PointF GetPivot()
	{
		// With isScaled, the pivot is cnrm() divided by cdpi() and cdpl() wherever adyg rejects
		// them: a centre of (10, 20) with 2 and 4 gives (5, 5).
		var pivot = dyji ? dyja.cnrm() : dyiz.cdov(dyja.cnrm());
		if (isScaled)
		{
			var x = dyja.cnrm().X;
			var y = dyja.cnrm().Y;
			if (!MathUtil.adyg(dyiz.cdpi())) x /= dyiz.cdpi();
			if (!MathUtil.adyg(dyiz.cdpl())) y /= dyiz.cdpl();
			pivot = new PointF(x, y);
		}
		return pivot;
	}

	private TransformMatrix CreateRotation(float angle)
	{
		var matrix = new TransformMatrix();
		var center = dyja.cnrm();
		var x = center.X;
		center = dyja.cnrm();
		var y = center.Y;
		// With MatrixOrder.Append the steps apply in call order: shift the centre to the origin,
		// rotate, then shift back, so the rotation turns about cnrm().
		matrix.cdov(-x, -y, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.cdow(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
		matrix.cdov(x, y, System.Drawing.Drawing2D.MatrixOrder.Append);
		return matrix;
	}

	protected override SizeInfo CreateBounds()
	{
		return new ContentSize(dyja.cnrd(), dyja.cnre());
	}

	private ShadowElement CreateLightingLayer()
	{
		Light light;
		float x, y;
		if (dyja.cnsc() == LightType.Positional)
		{
			light = new Light(
				dyja.cnrh().X - (dyja.cnrm().X + dyja.cnri().ctsw()),
				dyja.cnrh().Y - (dyja.cnrm().Y + dyja.cnri().ctsx()),
				-dyja.cnri().ctsy());
		}
		else
		{
			x = 0;
			y = 0;
			// A zero cnrf() leaves the light at (0, 0, -1). Otherwise the direction uses π minus
			// adyf(cnrf()), so an adyf result of 0 gives x = -0.5 and y near 0, and the light
			// becomes (0.5, about 0, -1).
			if (dyja.cnrf() != 0)
			{
				var angle = (float) (Math.PI - MathUtil.adyf(dyja.cnrf()));
				x = (float) Math.Cos(angle) / 2;
				y = (float) Math.Sin(angle) / 2;
			}
			light = new Light(-x, -y, -1);
		}
		var position = new FormulaArgument(
			dyja.cnrh().X + dyja.cnri().ctsw(),
			dyja.cnrh().Y + dyja.cnri().ctsx(),
			dyja.cnri().ctsy());
		return CreateInnerLayer(light, position);
	}

	internal static Matrix3 ToTransform(ShapeSettings2 settings)
	{
		// A null settings object gets dmdj(0d); positional lights use the offset and cnrh(), and
		// all other lights use cnrf().
		if (settings == null) return Matrix3.dmdj(0d);
		if (settings.cnsc() == LightType.Positional)
			return Matrix3.dmdj(new FormulaArgument(settings.cnri().ctsw(), settings.cnri().ctsx(),
					settings.cnri().ctsy()),
				settings.cnrh());
		return Matrix3.dmdj(settings.cnrf());
	}

	internal static Matrix3 RotationAbout(PointF pivot, float angleX, float angleY, float angleZ)
	{
		var matrix = new Matrix3();
		// dmdk sits between a dmdj call with the negated pivot and one with the plain pivot.
		matrix.dmdj(-pivot.X, -pivot.Y, 0d);
		matrix.dmdk(angleX, angleY, angleZ);
		matrix.dmdj(pivot.X, pivot.Y, 0d);
		return matrix;
	}

	protected ContentSize GetCanvas()
	{
		// Throws InvalidCastException if dyjc is not a ContentSize.
		return (ContentSize) dyjc;
	}
}
