/*
 * Holds a width and height and hands them back. Compute wraps them in a SizeInfo with 0 as its
 * third value. Measure, Arrange, GetDefaultCount and GetHandle do no work and return a default
 * BoxBounds, nothing, 0 and IntPtr.Zero.
 */
using System;
using System.Diagnostics;

internal sealed class Dimensions2 : DimensionBase
{
	public int GetWidth()
	{
		return this.width;
	}

	public int GetHeight()
	{
		return this.height;
	}

	public BoxBounds Measure(int availableWidth, int availableHeight)
	{
		return default(BoxBounds);
	}

	internal void Arrange(SizeInfo size)
	{
	}

	internal SizeInfo Compute(Rectangle2 bounds, Locale locale, Options2 options)
	{
		return new SizeInfo(this.GetWidth(), this.GetHeight(), 0);
	}

	internal static int GetDefaultCount(Options2 options)
	{
		return 0;
	}

	internal nint GetHandle()
	{
		return IntPtr.Zero;
	}

	public Dimensions2()
	{
	}

	/// <summary>
	/// depth, options and handle are accepted but not stored.
	/// </summary>
	internal Dimensions2(int width, int height, int depth, Options2 options, nint handle)
	{
		this.width = width;
		this.height = height;
	}

	public Dimensions2(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int height;
}
