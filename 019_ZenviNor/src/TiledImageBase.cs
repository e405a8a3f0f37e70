/*
 * Packs an interleaved three-byte-per-pixel buffer into tiles. Each tile holds the first byte of
 * every covered pixel, in row order, followed by the averages of the second and third bytes.
 * GetBytesPerTile gives the size of a full tile and GetPosition the total size of all tiles.
 */
using System;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class TiledImageBase : TiffTileLayout, IByteCodec
{
	public byte[] Encode(byte[] pixels)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762826));
		}
		int requiredLength = imageWidth * imageHeight * 3;
		if (pixels.Length < requiredLength)
		{
			throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923762821), pixels.Length, requiredLength));
		}
		int offset = 0;
		byte[] result = new byte[GetBytesPerTile() * tilesAcross * tilesDown];
		for (int tileRow = 0; tileRow < tilesDown; tileRow++)
		{
			for (int tileColumn = 0; tileColumn < tilesAcross; tileColumn++)
			{
				int cbSum = 0;
				int crSum = 0;
				int sampleCount = 0;
				for (int k = 0; k < tileHeight; k++)
				{
					int y = tileHeight * tileRow + k;
					// Edge tiles stop at the image border, so their data is shorter than
					// GetBytesPerTile and the unused tail of the result stays zero.
					if (y >= imageHeight)
					{
						break;
					}
					for (int l = 0; l < tileWidth; l++)
					{
						int x = tileWidth * tileColumn + l;
						if (x >= imageWidth)
						{
							break;
						}
						int sourceIndex = 3 * (x + imageWidth * y);
						result[offset++] = pixels[sourceIndex];
						cbSum += pixels[sourceIndex + 1];
						crSum += pixels[sourceIndex + 2];
						sampleCount++;
					}
				}
				// Integer division truncates: samples 10, 20, 30 and 40 average to 25, and samples
				// 10 and 11 average to 10.
				byte cb = (byte)(cbSum / sampleCount);
				byte cr = (byte)(crSum / sampleCount);
				result[offset++] = cb;
				result[offset++] = cr;
			}
		}
		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetBytesPerTile()
	{
		return tileWidth * tileHeight + 2;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long GetPosition()
	{
		return tilesAcross * tilesDown * GetBytesPerTile();
	}
}
