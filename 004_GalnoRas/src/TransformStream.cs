/*
 * Wraps a stream so that reads pass through an optional read transform and writes through an
 * optional write transform, moving forward only. Reads pull blocks from the inner stream, sized by
 * the transform's block size or 256 bytes when it reports zero. Each block is transformed, and its
 * bytes are handed out from the decoded buffer until it is used up. Writes transform each call's
 * bytes immediately, and Close writes the write transform's flushed remainder before closing the
 * inner stream. Seek, Length and Position are not supported.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class TransformStream : Stream
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Stream innerStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ICryptoTransform2 readTransform;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ICryptoTransform2 writeTransform;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] decodedBuffer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int bufferPosition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool endOfStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool closed;

	/// <summary>
	/// Either transform may be null, which makes that direction a plain pass-through.
	/// </summary>
	public TransformStream(Stream stream, ICryptoTransform2 readTransform, ICryptoTransform2 writeTransform)
	{
		innerStream = stream;
		if (readTransform != null)
		{
			this.readTransform = readTransform;
			decodedBuffer = null;
		}
		if (writeTransform != null)
		{
			this.writeTransform = writeTransform;
		}
	}

	public ICryptoTransform2 GetReadTransform()
	{
		return readTransform;
	}

	public ICryptoTransform2 GetWriteTransform()
	{
		return writeTransform;
	}

	public override int ReadByte()
	{
		if (readTransform == null)
		{
			return innerStream.ReadByte();
		}
		// Refills when no block has been decoded yet or the current one is used up, and returns -1
		// once input is exhausted.
		if (decodedBuffer == null || bufferPosition >= decodedBuffer.Length)
		{
			if (!FillBuffer())
			{
				return -1;
			}
		}
		byte result = decodedBuffer[bufferPosition];
		bufferPosition++;
		return result;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		if (readTransform == null)
		{
			return innerStream.Read(buffer, offset, count);
		}
		int num = 0;
		// Keeps refilling until count bytes are copied or input ends, so a short result means end
		// of stream; with 4 bytes left in the block and count 10, it copies 4, refills, then
		// copies 6.
		while (num < count)
		{
			if ((decodedBuffer == null || bufferPosition >= decodedBuffer.Length) && !FillBuffer())
			{
				break;
			}
			int num2 = Math.Min(count - num, decodedBuffer.Length - bufferPosition);
			Array.Copy(decodedBuffer, bufferPosition, buffer, offset + num, num2);
			bufferPosition += num2;
			num += num2;
		}
		return num;
	}

	private bool FillBuffer()
	{
		if (endOfStream)
		{
			return false;
		}
		bufferPosition = 0;
		// Blocks that decode to nothing are skipped by reading the next one, until input runs out.
		do
		{
			decodedBuffer = ReadBlock();
			if (endOfStream)
			{
				break;
			}
		}
		while (decodedBuffer == null);
		return decodedBuffer != null;
	}

	private byte[] ReadBlock()
	{
		int i;
		int blockSize = readTransform.BlockSize();
		byte[] array = new byte[(blockSize != 0) ? blockSize : 256];
		// Read can return fewer bytes than asked, so this loops; a zero read sets end of stream
		// and leaves i as the number of bytes actually read.
		for (i = 0; i < array.Length; )
		{
			int num = innerStream.Read(array, i, array.Length - i);
			if (num < 1)
			{
				endOfStream = true;
				break;
			}
			i += num;
		}
		// Full blocks go through Transform, and the short final block goes through DecodeBlock
		// with its real length.
		byte[] array2 = ((!endOfStream) ? readTransform.Transform(array) : readTransform.DecodeBlock(array, 0, i));
		if (array2 != null)
		{
			if (array2.Length != 0)
			{
				return array2;
			}
		}
		return null;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		if (writeTransform == null)
		{
			innerStream.Write(buffer, offset, count);
			return;
		}
		byte[] array = writeTransform.Transform(buffer, offset, count);
		if (array != null)
		{
			innerStream.Write(array, 0, array.Length);
		}
	}

	public override void WriteByte(byte value)
	{
		if (writeTransform == null)
		{
			innerStream.WriteByte(value);
			return;
		}
		byte[] array = writeTransform.Transform(value);
		if (array != null)
		{
			innerStream.Write(array, 0, array.Length);
		}
	}

	public override bool CanRead
	{
		get
		{
			if (!innerStream.CanRead)
			{
				return false;
			}
			return true;
		}
	}

	public override bool CanWrite
	{
		get
		{
			if (!innerStream.CanWrite)
			{
				return false;
			}
			return true;
		}
	}

	public override bool CanSeek
	{
		get
		{
			return false;
		}
	}

	public sealed override long Length
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	public sealed override long Position
	{
		get
		{
			throw new NotSupportedException();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public override void Close()
	{
		if (writeTransform != null && !closed)
		{
			closed = true;
			byte[] array = writeTransform.Flush();
			innerStream.Write(array, 0, array.Length);
			innerStream.Flush();
		}
		innerStream.Close();
	}

	public override void Flush()
	{
		innerStream.Flush();
	}

	public sealed override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public sealed override void SetLength(long value)
	{
		throw new NotSupportedException();
	}
}
