/*
 * Buffers written bytes and emits them to a BigEndianStream as framed chunks: a 32-bit data
 * length, a fixed 4-byte tag, up to 32767 data bytes, then a 32-bit CRC over the tag and data, so
 * each full chunk takes 32779 bytes on the output. Write only fills the in-memory buffer. A full
 * chunk is emitted as soon as the buffer overflows, and the last partial chunk is emitted only by
 * Flush. Position converts between logical data offsets and raw output offsets by adding or
 * removing the 12-byte overhead of each chunk. CaptureState and RestoreState save and restore the
 * dirty flag, buffered length and output position.
 */
using System;
using System.IO;

internal sealed class ChunkedStream :  System.IO.Stream,  IStateful
	{
		private readonly BigEndianStream _output;
		/// <summary>
		/// Output offset where the first chunk begins; all Position arithmetic is relative to it.
		/// </summary>
		private readonly long _startPosition;
		/// <summary>
		/// Holds the 4-byte tag plus at most 32767 data bytes (4 + 32767 = 32771), which caps each
		/// chunk's data length.
		/// </summary>
		private readonly byte[] _buffer = new byte[32771];
		private long _maxPosition;
		private bool _isDirty;
		/// <summary>
		/// Count of bytes in _buffer, tag included; zero means no chunk is open.
		/// </summary>
		private int _bufferLength;

		public ChunkedStream(BigEndianStream output)
		{
			_output = output;
			_startPosition = output.Position;
			_maxPosition = 0L;
			_isDirty = false;
		}

		public override bool CanRead
		{
			get
			{
				return false;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return _output.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return _output.CanWrite;
			}
		}

		public override long Length
		{
			get
			{
				return _output.Length;
			}
		}

		public override long Position
		{
			get
			{
				// Raw offset counts buffered bytes plus the 4-byte length prefix that the open
				// chunk has not written yet, e.g. 92 data bytes buffered gives 96 + 4 = 100.
				long rawPosition = _output.Position + (_bufferLength > 0 ? _bufferLength + 4 : 0) - _startPosition;
				long chunkCount = rawPosition / 32779L;
				// Each completed chunk carries 12 bytes of framing (length, tag, CRC).
				long position = rawPosition - chunkCount * 12L;
				// A partially filled chunk so far has only its 8-byte length and tag as overhead;
				// for the example above 100 - 8 = 92.
				if (rawPosition % 32779L > 0L)
				{
					position -= 8L;
				}
				return position;
			}
			set
			{
				// Inverse mapping: value 40000 spans one full chunk, so the output goes to start +
				// 40000 + 8 + 12 = start + 40020, just past the second chunk's length and tag.
				long chunkCount = value / 32767L;
				_output.Position = _startPosition + value + 8L + chunkCount * 12L;
				if (_maxPosition < value)
				{
					_maxPosition = value;
				}
			}
		}

		public override void Flush()
		{
			// Without pending writes nothing is emitted, so repeated Flush calls do not produce
			// empty chunks.
			if (!_isDirty)
			{
				return;
			}
			WriteChunk();
			_isDirty = false;
			_output.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0)
			{
				return;
			}
			AppendToBuffer(buffer, offset, count);
			_isDirty = true;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			switch (origin)
			{
				case SeekOrigin.Begin:
					Position = offset;
					break;
				case SeekOrigin.Current:
					Position = Position + offset;
					break;
				case SeekOrigin.End:
					Position = Length + offset;
					break;
				default:
					throw new ArgumentOutOfRangeException(StringTable.GetString(1522715820));
			}
			return Position;
		}

		public override void SetLength(long value)
		{
		}

		public object CaptureState()
		{
			ChunkedStream.StreamState state = new ChunkedStream.StreamState();
			state.SetIsDirty(_isDirty);
			state.SetBufferLength(_bufferLength);
			state.SetPosition(_output.Position);
			// Only the flags, length and output position are recorded; the contents of _buffer are
			// not part of the snapshot.
			return state;
		}

		public void RestoreState(object value)
		{
			ChunkedStream.StreamState state = value as ChunkedStream.StreamState;
			// Any value that is not a StreamState is ignored and leaves the current state as is.
			if (state == null)
			{
				return;
			}
			_isDirty = state.GetIsDirty();
			_bufferLength = state.GetBufferLength();
			_output.Position = state.GetPosition();
		}

		private void StartChunk()
		{
			BigEndianConverter.WriteBytesBigEndianUInt32(1229209940u, _buffer, 0);
			_bufferLength = 4;
		}

		private void WriteChunk()
		{
			// Data length excludes the tag; the Math.Min keeps it within the 32767 limit.
			int dataLength = Math.Min(32767, _bufferLength - 4);
			_output.WriteUInt32((uint)dataLength);
			_output.Write(_buffer, 0, dataLength + 4);
			// The CRC is computed over the tag and the data, not over the length prefix.
			int crc = Crc32.Compute(_buffer, dataLength + 4);
			_output.WriteUInt32((uint)crc);
			// Marks that no chunk is open, so the next append starts a new one with the tag.
			_bufferLength = 0;
		}

		private void AppendToBuffer(byte[] source, int offset, int count)
		{
			if (_bufferLength == 0)
			{
				StartChunk();
			}
			// On overflow the part that fits completes the current chunk, that chunk is written,
			// and the remainder recurses into a fresh chunk. A large write is split this way into
			// as many chunks as it needs.
			if (count + _bufferLength > _buffer.Length)
			{
				int fitting = _buffer.Length - _bufferLength;
				AppendToBuffer(source, offset, fitting);
				WriteChunk();
				AppendToBuffer(source, offset + fitting, count - fitting);
				return;
			}
			Array.Copy(source, offset, _buffer, _bufferLength, count);
			_bufferLength += count;
		}

		private sealed class StreamState
		{
			private int _bufferLength;
			private long _position;
			private bool _isDirty;

			public StreamState()
			{
			}

			public int GetBufferLength()
			{
				return _bufferLength;
			}

			public void SetBufferLength(int value)
			{
				_bufferLength = value;
			}

			public long GetPosition()
			{
				return _position;
			}

			public void SetPosition(long value)
			{
				_position = value;
			}

			public bool GetIsDirty()
			{
				return _isDirty;
			}

			public void SetIsDirty(bool value)
			{
				_isDirty = value;
			}
		}
	}
