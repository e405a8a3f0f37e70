/// <summary>
/// Wraps PathData as a Geometry2. Visiting passes the wrapper itself to the builder, and Transform
/// applies the matrix to the aegz result of the held data and wraps that result anew.
/// </summary>
internal sealed class StateWrapper : Geometry2
{
	private readonly PathData pathData;

	public StateWrapper(PathData pathData)
	{
		this.pathData = pathData;
	}

	public override void Visit(IGeometryBuilder builder)
	{
		builder.AddShape(this);
	}

	public override Geometry2 Transform(TransformMatrix matrix)
	{
		PathData copy = GetState().aegz();
		copy.aegy(matrix);
		return new StateWrapper(copy);
	}

	protected override PathData CreateState()
	{
		return GetState().aegz();
	}

	public PathData GetState()
	{
		return pathData;
	}
}
