/*
 * Buffers the leading bytes of a stream or BinaryReader so that the same bytes can be read again
 * by offset. EnsureBytes grows the array and pulls bytes one at a time until the requested count
 * is held. The read methods call it and then copy from the buffer's start, so each offset counts
 * from where the source stood when buffering began. An optional maximum size caps growth, and zero
 * means no cap.
 */
using System;
using System.IO;

internal sealed class ByteBufferReader
{
	private readonly Stream _stream;

	private readonly BinaryReader _reader;

	private byte[] _buffer;

	private int _maxBufferSize;

	private int _bufferedCount;

	internal ByteBufferReader(Stream source, int initialSize)
	{
		if (source == null)
		{
			throw new ArgumentNullException("source");
		}
		if (!source.CanRead)
		{
			throw new ArgumentException("Stream should be readable", "source");
		}
		// Rejects a stream with fewer than two bytes left, for example one of length 10 at
		// position 9.
		if (source.Position >= source.Length - 1L)
		{
			throw new ArgumentException("Stream position points to the last byte", "source");
		}
		if (initialSize < 1)
		{
			throw new ArgumentOutOfRangeException("initialSize");
		}
		_stream = source;
		_buffer = new byte[initialSize];
	}

	internal ByteBufferReader(BinaryReader source, int initialSize)
	{
		if (source == null)
		{
			throw new ArgumentNullException("source");
		}
		if (initialSize < 1)
		{
			throw new ArgumentOutOfRangeException("initialSize");
		}
		_reader = source;
		_buffer = new byte[initialSize];
	}

	internal bool EnsureBytes(int bytesToGrab)
	{
		if (bytesToGrab < 0)
		{
			throw new ArgumentOutOfRangeException("bytesToGrab");
		}
		// Returns false when enough bytes are already held, so nothing is read, while true means
		// new bytes were pulled.
		if (bytesToGrab <= BufferedCount())
		{
			return false;
		}
		if (_maxBufferSize > 0 && bytesToGrab > _maxBufferSize)
		{
			throw new InternalBufferOverflowException(string.Format("Number of requested bytes to grab ({0}) exceeds the max size of buffer ({1})", bytesToGrab, _maxBufferSize));
		}
		if (_buffer.Length < bytesToGrab)
		{
			Array.Resize(ref _buffer, bytesToGrab);
		}
		// Reads only the missing tail, so with 4 bytes buffered and 10 requested, indices 4 to 9
		// are filled.
		for (int i = BufferedCount(); i < bytesToGrab; i++)
		{
			if (_stream != null)
			{
				int value = _stream.ReadByte();
				if (value == -1)
				{
					throw new EndOfStreamException("Cannot read byte from source - end was reached");
				}
				_buffer[i] = (byte)value;
			}
			else
			{
				// BinaryReader.ReadByte throws EndOfStreamException itself when the end is
				// reached.
				_buffer[i] = _reader.ReadByte();
			}
		}
		SetBufferedCount(bytesToGrab);
		return true;
	}

	internal byte[] ReadBytes(int count)
	{
		EnsureBytes(count);
		byte[] result = new byte[count];
		Array.Copy(_buffer, 0, result, 0, count);
		return result;
	}

	internal byte[] ReadBytesAt(int bytesToRead, int bytesToSkip)
	{
		if (bytesToSkip < 0)
		{
			throw new ArgumentOutOfRangeException("bytesToSkip");
		}
		if (bytesToRead < 0)
		{
			throw new ArgumentOutOfRangeException("bytesToRead");
		}
		if (bytesToRead == 0)
		{
			return new byte[0];
		}
		if (_maxBufferSize > 0 && bytesToRead + bytesToSkip > _maxBufferSize)
		{
			throw new InternalBufferOverflowException(string.Format("Number of requested bytes with number ({0}) exceeds the max size of buffer ({1})", bytesToRead + bytesToSkip, _maxBufferSize));
		}
		EnsureBytes(bytesToRead + bytesToSkip);
		byte[] result = new byte[bytesToRead];
		// The skip counts from the buffer's start, so ReadBytesAt(2, 3) ensures 5 bytes and
		// returns indices 3 and 4.
		Array.Copy(_buffer, bytesToSkip, result, 0, bytesToRead);
		return result;
	}

	internal byte ReadByteAt(int number)
	{
		if (number <= 0)
		{
			throw new ArgumentOutOfRangeException("number");
		}
		EnsureBytes(number);
		// The number is 1-based, so ReadByteAt(1) returns the first buffered byte.
		return _buffer[number - 1];
	}

	internal int BufferedCount()
	{
		return _bufferedCount;
	}

	private void SetBufferedCount(int value)
	{
		_bufferedCount = value;
	}

	internal int MaxBufferSize()
	{
		return _maxBufferSize;
	}

	internal void SetMaxBufferSize(int value)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException("value");
		}
		if (value == 0)
		{
			// Zero removes the cap and leaves the buffer untouched.
			_maxBufferSize = value;
			return;
		}
		if (value < BufferedCount())
		{
			throw new ArgumentException(string.Format("Cannot set max size = {0} because buffer already holds {1} bytes", value.ToString(), BufferedCount().ToString()), "value");
		}
		if (value < _buffer.Length)
		{
			// Shrinking keeps every buffered byte, because the check above ensures the cap is at
			// least BufferedCount.
			Array.Resize(ref _buffer, value);
		}
		_maxBufferSize = value;
	}

	internal int BufferCapacity()
	{
		return _buffer.Length;
	}
}
