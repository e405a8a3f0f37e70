/*
 * Pair of a byte array reference and a uint value, both readonly.
 */
namespace ZenbeMex;

internal sealed class PendingNode
{
	internal readonly byte[] bytes;

	internal readonly uint value;

	internal PendingNode(byte[] bytes, uint value)
	{
		this.bytes = bytes;
		this.value = value;
	}
}
