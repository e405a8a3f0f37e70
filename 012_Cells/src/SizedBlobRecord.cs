/*
 * Adds one extra integer to the base cipher parameters. It is taken from the constructor's
 * arraySize and read back through GetExtraLength.
 */
using Aspose.Cells.GridDesktop;

internal sealed class SizedBlobRecord : CipherParameters2
{
	public SizedBlobRecord(byte[] typeData, byte[] attrData, int len, int arraySize) : base(typeData, attrData, len)
	{
		this.extraLength = arraySize;
	}

	public int GetExtraLength()
	{
		return this.extraLength;
	}

	private int extraLength;
}
