internal sealed partial class MaxDimensionFormat : PsdHeader
{
	public override short Version => 2;

	/// <summary>
	/// Version 2 headers report 300000 as their maximal side dimension.
	/// </summary>
	public override int MaximalSideDimension => 300000;

	public override PsdHeader Clone()
	{
		return new MaxDimensionFormat(this);
	}
}
