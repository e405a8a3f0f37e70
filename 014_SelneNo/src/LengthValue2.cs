/// <summary>
/// Resolves a CSS value to a length, mapping five catalogued keywords to 0%, 50% or 100% and
/// converting any other value through CssLength.FromCssValue.
/// </summary>
internal sealed class LengthValue2 : ValueNodeBase
{
	private readonly SizedStyleKey length;

	private LengthValue2(ValueBase value)
		: base(value)
	{
		if (value == ValueCatalog.StandardProperties.bvka || value == ValueCatalog.StandardProperties.bvjl)
		{
			length = new SizedStyleKey(0f, CssUnit.Percent);
		}
		else if (value == ValueCatalog.StandardProperties.bvjn)
		{
			length = new SizedStyleKey(50f, CssUnit.Percent);
		}
		else if (value == ValueCatalog.StandardProperties.bvjp || value == ValueCatalog.StandardProperties.bvkb)
		{
			length = new SizedStyleKey(100f, CssUnit.Percent);
		}
		else
		{
			// The value is cast to UnsupportedDataReader first, so a value of any other type
			// throws InvalidCastException here.
			length = CssLength.FromCssValue((UnsupportedDataReader)(object)value);
		}
	}

	internal static LengthValue2 Create(ValueBase value)
	{
		return new LengthValue2(value);
	}

	public SizedStyleKey GetLength()
	{
		return length;
	}
}
