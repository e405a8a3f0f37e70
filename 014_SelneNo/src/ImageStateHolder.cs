/// <summary>
/// Converts the wrapped value to a CssLength once, at construction. IsValid reports whether that
/// length is none, and GetState returns the length itself.
/// </summary>
internal sealed class ImageStateHolder : ValueNodeBase
{
	private readonly CssLength length;

	private ImageStateHolder(ValueBase value) : base(value)
	{
		length = CssLength.FromCssValueOrKeyword(value);
	}

	internal static ImageStateHolder Create(ValueBase value)
	{
		var holder = new ImageStateHolder(value);
		return holder;
	}

	public bool IsValid()
	{
		var isNone = this.length.IsNone();
		return isNone;
	}

	public SizedStyleKey GetState()
	{
		return length;
	}
}
