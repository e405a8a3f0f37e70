/*
 * Carries decoder working fields: two counts, two int tables, a bit buffer with its count, and an
 * output buffer with its position. Its only logic is a fixed type code.
 */
using Aspose.Cells;
using Aspose.Cells.GridDesktop;

internal sealed class DecoderState : CoderBase
{
	internal int primaryCount;

	internal int secondaryCount;

	internal int[] primaryTable;

	internal int[] secondaryTable;

	internal int tableIndex;

	internal byte lastSymbol;

	internal int bitBuffer;

	internal int bitCount;

	internal int outputPosition;

	internal byte[] outputBuffer;

	internal byte flushFlag;

	internal DecoderState()
	{
		typeCode = -2147483630;
	}

	/// <summary>
	/// Delegates entirely to the base class, so none of these fields are copied or cleared here.
	/// </summary>
	internal override void ResetState(CoderBase source, CopyContext context)
	{
		base.ResetState(source, context);
	}
}
