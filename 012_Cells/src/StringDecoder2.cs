/*
 * Routes a byte range to one of two decoders built on the same workbook, chosen on each call by
 * workbook.bcwg().apos(); SetStrictMode sets its flag on both so they stay in step.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed class StringDecoder2
{
	private FormulaDecompiler decompiler;

	private SecondaryDecoder secondaryDecoder;

	[Tracked]
	private readonly Workbook3 workbook;

	internal StringDecoder2(Workbook3 workbook)
	{
		this.workbook = workbook;
		this.decompiler = new FormulaDecompiler(workbook);
		this.secondaryDecoder = new SecondaryDecoder(workbook);
	}

	internal void SetStrictMode(bool strict)
	{
		this.decompiler.useBrackets = strict;
		this.secondaryDecoder.behl = strict;
	}

	internal string DecodeBytes(int kind, byte[] data, int offset, int length, bool flag)
	{
		return this.DecodeBytesWithOffset(kind, -1, data, offset, length, flag);
	}

	internal string DecodeBytesWithOffset(int kind, int position, byte[] data, int offset, int length, bool flag)
	{
		// The choice is made per call, so a change in the workbook's state takes effect on the
		// next decode.
		if (this.workbook.bcwg().apos())
		{
			return this.secondaryDecoder.beho(kind, position, data, offset, length, flag);
		}
		return this.decompiler.DecompileTokens(kind, position, data, offset, length, flag);
	}
}
