/// <summary>
/// Exposes a color, an offset and an index as an IColorStop by forwarding each to a ShadowEffect it
/// holds, and checks the ranges of offset and index on set.
/// </summary>
[Label]
internal sealed class PaintOptions : IColorStop
{
	private readonly ShadowEffect effect;

	public PaintOptions()
	{
		effect = new ShadowEffect();
		// The default index of 50 goes straight to the effect, bypassing SetIndex's check.
		effect.SetIndex(50);
	}

	public PaintOptions(SelneNo.Color color, int offset, int index)
		: this()
	{
		// If the offset is out of range, the exception comes after the color has already been
		// stored.
		SetColor(color);
		SetOffset(offset);
		SetIndex(index);
	}

	internal PaintOptions(ShadowEffect effect)
	{
		this.effect = effect;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SelneNo.Color GetColor()
	{
		return effect.GetColor();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetColor(SelneNo.Color value)
	{
		effect.SetColor(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetOffset()
	{
		return effect.GetOffset();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetOffset(int value)
	{
		// Both bounds are inclusive: 0 and 4096 pass, while 4097 throws; SetIndex applies 0 to 100
		// the same way.
		if (value < 0 || value > 4096)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522726158), StringTable.GetString(1522726387));
		}
		effect.SetOffset(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetIndex()
	{
		return effect.GetIndex();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetIndex(int value)
	{
		if (value < 0 || value > 100)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522726349), StringTable.GetString(1522726326));
		}
		effect.SetIndex(value);
	}
}
