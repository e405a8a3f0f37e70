/// <summary>
/// Scales sizes by one fixed factor: the widest item bounds width of a shape node, and the content
/// width and trailing and leading space of a margins source.
/// </summary>
internal sealed class UnitScaler : IMatrixTransform
{
	private readonly double scaleFactor;
	public UnitScaler(double scaleFactor)
	{
		this.scaleFactor = scaleFactor;
	}
	public double ComputeMaxWidth(IShapeNode node)
	{
		// An empty node gives 0. Widths 3 and 5 with factor 2 give 10.
		double num = 0;
		foreach (IShapeItem item in node.GetItems())
		{
			if (num < item.GetGeometry().Bounds.GetWidth())
			{
				num = item.GetGeometry().Bounds.GetWidth();
			}
		}
		return num * this.scaleFactor;
	}
	public IMarginsSource ScaleVector(IMarginsSource margins)
	{
		Size3 margins2 = new Size3();
		margins2.SetContentWidth(margins.ContentWidth() * this.scaleFactor);
		margins2.SetTrailingSpace(margins.TrailingSpace() * this.scaleFactor);
		margins2.SetLeadingSpace(margins.LeadingSpace() * this.scaleFactor);
		return margins2;
	}
}
