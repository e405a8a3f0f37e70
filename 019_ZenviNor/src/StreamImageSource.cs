/*
 * Wraps a stream, canvas and header info as a bounded image source. Its bounds are set once at
 * construction from the canvas size, offset by a point taken from the canvas when it also
 * implements ITextStyleProvider. Data is read-only, and bound changes go to the writer.
 */
using ZenviNor;
using System.IO;

internal sealed class StreamImageSource : IBoundsMeasurable, IBoundsAware, IDataHolder
{
	private readonly CacheNode data;

	private readonly RasterWriterBase writer;

	private Stream stream;

	private RasterCanvas canvas;

	private Rectangle bounds;

	private RasterHeaderInfo headerInfo;

	public StreamImageSource(Stream a, RasterCanvas b, RasterHeaderInfo c, CacheNode g, RasterWriterBase i)
	{
		SetStream(a);
		SetImageInfo(b);
		SetOptions(c);
		data = g;
		writer = i;
		Point location = Point.Empty;
		// Other canvases keep the origin Point.Empty.
		if (b is ITextStyleProvider)
		{
			ITextStyleProvider provider = (ITextStyleProvider)b;
			location = new Point(provider.GetWidth(), provider.GetY());
		}
		StoreBounds(new Rectangle(location, b.GetSize()));
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CacheNode GetData()
	{
		return data;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetData(CacheNode a)
	{
		throw new System.NotSupportedException();
	}

	protected Stream GetStream()
	{
		return stream;
	}

	private void SetStream(Stream a)
	{
		stream = a;
	}

	protected RasterCanvas GetImageInfo()
	{
		return canvas;
	}

	private void SetImageInfo(RasterCanvas a)
	{
		canvas = a;
	}

	protected Rectangle GetBounds()
	{
		return bounds;
	}

	private void StoreBounds(Rectangle a)
	{
		bounds = a;
	}

	protected RasterHeaderInfo GetOptions()
	{
		return headerInfo;
	}

	private void SetOptions(RasterHeaderInfo a)
	{
		headerInfo = a;
	}

	public void SetBounds(Rectangle a)
	{
		writer.SetBounds(a);
	}

	/// <summary>
	/// The measures chain together: MeasureArea is 4 plus the header's pixel width, MeasureHeight
	/// multiplies that by the rectangle width, and MeasureWidth multiplies MeasureHeight by the
	/// height. With pixel width 24 and a 10 by 5 rectangle that gives 28, 280 and 1400.
	/// </summary>
	public ulong MeasureWidth(Rectangle a)
	{
		long num = a.Height;
		long result = num * (long)MeasureHeight(a);
		return (ulong)result;
	}

	public ulong MeasureHeight(Rectangle a)
	{
		long num = a.Width;
		long result = num * (long)MeasureArea();
		return (ulong)result;
	}

	public ulong MeasureArea()
	{
		int num = 4;
		long result = num + GetOptions().GetPixelWidth();
		return (ulong)result;
	}
}
