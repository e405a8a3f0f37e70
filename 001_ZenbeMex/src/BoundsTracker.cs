/// <summary>
/// Keeps a bounding rectangle and two points that InitializeGeometry copies out of dvsi().
/// CreateContext then hands them to BoundsProvider.bqpa to build a pie-mode PathGroup.
/// CreateContext reads the fields as they stand, so before initialization it passes default empty
/// values.
/// </summary>
internal sealed class BoundsTracker : ProviderBase {
	private System.Drawing.RectangleF bounds;

	private System.Drawing.PointF startPoint;

	private System.Drawing.PointF endPoint;

	public BoundsTracker()
	{
	}

	public System.Drawing.RectangleF GetBounds()
	{
		return bounds;
	}

	private void SetBounds(System.Drawing.RectangleF value)
	{
		bounds = value;
	}

	public System.Drawing.PointF GetStartPoint()
	{
		return startPoint;
	}

	private void SetStartPoint(System.Drawing.PointF value)
	{
		startPoint = value;
	}

	public System.Drawing.PointF GetEndPoint()
	{
		return endPoint;
	}

	private void SetEndPoint(System.Drawing.PointF value)
	{
		endPoint = value;
	}

	protected override void InitializeGeometry()
	{
		SetEndPoint(dvsi().dayt());
		SetStartPoint(dvsi().dayt());
		SetBounds(dvsi().dayx());
	}

	public override PathGroup CreateContext()
	{
		// bqpa receives the end point before the start point; keep that order.
		return BoundsProvider.bqpa(GetBounds(), GetEndPoint(), GetStartPoint(), ArcMode.Pie);
	}

	public override bool IsEnabled
	{
		get
		{
			return GetBounds().IsEmpty;
		}
	}

	public override bool IsReady
	{
		get
		{
			// IsReady reports false in every state.
			return false;
		}
	}
}
