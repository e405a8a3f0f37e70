using System.Runtime.CompilerServices;

namespace ZenviNor;

internal sealed class ImageBlock2 : TiffTileLayout, IByteTransformer
{
	[SpecialName]
	public int GetTileByteCount()
	{
		// Bytes per tile: samples per pixel times pixel count plus two. 4x4 tile, one extra
		// sample: 16*2+2 = 34.
		return tileWidth * tileHeight * (1 + extraSampleCount) + 2;
	}

	[SpecialName]
	public long Offset()
	{
		// The product is computed in long, so large grids do not overflow.
		return (long)tilesAcross * tilesDown * GetTileByteCount();
	}
}
