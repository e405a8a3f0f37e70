/// <summary>
/// Wraps a style value and stores the ColorValue2 that GetIdentifier returns at construction, then
/// exposes it either raw or converted to System.Drawing.Color.
/// </summary>
internal sealed class ColoredObject : StyleValueBase
{
	private ColorValue2 color;

	private ColoredObject(ValueCodeBase value)
		: base(value)
	{
		color = GetIdentifier();
	}

	internal static ColoredObject Create(ValueCodeBase value)
	{
		return new ColoredObject(value);
	}

	public System.Drawing.Color GetColor()
	{
		return color.ToColor();
	}

	internal ColorValue2 GetColorData()
	{
		return color;
	}
}
