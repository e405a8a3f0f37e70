/// <summary>
/// Carries adjustment values for the IColorAdjustment contract: an index and a name fixed at
/// construction, plus alpha, red and a visibility flag that setters can change. WithFactor builds a
/// new scaled instance and leaves the original untouched, so holders of the old reference still see
/// unscaled values. Green, hue, saturation, brightness and contrast read back as zero whatever is
/// set.
/// </summary>
internal sealed class ScaledItem : IColorAdjustment
{
	private int index;
	private string name;
	private float alpha;
	private float red;
	private bool visible;
	public ScaledItem(int index, string name, float alpha, float red, bool visible)
	{
		this.index = index;
		this.name = name;
		this.alpha = alpha;
		this.red = red;
		this.visible = visible;
	}
	/// <summary>
	/// Alpha and red are multiplied by the constant 0.24, so alpha 0.5 and red 2.0 become 0.12 and
	/// 0.48. Index, name and visibility are copied unchanged.
	/// </summary>
	public IColorAdjustment WithFactor(float factor)
	{
		float num = 0.24f;
		return new ScaledItem(index, name, alpha * num, red * num, visible);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public int GetIndex()
	{
		return index;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return name;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetAlpha()
	{
		return alpha;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetAlpha(float value)
	{
		alpha = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetRed()
	{
		return red;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetRed(float value)
	{
		red = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsVisible()
	{
		return visible;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetVisible(bool value)
	{
		visible = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetGreen()
	{
		return 0f;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetGreen(float value)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetBlue()
	{
		return red;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetBlue(float value)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetHue()
	{
		return 0f;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetHue(float value)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetSaturation()
	{
		return 0f;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetSaturation(float value)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetBrightness()
	{
		return 0f;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetBrightness(float value)
	{
	}
	[System.Runtime.CompilerServices.SpecialName]
	public float GetContrast()
	{
		return 0f;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public void SetContrast(float value)
	{
	}
}
