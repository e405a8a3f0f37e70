/*
 * Stores a width, a height and a flat uint sample array, each settable separately, and deep-copies
 * them on Clone.
 */
using System;

internal sealed class PixelGrid : ICloneable
{
	private uint[] samples;
	private int width;
	private int height;

	public PixelGrid()
	{
	}

	public PixelGrid(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	public uint[] Samples()
	{
		return this.samples;
	}

	public void Samples(uint[] samples)
	{
		this.samples = samples;
	}

	public int Width()
	{
		return this.width;
	}

	public void Width(int width)
	{
		this.width = width;
	}

	public int Height()
	{
		return this.height;
	}

	public void Height(int height)
	{
		this.height = height;
	}

	/// <summary>
	/// The copy allocates width*height samples and copies the source's byte length at 4 bytes per
	/// uint, so 3x2 gives 6 samples and 24 bytes. The source array must be set and no longer than
	/// width*height.
	/// </summary>
	public object Clone()
	{
		PixelGrid copy = new PixelGrid(this.width, this.height);
		copy.samples = new uint[copy.width * copy.height];
		Buffer.BlockCopy(this.samples, 0, copy.samples, 0, this.samples.Length * 4);
		return copy;
	}
}
