/*
 * Builds a growable bit buffer that is written strictly in order and supports nested sections.
 * PushState starts a fresh buffer. RestoreState returns to the outer buffer, lets a callback write
 * there, and then appends the nested bits after it. position marks the last written bit, so each
 * write calls EnsureCapacity first and then pre-increments position. Snapshot and ToBytes cut out
 * exactly the written bits, while the indexer and the enumerator read the whole backing buffer.
 */
using System.Collections;
using System.Collections.Generic;

[Tag]
internal sealed class BitWriter5 : IEnumerable, IEnumerator
{
	public delegate void RestoreCallback();

	/// <summary>
	/// Index of the last written bit; -1 means empty, so the written length is always position + 1.
	/// </summary>
	private long position;

	private readonly Stack<BitStream> bufferStack = new Stack<BitStream>();

	private readonly Stack<long> positionStack = new Stack<long>();

	private BitStream bits;

	private long enumeratorIndex;

	public BitWriter5()
	{
		enumeratorIndex = -1L;
		position = -1L;
		bits = new BitStream(0L, false);
	}

	public long GetPosition()
	{
		return this.position;
	}

	public void SetPosition(long value)
	{
		position = value;
	}

	public bool this[long index] => bits[index];

	public bool HasBits()
	{
		return position >= 0;
	}

	public BitStream Snapshot()
	{
		if (GetPosition() < 0)
		{
			return new BitStream(0L, false);
		}
		BitStream copy = new BitStream(GetPosition() + 1, false);
		for (long i = 0L; i < copy.GetBitLength(); i++)
		{
			copy[i] = bits[i];
		}
		return copy;
	}

	public byte[] ToBytes()
	{
		if (GetPosition() < 0)
		{
			return new byte[0];
		}
		return Snapshot().GetBytesFrom(0L);
	}

	public void PushState()
	{
		bufferStack.Push(bits);
		positionStack.Push(position);
		bits = new BitStream(0L, false);
		position = -1L;
	}

	/// <summary>
	/// Must follow a PushState, or the Pop calls throw on the empty stacks. E.g. inner bits 101
	/// with a callback that writes 8 bits leave those 8 bits followed by 101 in the outer buffer.
	/// </summary>
	public void RestoreState(RestoreCallback callback)
	{
		BitStream snapshot = Snapshot();
		bits = bufferStack.Pop();
		position = positionStack.Pop();
		callback();
		AppendBits(snapshot);
	}

	public void WriteBit(bool value)
	{
		EnsureCapacity(position + 1);
		BitStream target = bits;
		long index = ++position;
		target[index] = value;
	}

	public void WriteBits(bool[] values)
	{
		EnsureCapacity(position + values.Length);
		foreach (bool bit in values)
		{
			bits[++position] = bit;
		}
	}

	public void WriteBits(BitStream values)
	{
		EnsureCapacity(position + values.GetBitLength());
		foreach (bool bit in values)
		{
			bits[++position] = bit;
		}
	}

	public void AppendBits(BitStream values)
	{
		EnsureCapacity(position + values.GetBitLength());
		foreach (bool bit in values)
		{
			bits[++position] = bit;
		}
	}

	/// <summary>
	/// E.g. position 10 (11 bits written): remainder is 3, so 5 zero bits are written and position
	/// ends at 15.
	/// </summary>
	public void AlignToByte()
	{
		long remainder = (position + 1) % 8;
		if (remainder <= 0)
		{
			return;
		}
		remainder = 8 - remainder;
		EnsureCapacity(position + remainder);
		for (int i = 0; i < remainder; i++)
		{
			BitStream target = bits;
			long index = ++position;
			target[index] = false;
		}
	}

	/// <summary>
	/// Grows to required + 40960 bits when required is at or past the buffer's last index and
	/// copies the old bits over; on an empty writer, EnsureCapacity(0) gives 40960 bits.
	/// </summary>
	private void EnsureCapacity(long required)
	{
		if (required >= bits.GetBitLength() - 1)
		{
			BitStream grown = new BitStream(required + 40960, false);
			for (long i = 0L; i < bits.GetBitLength(); i++)
			{
				grown[i] = bits[i];
			}
			bits = grown;
		}
	}

	public IEnumerator GetEnumerator()
	{
		return this;
	}

	/// <summary>
	/// The writer is its own enumerator, so enumerations share one index; reaching the last buffer
	/// bit resets it for the next pass.
	/// </summary>
	public bool MoveNext()
	{
		if (enumeratorIndex == bits.GetBitLength() - 1)
		{
			Reset();
			return false;
		}
		enumeratorIndex++;
		return true;
	}

	public void Reset()
	{
		enumeratorIndex = -1L;
	}

	public object Current => bits[enumeratorIndex];
}
