/// <summary>
/// Pairs an angle-direction Vector33 with a fit-direction ColorRgba, both kept as public fields.
/// </summary>
internal struct Mapping
{
	public Mapping(Vector33 cadAngDir, ColorRgba cadFitDir)
	{
		this.AngleDirection = cadAngDir;
		this.FitDirection = cadFitDir;
	}
	public Vector33 AngleDirection;
	public ColorRgba FitDirection;
}
