/// <summary>
/// Returns the point (extent, x), so y and size never affect the result.
/// </summary>
internal sealed class ReversedPointTransform : VerticalTextLayout {
	public ReversedPointTransform() {
	}

	public override System.Drawing.PointF OffsetPoint(float x, float y, float extent, System.Drawing.SizeF size) {
		return new System.Drawing.PointF(extent, x);
	}
}
