/// <summary>
/// Casts the key to BrushStyle3 and hands its pen, brush, scales and transform, together with the
/// context, to axtk.
/// </summary>
internal sealed class ItemRenderer : ContextOwnerBase
{
	public override void Render(FileCacheKey key, DeviceContext context)
	{
		BrushStyle3 style = (BrushStyle3)(object)key;
		axtk(style.GetPen(), style.GetBrush(), style.GetScaleX(), style.GetScaleY(), style.GetTransform(), context);
	}
}
