/// <summary>
/// Turns a curve object into a clip path: other object kinds, or a curve whose Points is null or
/// empty, give null; otherwise its points and point types become a CdrPath passed to
/// CdrPathBuilder.ayjq with false.
/// </summary>
internal sealed class CdrCurveConverter : CdrClipPathBase
{
	public CdrCurveConverter()
	{
	}

	internal override void EndObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject)
	{
	}

	protected override Aspose.Rendering.GarmenixPath CreateClipPath(SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, CdrRasterizer rasterizer)
	{
		if (!(cdrObject is SelneNo.FileFormats.Cdr.Objects.CdrCurve cdrCurve))
		{
			return null;
		}
		if (cdrCurve.Points == null)
		{
			return null;
		}
		if (cdrCurve.Points.Length == 0)
		{
			return null;
		}
		return CdrPathBuilder.ayjq(CdrPath.CreateFromPoints(cdrCurve.Points, cdrCurve.PointTypes), false);
	}
}
