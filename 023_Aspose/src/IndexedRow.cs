/// <summary>
/// Turns a row of int samples into bytes through the shared row buffer and the base class's sample
/// packing.
/// </summary>
internal sealed class IndexedRow : ScanlineDecoder
{
	private readonly ColorTable colorTable;
	private readonly CodecAdapter codecAdapter;

	public IndexedRow(ByteSink sink, ColorTable colorTable) : base(sink)
	{
		this.colorTable = colorTable;
		this.codecAdapter = new CodecAdapter(colorTable);
	}

	protected override byte[] ConvertToBytes(int[] samples)
	{
		int count = samples.Length;
		byte[] bytes = this.rowBuffer.c(count);
		// Packs all count samples, starting at offset 0 in both arrays.
		PackSamples(samples, 0, bytes, 0, count);
		return bytes;
	}
}
