/*
 * Abstract pixel source with stored width and height and overridable defaults: full opacity, no
 * palette, and cropping that returns the same instance.
 */
using SelneNo;

internal abstract class RasterSource
{
	private int width;

	private int height;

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

	/// <summary>
	/// Built through the virtual getters, so a subclass overriding them changes the bounds as well.
	/// </summary>
	public virtual Rectangle GetBounds()
	{
		return new Rectangle(0, 0, GetWidth(), GetHeight());
	}

	public virtual byte GetDefaultAlpha()
	{
		return byte.MaxValue;
	}

	public virtual bool RequiresPalette()
	{
		return false;
	}

	public virtual RasterSource CropTo(Rectangle area)
	{
		return this;
	}

	public abstract int[] ReadIndexes(Rectangle area, IColorPalette palette);

	public abstract void WritePixels(Rectangle area, byte[] data, Rectangle dataArea, RawDataSettings settings, object state, ColorTransformContext context);
}
