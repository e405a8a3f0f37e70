/*
 * Adjusts the values a ConverterBase reports, using data read once from the profile header in the
 * constructor. The origin goes through an optional transform. The zoom is rescaled only when the
 * header supplies a zoom index. The minimum and maximum are each converted through their own curve
 * and range pair.
 */
using System.Drawing;
internal sealed class ToneCurveMapper : ConverterBase
{
	private readonly ColorSpace2 colorSpace;

	private readonly CurveData minimumCurve;

	private readonly CurveData maximumCurve;

	private readonly RangeValue2 minimumRange;

	private readonly RangeValue2 maximumRange;

	private readonly int zoomIndex;

	private readonly float zoomScale;

	private readonly TransformMatrix transform;

	public ToneCurveMapper(ProfileHeader header, ColorSpace2 colorSpace)
		: this(header, colorSpace, new TransformMatrix())
	{
	}

	public ToneCurveMapper(ProfileHeader header, ColorSpace2 colorSpace, TransformMatrix transform)
		: base(header)
	{
		this.colorSpace = colorSpace;
		minimumCurve = header.bvhp().endc(Index.First);
		maximumCurve = header.bvhp().endc(Index.Second);
		minimumRange = header.bvhp().endd(Index.First);
		maximumRange = header.bvhp().endd(Index.Second);
		// A negative index makes Zoom return 1. Any other index, 0 included, sets zoomScale.
		zoomIndex = header.bvhp().endb(Index.Fourth);
		if (zoomIndex >= 0)
		{
			float num = (float)((ArrayEntry)(object)header.bvhp().endc()[zoomIndex]).edea();
			// num is the indexed entry's edea(); num 1023 gives a scale of 1 and num 511.5 gives
			// 2, while 0 gives an infinite scale because float division does not throw.
			zoomScale = 1023f / num;
		}
		this.transform = transform;
	}

	public override PointF Origin()
	{
		// The shorter constructor passes a new TransformMatrix, and the transform is skipped
		// whenever cdpg() is true.
		if (!transform.cdpg())
		{
			return transform.cdov(base.Origin());
		}
		return base.Origin();
	}

	public override float Zoom()
	{
		if (zoomIndex < 0)
		{
			return 1f;
		}
		return ScaleZoom(base.Zoom());
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override float Minimum()
	{
		return ConvertLimit(base.Minimum(), minimumCurve, minimumRange);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override float Maximum()
	{
		return ConvertLimit(base.Maximum(), maximumCurve, maximumRange);
	}

	private float ScaleZoom(float value)
	{
		// For example, with zoomScale 1 a base zoom of 510 gives (510 + 170) / 680 = 1.
		return (value * zoomScale + 170f) / 680f;
	}

	private float ConvertLimit(float value, CurveData sourceUnit, RangeValue2 range)
	{
		// Interpolates from sourceUnit to the range's unit aalv(), scales by 0.001, or by
		// dosk(0.001) when that unit is glyph_up_emunit, and then interpolates the product into
		// colorSpace.
		double num = Interpolator.doln(value, sourceUnit, range.aalv());
		double conversionFactor = 0.001;
		if (range.aalv() == CurveData.glyph_up_emunit)
		{
			conversionFactor = PointConverter.dosk(conversionFactor);
		}
		return (float)Interpolator.doln(num * conversionFactor, range.aalv(), colorSpace);
	}
}
