/*
 * Builds each new buffer from two running counters, the current body length and the accumulated
 * prefix. It writes a length header chosen by isFinal and parser.mms. While the parser is inside a
 * string, four bytes are reserved and the next body opens with 25, 1.
 */
using Aspose.Cells;

internal sealed class ByteWriter2
{
	internal int BodyLength;

	internal int PrefixLength;

	internal byte[] Buffer;

	internal bool InCompressionRun;

	public ByteWriter2(byte[] buffer)
	{
		Buffer = buffer;
	}

	internal void WriteChunkHeader(FormulaParser parser, bool isFinal)
	{
		if (InCompressionRun)
		{
			if (!parser.IsInString)
			{
				InCompressionRun = false;
			}
		}
		else if (parser.IsInString)
		{
			BodyLength += 4;
		}
		if (isFinal)
		{
			Buffer = new byte[BodyLength + PrefixLength];
			PrefixLength = BodyLength;
			BodyLength = 0;
		}
		else if (parser.mms)
		{
			Buffer = new byte[2 + BodyLength + PrefixLength];
			ValueConverter.WriteInt16(Buffer, 0, (short)BodyLength);
			PrefixLength = BodyLength + 2;
			BodyLength = 2;
		}
		else
		{
			// Example: body 10 and prefix 6 give 24 bytes, with 10 at offset 0 and 6 at offset 14,
			// then prefix 18 and body 4.
			Buffer = new byte[8 + BodyLength + PrefixLength];
			ValueConverter.WriteInt32(Buffer, 0, BodyLength);
			ValueConverter.WriteInt32(Buffer, BodyLength + 4, PrefixLength);
			PrefixLength = BodyLength + 8;
			BodyLength = 4;
		}
		if (!InCompressionRun && parser.IsInString)
		{
			Buffer[BodyLength++] = 25;
			Buffer[BodyLength++] = 1;
			BodyLength += 2;
		}
	}
}
