/*
 * Builds a decoding table from a bge source in a fixed order. It reads the maximum length and the
 * first code, then maxLength + 1 offsets, then codes sized from the last offset minus one. Only
 * codes is exposed.
 */
using System.Windows.Forms;

internal sealed class HuffmanTable
{
	private readonly int[] offsets;

	private readonly byte[] codes;

	private readonly int maxLength;

	private readonly bge source;

	private readonly short firstCode;

	internal HuffmanTable(bge source)
	{
		this.source = source;
		this.maxLength = this.source.adkl();
		this.firstCode = this.source.adkm();
		this.offsets = this.source.adkn(this.firstCode, this.maxLength + 1);
		this.codes = this.source.adko().bzfi(this.offsets[this.maxLength] - 1);
	}

	internal byte[] GetCodes()
	{
		return this.codes;
	}
}
