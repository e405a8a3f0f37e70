/*
 * Wraps an output stream so that it first receives a one-byte method tag and then data compressed
 * by the chosen method. One of the two Create methods builds the BinaryObjectWriter, and
 * InitializeStream writes the tag and stacks the compressor on top of it. The result is handed
 * back inside a wrapper that also receives this instance. Only one writer can be open at a time,
 * and Reset disposes the compression layer before it finishes and flushes the underlying writer.
 */
using System;
using System.IO;

internal sealed class StreamCompressor : IClearable
{
	private readonly CompressionMethod _method;

	private readonly int _level;

	private Stream _stream;

	private BinaryObjectWriter _writer;

	public StreamCompressor(CompressionMethod method)
		: this(method, -1)
	{
	}

	public StreamCompressor(CompressionMethod method, int level)
	{
		// The uint cast also turns negative values into large ones, so anything outside 0 to 3 is
		// rejected.
		if ((uint)method > 3u)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077980677), StringTable2.Lookup(-2077981153));
		}
		// -1 is allowed and is passed through unchanged to the stream factories; any other level
		// must be between 0 and 9.
		if (level != -1 && (level < 0 || level > 9))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077981164) + level);
		}
		_method = method;
		_level = level;
	}

	public Stream CreateWriter(Stream outputStream)
	{
		// A second writer cannot be created while one is still open.
		if (_stream != null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077981142));
		}
		if (outputStream == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077981108));
		}
		_writer = new BinaryObjectWriter(outputStream, ByteClass.Write);
		InitializeStream();
		return new DisposingStreamWrapper(this, _stream);
	}

	public Stream CreateWriterWithHeader(Stream outputStream, byte[] password)
	{
		if (_stream != null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077981142));
		}
		if (outputStream == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077981063));
		}
		if (password == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077981066));
		}
		_writer = new BinaryObjectWriter(outputStream, ByteClass.Write, password);
		InitializeStream();
		return new DisposingStreamWrapper(this, _stream);
	}

	private void InitializeStream()
	{
		// The tag goes to the writer before any compressor is stacked on it, so it stays
		// uncompressed at the front of the output.
		_writer.WriteByte((byte)_method);
		switch (_method)
		{
		case CompressionMethod.Stored:
			// Stored data bypasses compression and goes straight to the writer.
			_stream = _writer;
			break;
		case CompressionMethod.BZip2:
			_stream = StreamFactory.WrapBuffered(_writer, _level, true);
			break;
		case CompressionMethod.Lzma:
			_stream = CompressionStreamFactory.CreateStream(_writer, _level, true);
			break;
		case CompressionMethod.Deflated:
			_stream = DeflateStreamFactory.CreateStream(_writer, true);
			break;
		default:
			throw new InvalidOperationException();
		}
	}

	[Obsolete("Dispose any opened Stream directly")]
	public void Reset()
	{
		if (_stream != null)
		{
			// For Stored, _stream is the writer itself, so it is not disposed here and is finished
			// and flushed below instead.
			if (_stream != _writer)
			{
				_stream.Dispose();
			}
			_stream = null;
			// The compression layer has already been disposed when the writer is finished.
			_writer.Finish();
			_writer.Flush();
			_writer = null;
		}
	}
}
