/*
 * Walks a boxed binary layout through an IStreamAccessor and records where boxes of one type begin
 * and how long they are. Parse checks a three-int signature first. Without that signature, the
 * stream is accepted only if it starts with a specific 16-bit marker, and IsContainer stays false.
 * With it, Parse requires a leading file-type box, then steps box by box over headers made of a
 * 32-bit length and a 32-bit type, and RecordEntry appends to the offset and size lists.
 * ToLongArray, GetFirstOffset and GetFirstSize read those lists afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ChunkReader
{
	private IStreamAccessor _stream;
	private List<int> _offsets;
	private List<int> _sizes;
	public bool IsContainer;

	public ChunkReader(IStreamAccessor stream)
	{
		_stream = stream;
	}

	/// <summary>
	/// Widens each recorded offset to long. This is valid only after Parse has recorded at least
	/// one entry; the non-container path leaves the list null.
	/// </summary>
	public long[] ToLongArray()
	{
		int count = _offsets.Count;
		long[] result = new long[count];
		for (int i = 0; i < count; i++)
		{
			result[i] = _offsets[i];
		}
		return result;
	}

	public int GetFirstOffset()
	{
		return _offsets[0];
	}

	public int GetFirstSize()
	{
		return _sizes[0];
	}

	public void Parse()
	{
		int boxLength, boxType;
		long extendedLength = 0L;
		bool isLast = false;
		int boxStart;
		bool headerFound = false;
		try
		{
			// Because of short-circuiting, a mismatch on the first int stops further reads. The
			// stream is then rewound to zero before the fallback marker check.
			if (_stream.GetSecondIntValue() != 12 || _stream.GetSecondIntValue() != 1783636000 || _stream.GetSecondIntValue() != 218793738)
			{
				_stream.SetValue(0);
				if (_stream.GetShortValue() != -177)
					throw new InvalidOperationException(StringTable.GetString(1247531166));
				IsContainer = false;
				_stream.SetValue(0);
				return;
			}
			IsContainer = true;
			if (!IsFileTypeChunk())
				throw new InvalidOperationException(StringTable.GetString(1247531090));

			while (!isLast)
			{
				// boxStart is the position before the 8-byte header. A box whose end equals the
				// stream count is the last one.
				boxStart = _stream.GetValue();
				boxLength = _stream.GetSecondIntValue();
				if (boxStart + boxLength == _stream.GetCount())
					isLast = true;
				boxType = _stream.GetSecondIntValue();
				// A zero length means the box runs to the end, so its length becomes the bytes
				// left after the header.
				if (boxLength == 0)
				{
					isLast = true;
					boxLength = _stream.GetCount() - _stream.GetValue();
				}
				else
				{
					// Length 1 announces a 64-bit length, which is read and then rejected. Any
					// other value under 8 cannot even hold the header.
					if (boxLength == 1)
					{
						extendedLength = _stream.GetSecondLongValue();
						throw new IOException(StringTable.GetString(1247531052));
					}
					if (boxLength < 8)
						throw new InvalidOperationException();
					extendedLength = 0L;
				}

				switch (boxType)
				{
					// Entries of this type are accepted only after the single box of the next case
					// has been seen; that box may appear just once.
					case 1785737827:
						if (!headerFound)
							throw new InvalidOperationException(StringTable.GetString(1247531031));
						RecordEntry(boxStart, boxLength, extendedLength);
						break;
					case 1785737832:
						if (headerFound)
							throw new InvalidOperationException(StringTable.GetString(1247532997));
						ValidateEntry(boxStart, boxLength, extendedLength);
						headerFound = true;
						break;
					case 1685074537:
						HandleTrackBox(boxLength);
						break;
					case 2020437024:
						HandleMediaBox(boxLength);
						break;
					case 1970628964:
						HandleHandlerBox(boxLength);
						break;
					case 1969843814:
						HandleDataBox(boxLength);
						break;
					case 1920099697:
						HandleSampleBox(boxLength);
						break;
					default:
						Diagnostics2.GetInstance().Write(2, StringTable.GetString(1247532942) + Convert.ToString(boxType, 16));
						break;
				}

				// Seeks past the body so the handlers need not consume it. The last box is not
				// skipped.
				if (!isLast)
					_stream.SetValue(boxStart + boxLength);
			}
		}
		catch (EndOfStreamException ex)
		{
			throw new InvalidOperationException(StringTable.GetString(1247532907), ex);
		}
		// A container that yields no recorded entry is rejected.
		if (_offsets == null || _offsets.Count == 0)
			throw new InvalidOperationException(StringTable.GetString(1247532848));
	}

	public bool IsFileTypeChunk()
	{
		bool found = false;
		_stream.GetValue();
		int length = _stream.GetSecondIntValue();
		if (length == 0)
			throw new InvalidOperationException(StringTable.GetString(1247532798));
		if (_stream.GetSecondIntValue() != 1718909296)
			return false;
		if (length == 1)
		{
			_stream.GetSecondLongValue();
			throw new IOException(StringTable.GetString(1247531052));
		}
		_stream.GetSecondIntValue();
		_stream.GetSecondIntValue();
		// Length, type and two further ints take 16 bytes, and the rest is scanned as 4-byte
		// codes. For example, length 20 scans one code.
		for (int remaining = (length - 16) / 4; remaining > 0; remaining--)
		{
			if (_stream.GetSecondIntValue() == 1785737760)
				found = true;
		}
		return found;
	}

	/// <summary>
	/// Parse turns a zero box length into the bytes remaining, so this throws only when nothing
	/// follows the header.
	/// </summary>
	public bool ValidateEntry(long start, int length, long extendedLength)
	{
		if (length == 0)
			throw new InvalidOperationException(StringTable.GetString(1247532765));
		return true;
	}

	/// <summary>
	/// Stores the position after the 8-byte header, not start, together with the full box length. A
	/// box at 100 with length 50 records offset 108 and size 50.
	/// </summary>
	public bool RecordEntry(long start, int length, long extendedLength)
	{
		int position = _stream.GetValue();
		if (_offsets == null)
			_offsets = new List<int>(10);
		_offsets.Add(position);
		if (_sizes == null)
			_sizes = new List<int>(10);
		_sizes.Add(length);
		return true;
	}

	public void HandleTrackBox(int length)
	{
	}

	public void HandleMediaBox(int length)
	{
	}

	public void HandleHandlerBox(int length)
	{
	}

	public void HandleDataBox(int length)
	{
	}

	public void HandleSampleBox(int length)
	{
	}
}
