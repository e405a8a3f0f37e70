/*
 * Abstract pixel source with a stored width and height; subclasses supply ARGB reading and raw
 * loading. By default it reports bounds at the origin, alpha 255 and no alpha channel, and ClipTo
 * returns the same source unclipped.
 */
using SelneNo;

internal abstract class ImageDataSource2
{
	private int width;

	private int height;

	public abstract int[] ReadArgb32Pixels(Rectangle rectangle, IColorPalette palette);

	public abstract void LoadRawPixels(Rectangle rectangle, byte[] data, Rectangle destination, RawDataSettings settings, object state, ConversionFlags flags);

	public virtual int GetWidth()
	{
		return width;
	}

	public virtual void SetWidth(int value)
	{
		width = value;
	}

	public virtual int GetHeight()
	{
		return height;
	}

	public virtual void SetHeight(int value)
	{
		height = value;
	}

	public virtual Rectangle GetBounds()
	{
		return new Rectangle(0, 0, GetWidth(), GetHeight());
	}

	public virtual byte GetDefaultAlpha()
	{
		return byte.MaxValue;
	}

	public virtual bool HasAlpha()
	{
		return false;
	}

	public virtual ImageDataSource2 ClipTo(Rectangle rectangle)
	{
		return this;
	}
}
