/// <summary>
/// Groups decoding state: an initialization flag, sample values, size and offsets, optional
/// extents, a bit reader, component indices, row and column bounds, and byte counters.
/// </summary>
internal sealed class ScanDecoderState
{
	bool initialized;
	short[] values;
	uint width;
	uint height;
	uint offsetX;
	uint offsetY;
	bool hasExtents;
	GeometryData.Extent[] extents;
	BitReader bitReader;

	uint componentCount;
	uint componentIndex;

	int startRow;
	int startColumn;
	int endRow;
	int endColumn;

	uint bitsPerSample;
	uint sampleCount;
	uint bytesRead;
	uint bytesTotal;
}
