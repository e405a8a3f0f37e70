/*
 * Wraps either a slice of a char array or a whole string as a read-only value. It hands back the
 * raw array, offset and count, and rebuilds the text only when it is asked for.
 */
using System.Diagnostics;

internal struct CharSegment
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly char[] _array;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int _offset;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int _count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string _text;

	internal CharSegment(char[] values, int startIndex, int length)
	{
		_array = values;
		_offset = startIndex;
		_count = length;
		_text = null;
	}

	internal CharSegment(string value)
		: this(value.ToCharArray(), 0, value.Length)
	{
		// Keeps the source string so that ToString can return it without building a new one.
		_text = value;
	}

	[System.Runtime.CompilerServices.IndexerName("Chars")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public char this[int index] => _array[index];

	public char[] GetArray()
	{
		return _array;
	}

	public int GetOffset()
	{
		return _offset;
	}

	public int GetCount()
	{
		return _count;
	}

	public override string ToString()
	{
		if (_text == null)
		{
			// Array-based segments build a new string on each call.
			return new string(_array, _offset, _count);
		}
		return _text;
	}
}
