/*
 * Implements the partial ARGB32 pixel loader callback by recording its arguments: each Process
 * call replaces the stored pixel array, rectangle, start point and end point, which the public
 * getters then return. Only the latest call's values are kept, and the stored array is the
 * caller's own buffer, not a copy.
 */
using SelneNo;

[Tag]
internal sealed class PartialArgb32Loader2 : IPartialArgb32PixelLoader
{
	private int[] _pixels;
	private Rectangle _bounds;
	private Point _sourceOrigin;
	private Point _destinationOrigin;

	public int[] GetPixels()
	{
		return _pixels;
	}

	private void SetPixels(int[] pixels)
	{
		_pixels = pixels;
	}

	public Rectangle GetBounds()
	{
		return _bounds;
	}

	private void SetBounds(Rectangle bounds)
	{
		_bounds = bounds;
	}

	public Point GetSourceOrigin()
	{
		return _sourceOrigin;
	}

	private void SetSourceOrigin(Point origin)
	{
		_sourceOrigin = origin;
	}

	public Point GetDestinationOrigin()
	{
		return _destinationOrigin;
	}

	private void SetDestinationOrigin(Point origin)
	{
		_destinationOrigin = origin;
	}

	public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
	{
		SetPixels(pixels);
		SetBounds(pixelsRectangle);
		SetSourceOrigin(start);
		SetDestinationOrigin(end);
	}
}
