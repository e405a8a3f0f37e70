/*
 * Adapts one owned BitBuffer to the BlockCipher and IChainable interfaces. Every other member
 * forwards to that buffer, and the main constructor initializes it by assigning a null state.
 */
using Aspose.Cells.GridDesktop;

sealed class BitVectorWrapper : BlockCipher, IChainable
{
	private readonly BitBuffer buffer;

	public BitVectorWrapper(int stateBits, int outputBits)
	{
		buffer = new BitBuffer(stateBits, outputBits);
		AssignState(null);
	}

	public BitVectorWrapper(BitVectorWrapper other)
	{
		buffer = new BitBuffer(other.buffer);
	}

	public void SetNext(IChainable next)
	{
		// Throws InvalidCastException for any other IChainable type; only the buffers are linked.
		BitVectorWrapper source = (BitVectorWrapper)next;
		buffer.SetNext(source.buffer);
	}

	public IChainable GetNext()
	{
		// Returns a new wrapper over a copied buffer, not a stored successor.
		return new BitVectorWrapper(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Description()
	{
		// Both buffer values are scaled by 8 before they are joined with the pooled strings.
		return StringPool.Lookup(-188384108) + (buffer.apca() * 8) + StringPool.Lookup(-187815500) + (buffer.apbz() * 8);
	}

	public int Length()
	{
		return buffer.apbz();
	}

	public int Position()
	{
		return buffer.apca();
	}

	public void AssignState(BitState state)
	{
		buffer.apbz(state);
	}

	public void Flush()
	{
		buffer.apcc();
	}

	public void WriteByte(byte input)
	{
		buffer.apbz(input);
	}

	public void WriteBytes(byte[] input, int offset, int length)
	{
		buffer.apbz(input, offset, length);
	}

	public int CopyTo(byte[] output, int offset)
	{
		return buffer.apbz(output, offset);
	}
}
