/*
 * Attaches a BinaryRecord4 payload to the bit range from start to end.
 */
namespace ZenbeMex;

internal sealed class ExtendedRecord : BitSet
{
	internal BinaryRecord4 Payload;

	internal ExtendedRecord(int start, int end, BinaryRecord4 payload)
		: base(start, end)
	{
		Payload = payload;
	}
}
