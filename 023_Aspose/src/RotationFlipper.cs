/*
 * Maps one ControlPoint through the sixteen Orientation2 rotate and flip values about a fixed
 * center, or shifts it into a region's coordinates. A caller sets InputPoint, calls an Apply
 * overload, then reads OutputPoint. Each working Apply replaces OutputPoint with a new
 * ControlPoint and leaves InputPoint unchanged. MapOrientation is a separate static helper that
 * builds an offset from 0 and two given sizes.
 */
using System;

[ArrayLayout(ClassKind.Sealed)]
internal sealed class RotationFlipper : TransformBase3
{
	/// <summary>
	/// Center of every rotation and flip; the parameterless constructor leaves it at (0,0), so
	/// transforms then pivot on the origin.
	/// </summary>
	[Length]
	private Single centerX;
	[Length]
	private Single centerY;
	private ControlPoint inputPoint;
	private ControlPoint outputPoint;

	public RotationFlipper(Single cc, Single fc)
	{
		centerX = cc;
		centerY = fc;
	}

	[ConstructorMarker]
	internal RotationFlipper() {}

	[Length]
	public ControlPoint InputPoint
	{
		get
		{ return inputPoint; }
		set
		{ inputPoint = value; }
	}

	[Length]
	public ControlPoint OutputPoint
	{
		get
		{ return outputPoint; }
		private set
		{ outputPoint = value; }
	}

	/// <summary>
	/// Equivalent names share a result: Rotate90FlipX and Rotate270FlipY both give (0,0), and
	/// Rotate90FlipNone gives (hE,0), which is (3,0) for dc=4 and hE=3. Any other value throws.
	/// </summary>
	public static PackedPoint MapOrientation(Int32 dc, Int32 hE, Orientation2 TZ)
	{
		switch(TZ)
		{
			case Orientation2.RotateNoneFlipNone:
				return new PackedPoint (0, 0);

			case Orientation2.Rotate90FlipNone:
				return new PackedPoint (hE, 0);

			case Orientation2.Rotate180FlipNone:
				return new PackedPoint (dc, hE);

			case Orientation2.Rotate270FlipNone:
				return new PackedPoint (0, dc);

			case Orientation2.RotateNoneFlipX:
				return new PackedPoint (dc, 0);

			case Orientation2.Rotate90FlipX:
				return new PackedPoint (0, 0);

			case Orientation2.Rotate180FlipX:
				return new PackedPoint (0, hE);

			case Orientation2.Rotate270FlipX:
				return new PackedPoint (hE, dc);

			case Orientation2.RotateNoneFlipY:
				return new PackedPoint (0, hE);

			case Orientation2.Rotate90FlipY:
				return new PackedPoint (hE, dc);

			case Orientation2.Rotate180FlipY:
				return new PackedPoint (dc, 0);

			case Orientation2.Rotate270FlipY:
				return new PackedPoint (0, 0);

			case Orientation2.RotateNoneFlipXY:
				return new PackedPoint (dc, hE);

			case Orientation2.Rotate90FlipXY:
				return new PackedPoint (0, dc);

			case Orientation2.Rotate180FlipXY:
				return new PackedPoint (0, 0);

			case Orientation2.Rotate270FlipXY:
				return new PackedPoint (hE, 0);

			default:
				throw new ArgumentException(ResourceCache.Lookup(596798624));
		}
    }

	public void Apply(Orientation2 TZ)
	{
		// Each pair of cases names the same transform and so shares a helper; RotateNoneFlipNone
		// and Rotate180FlipXY copy the input unchanged.
		switch (TZ)
		{
			case Orientation2.Rotate180FlipNone:
		    case Orientation2.RotateNoneFlipXY:
				Rotate180 (InputPoint);
				break;
			case Orientation2.Rotate180FlipX:
			case Orientation2.RotateNoneFlipY:
				FlipVertical (InputPoint);
				break;
			case Orientation2.RotateNoneFlipX:
			case Orientation2.Rotate180FlipY:
				FlipHorizontal (InputPoint);
				break;
			case Orientation2.Rotate270FlipNone:
			case Orientation2.Rotate90FlipXY:
				Rotate270 (InputPoint);
				break;
			case Orientation2.Rotate270FlipX:
			case Orientation2.Rotate90FlipY:
				Transverse (InputPoint);
				break;
			case Orientation2.Rotate90FlipNone:
			case Orientation2.Rotate270FlipXY:
				Rotate90 (InputPoint);
				break;
			case Orientation2.Rotate90FlipX:
			case Orientation2.Rotate270FlipY:
				Transpose (InputPoint);
				break;
			case Orientation2.RotateNoneFlipNone:
			case Orientation2.Rotate180FlipXY:
				OutputPoint = new ControlPoint(InputPoint.GetX(), InputPoint.v());
				break;
			default:
				throw new BaseDetailException(ResourceCache.Lookup(596803521));
		}
	}

	/// <summary>
	/// These three overloads do nothing, so OutputPoint keeps its previous value.
	/// </summary>
	public void Apply(int sWidth, int sHeight, FilterKernelSpec tz)
	{
	}

	public void Apply(Double xv, Double yv, FilterKernelSpec tz)
	{
	}

	public void Apply(Single g, Boolean fizpap, Color2 color)
	{
	}

	public void Apply(IntRect regionView)
	{
		// Translation only: input (10,20) with a region at left 4, top 6 gives (6,14).
		OutputPoint = new ControlPoint(InputPoint.GetX() - regionView.Left(), InputPoint.v() - regionView.Top());
	}

	private void Transpose(ControlPoint r)
	{
		// centerX - centerX is zero for finite centers, so with dx and dy as offsets from the
		// center this is (cx + dy, cy + dx), a mirror across the diagonal through the center.
		OutputPoint = new ControlPoint((centerX - (centerX - centerX - (r.v() - centerY))),
			centerY + (r.GetX() - centerX));
	}

	private void Rotate90(ControlPoint r)
	{
		// With center (5,5) and input (7,5), dx=2 and dy=0, giving (5,7); Rotate270 on the same
		// input gives (5,3).
		OutputPoint = new ControlPoint((centerX - (r.v() - centerY)),
			centerY + (r.GetX() - centerX));
	}

	private void Transverse(ControlPoint r)
	{
		// Reduces to (cx - dy, cy - dx), the mirror across the other diagonal.
		OutputPoint = new ControlPoint((centerX - (r.v() - centerY)),
			centerY + (centerY - centerY - (r.GetX() - centerX)));
	}

	private void Rotate270(ControlPoint r)
	{
		OutputPoint = new ControlPoint((centerX - (centerX - centerX - (r.v() - centerY))),
			centerY + (centerY - centerY - (r.GetX() - centerX)));
	}

	private void FlipHorizontal(ControlPoint r)
	{
		// Mirrors x about centerX: a center of 5 and x=7 give 3.
		OutputPoint = new ControlPoint((centerX + (centerX - r.GetX())),
			r.v());
	}

	private void FlipVertical(ControlPoint r)
	{
		OutputPoint = new ControlPoint(r.GetX(),
			centerY + (centerY - r.v()));
	}

	private void Rotate180(ControlPoint r)
	{
		OutputPoint = new ControlPoint((centerX + (centerX - r.GetX())),
			centerY + (centerY - r.v()));
	}

}
