/// <summary>
/// Reads a gradient definition when the record is created. The parameter reader yields a point
/// count, a second count passed to the connector, and the gradient kind. Each point then gives a
/// position and four 16-bit channels, and the first three are scaled to 8 bits by dividing by 256,
/// so 65535 becomes 255. The kind selects a connector that reads further data, and CreateGradient
/// works only after OnCreated has filled the points, colors and connector.
/// </summary>
internal sealed class GradientReader : RecordParser4
{
	private ColorValue2[] colors;

	private System.Drawing.PointF[] points;

	private ConnectorBase connector;

	public GradientReader()
	{
	}

	protected override void OnCreated()
	{
		GetParameters().bgwt();
		int num = GetParameters().ReadInt32();
		int num2 = GetParameters().ReadInt32();
		GradientKind kind = (GradientKind)GetParameters().ReadInt32();
		points = new System.Drawing.PointF[num];
		colors = new ColorValue2[num];
		for (int i = 0; i < num; i++)
		{
			points[i] = GetParameters().bgwq();
			int num3 = GetParameters().ReadUInt16();
			int num4 = GetParameters().ReadUInt16();
			int num5 = GetParameters().ReadUInt16();
			GetParameters().ReadUInt16();
			colors[i] = new ColorValue2(num3 / 256, num4 / 256, num5 / 256);
		}
		connector = ConnectorBase.cnby(kind);
		connector.anyc(GetParameters(), num2);
	}

	public ShapeGroup CreateGradient()
	{
		return connector.anyc(points, colors);
	}
}
