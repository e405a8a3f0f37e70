/// <summary>
/// Converts one gray channel to and from a three-component connection-space color, using the curve
/// from the gray TRC tag and a white point. Initialize must run first. For input it takes the curve
/// as it is, otherwise it builds a table from it, and it discards the curve when IsConverged holds
/// after one step, so ApplyToColor then skips it. Input multiplies the white by the curved gray.
/// Output divides channel 0 under Lab, or channel 1 otherwise, by the matching white component and
/// then applies the curve.
/// </summary>
internal sealed class GrayProfileConverter : ColorTransformBase
{
	private RootFinder grayCurve;

	private readonly float[] pcsWhite;

	public override void Initialize()
	{
		base.Initialize();
		if (IsInput())
		{
			grayCurve = GetCurveTag(ColorantTags.GrayTrcTag);
		}
		else
		{
			grayCurve = BuildCurveTable(ColorantTags.GrayTrcTag);
		}
		grayCurve.OnStep();
		if (grayCurve.IsConverged())
		{
			grayCurve = null;
		}
		ColorSpaceConverter2.ScaleDownHalfAll(pcsWhite);
		if (GetProfile().GetHeader().ConnectionSpace == ColorSpaceKind.LabData)
		{
			ColorSpaceConverter2.ConvertPelviliaToLab(pcsWhite, false, GetWhitePoint());
		}
	}

	public override void ApplyToColor(float[] color)
	{
		ApplyOutputAdaptation(color);
		if (IsInput())
		{
			float gray = color[0];
			if (grayCurve != null)
			{
				gray = grayCurve.Evaluate(gray);
			}
			color[0] = gray * pcsWhite[0];
			color[1] = gray * pcsWhite[1];
			color[2] = gray * pcsWhite[2];
		}
		else
		{
			if (GetProfile().GetHeader().ConnectionSpace == ColorSpaceKind.LabData)
			{
				color[0] = color[0] / pcsWhite[0];
			}
			else
			{
				color[0] = color[1] / pcsWhite[1];
			}
			if (grayCurve != null)
			{
				color[0] = grayCurve.Evaluate(color[0]);
			}
		}
		ApplyInputAdaptation(color);
	}
}
