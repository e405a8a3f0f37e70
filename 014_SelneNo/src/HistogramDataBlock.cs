/*
 * Reads a PNG hIST chunk as length / 2 unsigned 16-bit values and stores them as the palette of a
 * PaletteChunk. An odd trailing byte is not read here.
 */
using System.Collections.Generic;

internal sealed class HistogramDataBlock : PngChunkReader
{
	public override ChunkType GetChunkType()
	{
		return ChunkType.hIST;
	}

	protected override SerializableBlock LoadImageBody(PngStream valueReader, int length)
	{
		PaletteChunk histogramData = new PaletteChunk();
		int histogramDataLength = length / 2;
		List<ushort> values = new List<ushort>();
		for (int i = 0; i < histogramDataLength; i++)
		{
			values.Add(valueReader.ReadUInt16());
		}
		histogramData.SetPalette(values.ToArray());
		return histogramData;
	}
}
