/*
 * Converts regions of a source image to a bit format and passes the bytes to a sink, and reports
 * how many bytes a region takes in that format.
 */
using System;

internal sealed class TileWriter2 : IBytesSized, DecodeHandler, BufferProvider
{
	private readonly ByteSink sink;
	private readonly ColorSpace3 source;
	private readonly BitFormat format;

	public TileWriter2(ColorSpace3 d, ByteSink v, BitFormat c)
	{
		this.source = d;
		this.sink = v;
		this.format = c;
	}

	public BufferFactory3 Surface
	{
		get { return this.source.iry(); }
		set { throw new NotSupportedException(); }
	}

	public void WriteTile(IntRect d)
	{
		var v = this.source.d(d, this.format);
		// Hands the sink the region, its converted data, its top-left corner and its bottom-right
		// corner.
		this.sink.jeiFd(d, v, d.GetLocation(), new PackedPoint(d.Right(), d.Bottom()));
	}

	/// <summary>Gets the decoded size in bytes.</summary>
	/// <param name="d">The region.</param>
	/// <returns>Decoded size in bytes.</returns>
	public ulong GetBlockSize(IntRect d)
	{
		return GetRowBytes(d) * (ulong)d.GetHeight();
	}

	public ulong GetRowBytes(IntRect d)
	{
		int x = d.Left(), w = d.Right();
		long unitSize;

		// A region starting at column 0 and ending at the image's fFiFd() value takes the format's
		// v() size. Otherwise the size counts every byte the bit span touches. With 4 bits per
		// pixel, x 3 and right 10, skip is 1 and the ceiling is 5, so 4 bytes.
		if (x == 0 && w == ((ImageBase)this.source).fFiFd())
			unitSize = this.format.v();
		else
		{
			var bpp = this.format.d().kjr();
			var skip = bpp * x / 8;
			unitSize = (bpp * w + 7) / 8 - skip; // ceil(bpp * w / 8)
		}

		return (ulong)unitSize;
	}

	public ulong GetAlignment()
	{
		return SizeCalculator.SizeOfArray<byte>(4);
	}
}
