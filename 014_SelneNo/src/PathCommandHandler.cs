/// <summary>
/// Runs relative path operators on the current graphics block, with operands popped from the marked
/// stack that GetTextStyles returns. Each operator pops its operands last-pushed first, applies
/// them as deltas to the path's last point, and then clears the stack down to its mark. The MoveBy
/// methods add straight lines, the OffsetBy methods call MoveTo, and the Curve methods call
/// AddCurveTo with three computed points. Every delta-based operator needs an existing last point.
/// </summary>
internal sealed class PathCommandHandler : ElementBase2
{
	public void FillPathAlternate()
	{
		// Alternate is the even-odd fill rule.
		GetCurrentBlock().FillPath(System.Drawing.Drawing2D.FillMode.Alternate);
		GetTextStyles().ClearToMark();
	}

	public void ClosePath()
	{
		GetCurrentBlock().ReleasePath();
		GetTextStyles().ClearToMark();
	}

	public void MoveByX()
	{
		float delta = GetTextStyles().Pop();
		LineBy(delta, 0f);
	}

	public void MoveByY()
	{
		float delta = GetTextStyles().Pop();
		LineBy(0f, delta);
	}

	public void MoveByXY()
	{
		MarkedStack stack = GetTextStyles();
		float delta = stack.Pop();
		float delta2 = stack.Pop();
		// The first value popped is the one pushed last, so operands pushed as dx then dy are
		// applied in that order.
		LineBy(delta2, delta);
	}

	private void LineBy(float dx, float dy)
	{
		GraphicsState state = GetCurrentBlock();
		System.Drawing.PointF value = state.GetLastPoint().Value;
		state.AddLineTo(value.X + dx, value.Y + dy);
		GetTextStyles().ClearToMark();
	}

	public void CurveRelativeHorizontal()
	{
		MarkedStack stack = GetTextStyles();
		float dy3 = stack.Pop();
		float dy2 = stack.Pop();
		float dx2 = stack.Pop();
		float dx1 = stack.Pop();
		// In the horizontal form, the first delta has no y part and the last has no x part.
		CurveBy(dx1, 0f, dx2, dy2, 0f, dy3);
	}

	public void CurveRelativeVertical()
	{
		MarkedStack stack = GetTextStyles();
		float dx3 = stack.Pop();
		float dy2 = stack.Pop();
		float dx2 = stack.Pop();
		float dy1 = stack.Pop();
		// In the vertical form, the first delta has no x part and the last has no y part.
		CurveBy(0f, dy1, dx2, dy2, dx3, 0f);
	}

	public void CurveRelativeFull()
	{
		MarkedStack stack = GetTextStyles();
		float dy3 = stack.Pop();
		float dx3 = stack.Pop();
		float dy2 = stack.Pop();
		float dx2 = stack.Pop();
		float dy1 = stack.Pop();
		float dx1 = stack.Pop();
		CurveBy(dx1, dy1, dx2, dy2, dx3, dy3);
	}

	private void CurveBy(float dx1, float dy1, float dx2, float dy2, float dx3, float dy3)
	{
		GraphicsState state = GetCurrentBlock();
		System.Drawing.PointF value = state.GetLastPoint().Value;
		float y = value.Y;
		float x = value.X;
		// Each point is relative to the one before it, so the deltas add up: from (10, 10) with
		// deltas (1, 0), (2, 3) and (0, 4), the points are (11, 10), (13, 13) and (13, 17).
		state.AddCurveTo(x + dx1, y + dy1, x + dx1 + dx2, y + dy1 + dy2, x + dx1 + dx2 + dx3, y + dy1 + dy2 + dy3);
		GetTextStyles().ClearToMark();
	}

	public void OffsetByX()
	{
		float x = GetTextStyles().Pop();
		MoveBy(x, 0f);
	}

	public void OffsetByY()
	{
		float y = GetTextStyles().Pop();
		MoveBy(0f, y);
	}

	public void OffsetByXY()
	{
		float y = GetTextStyles().Pop();
		float x = GetTextStyles().Pop();
		MoveBy(x, y);
	}

	private void MoveBy(float dx, float dy)
	{
		GraphicsState state = GetCurrentBlock();
		System.Drawing.PointF value = state.GetLastPoint().Value;
		state.MoveTo(value.X + dx, value.Y + dy);
		GetTextStyles().ClearToMark();
	}
}
