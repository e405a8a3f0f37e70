using System.Collections.Generic;

/// <summary>
/// Mutable scanline record of row, column and strip position, strip offset and size, sample layout,
/// codes and entries.
/// </summary>
internal sealed class ScanlineState
{
	private int rowIndex;
	private int columnIndex;
	private int rowsPerStrip;
	private int stripIndex;
	private uint stripOffset;
	private uint stripByteCount;
	private uint bitsPerSample;
	private IList<int> sampleFormats;
	private IList<float> sampleScales;
	private uint compression;
	private uint photometric;
	private DataEntry[] entries;

	public ScanlineState()
	{
	}
}
