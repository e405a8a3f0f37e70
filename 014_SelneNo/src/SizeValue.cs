/// <summary>
/// Holds a CSS size: the catalogued auto keyword sets isAuto and leaves length at its default, and
/// any other value is converted through CssLength.FromCssValueOrKeyword.
/// </summary>
internal sealed class SizeValue : ValueNodeBase
{
	private readonly SizedStyleKey length;

	private readonly bool isAuto;

	private SizeValue(ValueBase value)
		: base(value)
	{
		if (ValueCatalog.StandardProperties.bvji == value)
		{
			isAuto = true;
		}
		else
		{
			length = CssLength.FromCssValueOrKeyword(value);
		}
	}

	internal static SizeValue Create(ValueBase value)
	{
		return new SizeValue(value);
	}

	public SizedStyleKey GetLength()
	{
		return length;
	}

	public bool IsAuto()
	{
		return isAuto;
	}
}
