/// <summary>
/// Holds a color as three component records plus an alpha record, and a display name formatted once
/// at construction from their display text. Build passes them to ColorValue2.Create with alpha
/// first, and the name cannot be changed afterward.
/// </summary>
internal sealed class ColorValue : ColorData
{	
	private TypedRecord first;
	
	private TypedRecord second;

	private TypedRecord third;

	private TypedRecord alpha;
	
	readonly string prop;

	public ColorValue(TypedRecord val, TypedRecord child, TypedRecord other)
		: base(27)
	{
		first = val;

		second = child;

		third = other;

		alpha = CssValues.CssValueSet.Opaque;

		prop = string.Format(StringTable.GetString(1522944619), val.FormatDisplay(), child.FormatDisplay(), other.FormatDisplay());
	}

	/// <summary>
	/// Here the first argument is the alpha and the next three are the components, so the format
	/// string receives the alpha last.
	/// </summary>
	public ColorValue(TypedRecord val, TypedRecord child, TypedRecord other, TypedRecord source)
		: base(27)
	{
		first = child;

		second = other;

		third = source;

		alpha = val;

		prop = string.Format(StringTable.GetString(1522944578), child.FormatDisplay(), other.FormatDisplay(), source.FormatDisplay(), val.FormatDisplay());
	}

	public static ColorValue FromFloats(float index, float child, float other)
	{
		return new ColorValue
			((TypedRecord)NumericValue.Create(index, 1), (TypedRecord)NumericValue.Create(child, 1), (TypedRecord)NumericValue.Create(other, 1));
	}

	/// <summary>
	/// The first float ends up in the alpha slot, because the four-argument constructor reads alpha
	/// from its first argument.
	/// </summary>
	public static ColorValue FromFloatsWithAlpha(float index, float child, float other, float source)
	{
		return new ColorValue
			((TypedRecord)NumericValue.Create(index, 1), (TypedRecord)NumericValue.Create(child, 1), (TypedRecord)NumericValue.Create(other, 1), (TypedRecord)NumericValue.Create(source, 1));
	}

	public override ColorValue2 Build()   
	{ 
		return ColorValue2.Create(alpha, first, second, third);
	}

	public override string Name()
	{
		return prop;
	}

	public override void SetName(string value)
	{
		throw new StatusException((ushort)15);
	}
}
