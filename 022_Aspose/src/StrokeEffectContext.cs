/// <summary>
/// Carries the owning layer snapshot, blend info, current and original pixel data, and the effects
/// array used when applying layer effects. IsActiveStroke is true only for the overlay effect that
/// comes last in that array.
/// </summary>
internal sealed class StrokeEffectContext : System.IDisposable
{
	private ILayerPainter[] effects;

	private LayerSnapshot owner;

	private Aspose.PSD.PixelsData pixels;

	private Aspose.PSD.PixelsData originalPixels;

	private fbl blendInfo;

	public StrokeEffectContext(LayerSnapshot power, fbl options, Aspose.PSD.PixelsData pixelsData, ILayerPainter[] applyingEffects)
	{
		SetOwner(power);
		SetBlendInfo(options);
		SetPixels(pixelsData);
		effects = applyingEffects;
	}

	public LayerSnapshot GetOwner()
	{
		return owner;
	}

	private void SetOwner(LayerSnapshot value)
	{
		owner = value;
	}

	public Aspose.PSD.PixelsData GetPixels()
	{
		return pixels;
	}

	internal void SetPixels(Aspose.PSD.PixelsData value)
	{
		pixels = value;
	}

	public Aspose.PSD.PixelsData GetOriginalPixels()
	{
		return originalPixels;
	}

	public void SetOriginalPixels(Aspose.PSD.PixelsData value)
	{
		originalPixels = value;
	}

	public fbl GetBlendInfo()
	{
		return blendInfo;
	}

	private void SetBlendInfo(fbl value)
	{
		blendInfo = value;
	}

	public bool HasStroke()
	{
		return cyl.xli(effects, new Mapper<ILayerPainter, bool>(LayerEffectPixelLoader.IsOverlayEffect));
	}

	internal bool IsActiveStroke(ILayerPainter effect)
	{
		if (!LayerEffectPixelLoader.IsOverlayEffect(effect))
		{
			return false;
		}
		// Scans from the end and stops at the first overlay effect: with overlays A and C in [A,
		// B, C], only C is active.
		for (int num = effects.Length - 1; num >= 0; num--)
		{
			ILayerPainter painter = effects[num];
			if (LayerEffectPixelLoader.IsOverlayEffect(painter))
			{
				if (painter == effect)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	public void Dispose()
	{
		// Clears every field except the owner.
		SetPixels(null);
		SetOriginalPixels(null);
		SetBlendInfo(null);
		effects = null;
	}
}
