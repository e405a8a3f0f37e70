/*
 * Wraps a style value and classifies it once at construction. For a list node, the catalog's
 * Transparent or Opaque instance sets the matching flag, and the check is by reference identity,
 * not equality. Any other value is converted to a size key through CssLength.FromCssValue.
 */
#region Classes

internal sealed class ImageSourceWrapper : ValueNodeBase
{
	private readonly SizedStyleKey colorSpace;
	private bool isTransparent;
	private bool isOpaque;

	private ImageSourceWrapper(ValueBase value)
		: base(value)
	{
		if (IsListNode())
		{
			if (ReferenceEquals(ValueCatalog.StandardProperties.Transparent, value))
			{
				isTransparent = true;
				return;
			}

			if (ReferenceEquals(ValueCatalog.StandardProperties.Opaque, value))
			{
				isOpaque = true;
				return;
			}
		}
		else
		{
			colorSpace = CssLength.FromCssValue((UnsupportedDataReader)(object)value);
		}
	}

	internal static ImageSourceWrapper Create(ValueBase value)
	{
		return new ImageSourceWrapper(value);
	}

	public SizedStyleKey GetColorSpace()
	{
		return colorSpace;
	}

	public bool IsTransparent()
	{
		return isTransparent;
	}

	public bool IsOpaque()
	{
		return isOpaque;
	}
}
#endregion
