/// <summary>
/// Fills a ResultValue from its source page. The quarter-turn rotation flag is set first, because
/// ApplyBounds reads IsRotated to order the size. Next comes a translation that moves the bounds'
/// left-top corner to the origin, so left 36 and top 72 give offsets -36 and -72. Last comes a page
/// layout built from the page size.
/// </summary>
internal sealed class TransformApplier : IConsumer<Pair3<PrintSession, ResultValue>>
{
	public TransformApplier()
	{ }
	public void Apply(Pair3<PrintSession, ResultValue> pair)
	{
		ResultValue result = pair.Second;
		ApplyRotation(result);
		ApplyBounds(result);
		result.Set(new PageLayout2(result.GetPageSize(), true));
	}
	private static void ApplyRotation(ResultValue result)
	{
		result.Set(RotationHelper.IsQuarterTurn(result.GetSource().GetRotation()));
	}
	private static void ApplyBounds(ResultValue result)
	{
		RenderTarget2 bounds = result.GetSource().GetBounds();
		System.Drawing.PointF origin = new System.Drawing.PointF((float)bounds.GetLeft(), (float)bounds.GetTop());
		// Width and height are swapped when rotated and kept otherwise, e.g. bounds 600x800 give
		// 800x600 rotated.
		result.Set(result.IsRotated() ? new System.Drawing.SizeF((float)bounds.GetHeight(), (float)bounds.GetWidth()) : new System.Drawing.SizeF((float)bounds.GetWidth(), (float)bounds.GetHeight()));
		result.Set(new TransformMatrix(1f, 0f, 0f, 1f, -origin.X, -origin.Y));
	}
}
