/*
 * Abstract image that exposes its width and height, four 2D byte arrays and an alpha flag.
 * GetBounds builds a rectangle at the origin with that size.
 */
using ZenviNor;

internal abstract class ImageBase2
{
	public abstract int GetWidth();

	public abstract int GetHeight();

	public abstract byte[,] GetPixelsA();

	public abstract byte[,] GetPixelsB();

	public abstract byte[,] GetPixelsC();

	public abstract byte[,] GetPixelsD();

	public abstract bool HasAlpha();

	public Rectangle GetBounds()
	{
		int left = 0;
		int top = 0;
		return new Rectangle(left, top, GetWidth(), GetHeight());
	}
}
