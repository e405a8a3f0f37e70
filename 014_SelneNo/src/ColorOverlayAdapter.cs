/// <summary>
/// Exposes a layer's color overlay effect through IRenderSettings and forwards each getter and
/// setter to the wrapped ColorOverlayEffect. The interface members map onto effect members with
/// other names: Quality maps to the effect's quality and Enabled to its antialias flag.
/// </summary>
[Label]
internal sealed class ColorOverlayAdapter : IRenderSettings
{
	private ColorOverlayEffect effect;

	/// <summary>
	/// Takes any IBitmapRenderer but throws PsdFormatException2 unless its tag is
	/// LayerEffect.ColorOverlay, so only such a renderer reaches the cast.
	/// </summary>
	internal ColorOverlayAdapter(IBitmapRenderer a)
	{
		if (a.GetTag() != LayerEffect.ColorOverlay)
		{
			throw new PsdFormatException2(StringTable.GetString(1522725406));
		}
		effect = (ColorOverlayEffect)a;
	}

	public SelneNo.Color GetColor()
	{
		return this.effect.GetOverlayColor();
	}

	public void SetColor(SelneNo.Color a)
	{
		this.effect.SetOverlayColor(a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BlendMode GetQuality()
	{
		return this.effect.GetQuality();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetQuality(BlendMode a)
	{
		this.effect.SetQuality(a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool GetEnabled()
	{
		// Enabled reads and writes the effect's antialias flag.
		return this.effect.GetUseAntialias();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetEnabled(bool a)
	{
		this.effect.SetUseAntialias(a);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public byte GetOpacity()
	{
		return this.effect.GetOpacity();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOpacity(byte a)
	{
		this.effect.SetOpacity(a);
	}
}
