/// <summary>
/// Fixed triangle settings: weight 3.0, with triangle values for line cap and arc style.
/// </summary>
internal sealed class TriangleShape : ColorModelBase
{
	internal override double GetWeight()
	{
		return 3.0;
	}

	internal override LineCap3 GetSpaceInfo()
	{
		return LineCap3.Triangle;
	}

	internal override ArcStyle GetArcStyle()
	{
		return ArcStyle.Triangle;
	}
}
