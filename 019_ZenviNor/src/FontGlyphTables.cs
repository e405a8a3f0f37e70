/*
 * Describes a fixed 126 by 32 image without alpha and hands out its four pixel tables.
 */
using System.Runtime.CompilerServices;

internal sealed class FontGlyphTables : ImageBase2
{
	private readonly byte[,] pixelsA;

	private readonly byte[,] pixelsB;

	private readonly byte[,] pixelsC;

	private readonly byte[,] pixelsD;

	[SpecialName]
	public override bool HasAlpha()
	{
		return false;
	}

	[SpecialName]
	public override int GetWidth()
	{
		return 126;
	}

	[SpecialName]
	public override int GetHeight()
	{
		return 32;
	}

	[SpecialName]
	public override byte[,] GetPixelsA()
	{
		// The stored array itself is returned, so a caller writing into it changes this instance's
		// pixels.
		return pixelsA;
	}

	[SpecialName]
	public override byte[,] GetPixelsB()
	{
		return pixelsB;
	}

	[SpecialName]
	public override byte[,] GetPixelsC()
	{
		return pixelsC;
	}

	[SpecialName]
	public override byte[,] GetPixelsD()
	{
		return pixelsD;
	}
}
