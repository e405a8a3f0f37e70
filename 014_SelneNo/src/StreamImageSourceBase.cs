using System.Drawing;
using System.IO;

/// <summary>
/// Abstract image source that keeps a stream for subclasses, which supply scanline reading and
/// writing, row count and drawing.
/// </summary>
internal abstract class StreamImageSourceBase : IRegionRenderer
{
	protected Stream stream;
	public StreamImageSourceBase(Stream a)
	{
		this.stream = a;
	}

	public abstract PaintSource ReadScanline();

	protected abstract void WriteScanline(PaintSource p0);

	public abstract int GetRowCount();

	public abstract void Draw(int[] p0, Rectangle p1);
}
