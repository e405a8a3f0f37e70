/// <summary>
/// Accepts only a tdt element and otherwise throws an ArgumentException that names both types. It
/// turns clipping on when asked but never turns it off, then sets the brush options' window extent
/// from fgdm's X and Y.
/// </summary>
internal sealed class PointSizeProcessor : ProcessorBase2
{
	public override void Process(Element5 element, bool enableClip, IRenderState state)
	{
		tdt source = element as tdt; if (source is null)
		{
			throw new System.ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204)
				+ element.GetType().Name);
		}

		if (enableClip)
		{
			state.SetClipEnabled(true);
		}

		CadRasterizeOptions options = state.GetBrush().bfcg();
		options.SetWindowExtent(GeometryConverter3.ToInternal(new ZenviNor.Size(source.fgdm().X, source.fgdm().Y)));
	}
}
