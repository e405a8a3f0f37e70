/*
 * Rejects a null stream or any format that is not a CloseParenToken, and otherwise passes both to
 * WriteNode.
 */
using System.IO;

internal sealed class CobFormatDetector : BinaryWriterBase2
{
	public override bool Read(Stream inputStream, StyledElement format)
	{
		if (inputStream == null)
		{
			return false;
		}
		if (!((object)format is CloseParenToken))
		{
			return false;
		}
		return WriteNode(inputStream, format);
	}
}
