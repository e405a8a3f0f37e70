/*
 * Supplies DWF data blocks from a decompressing wrapper around the input stream; ReadBlock ignores
 * the index, fills aResult with one read and reports success.
 */
using ZenviNor.FileFormats.Dwf.Whip;

internal sealed class DwfStreamReader : DwfHandlerBase
{
	private ManagedStreamAdapter m_decompress_stream;

	internal DwfStreamReader(System.IO.Stream aInputStream, DecompressionOwner aOwner)
		: base(aInputStream)
	{
		m_decompress_stream = new ManagedStreamAdapter(aInputStream, CompressionMode4.Decompress, aOwner);
	}

	public override DwfResult ReadBlock(int aIndex, out int aSize, byte[] aResult)
	{
		aSize = m_decompress_stream.Read(aResult, 0, aResult.Length);
		return DwfResult.Success;
	}
}
