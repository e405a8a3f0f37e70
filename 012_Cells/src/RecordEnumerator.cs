/*
 * Walks data in four-byte records, reading 16-bit words in BitConverter's machine byte order.
 * After MoveNext, Current and ReadWordBack2 return the word at offset 2 of the record just passed,
 * and ReadWordBack4 the word at offset 0. GetWordDelta subtracts that first word from the next
 * record's first word, or from end after the last record.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class RecordEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte[] data;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int end;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int position;

	internal RecordEnumerator(byte[] data, int end)
	{
		this.data = data;
		this.end = end;
	}

	public bool MoveNext()
	{
		if (position < data.Length)
		{
			position += 4;
			return true;
		}
		return false;
	}

	public void Reset()
	{
		position = 0;
	}

	public object Current => BitConverter.ToUInt16(data, position - 2);

	public int ReadWordBack2()
	{
		return BitConverter.ToUInt16(data, position - 2);
	}

	public int ReadWordBack4()
	{
		return BitConverter.ToUInt16(data, position - 4);
	}

	public int GetWordDelta()
	{
		return ((position >= data.Length) ? end : BitConverter.ToUInt16(data, position)) - BitConverter.ToUInt16(data, position - 4);
	}
}
