/*
 * Adapts a CompressionEngine to a Stream for raw, zlib or gzip data in either direction. The first
 * Write or Read fixes the stream as writer or reader, and the other operation then throws. Write
 * feeds caller bytes to the engine and copies its output to the base stream; Read fills
 * outputBuffer from the base stream, uses it as engine input and lets the engine write into the
 * caller's buffer. For gzip a checksum runs alongside, and Close calls Finish to drain the engine
 * and write or verify the eight-byte trailer before ending the engine and closing the base stream
 * unless leaveOpen is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed partial class CompressionStream2 : Stream
{
	protected internal CompressionEngine codecState;

	protected internal FlushStrategy flushMode;

	protected internal CompressionFormat format;

	protected internal CodecMode mode;

	protected internal CompressionLevelSetting compressionStrength;

	protected internal bool leaveOpen;

	protected internal byte[] outputBuffer;

	/// <summary>
	/// Undefined until the first Read or Write, which sets Reader or Writer for the life of the
	/// stream.
	/// </summary>
	protected internal StreamState currentState = StreamState.Undefined;

	/// <summary>
	/// Size of outputBuffer; in reader mode that buffer holds compressed input read from the base
	/// stream, not output.
	/// </summary>
	protected internal int bufferSize = 16384;

	protected internal Stream baseStream;

	protected internal byte[] singleByte = new byte[1];

	protected internal SlidingWindow slidingWindow;

	/// <summary>
	/// Created only for gzip; every other format leaves it null and CurrentChecksum returns 0.
	/// </summary>
	private ChecksumCalculator checksum;

	protected internal string fileName;

	protected internal string comment;

	protected internal DateTime modificationTime;

	protected internal int headerLength;

	/// <summary>
	/// Set once a base-stream read in Read returns 0 bytes; later Read calls then stop pulling
	/// input.
	/// </summary>
	private bool endOfInput;

	public override bool CanRead => baseStream.CanRead;

	public override bool CanSeek => baseStream.CanSeek;

	public override bool CanWrite => baseStream.CanWrite;

	public override long Length => baseStream.Length;

	/// <summary>
	/// Position is unsupported in both directions even when the base stream can seek.
	/// </summary>
	public override long Position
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

	public CompressionStream2(Stream stream, CodecMode codecMode, CompressionLevelSetting level, CompressionFormat compressionFormat, bool leaveStreamOpen)
	{
		flushMode = FlushStrategy.None;
		baseStream = stream;
		leaveOpen = leaveStreamOpen;
		mode = codecMode;
		format = compressionFormat;
		compressionStrength = level;
		if (compressionFormat == CompressionFormat.Gzip)
		{
			checksum = new ChecksumCalculator();
		}
	}

	internal int CurrentChecksum()
	{
		if (checksum == null)
		{
			return 0;
		}
		return checksum.coaz();
	}

	protected internal bool IsCompressing()
	{
		return mode == CodecMode.Compress;
	}

	/// <summary>
	/// Built lazily on first use; decompression initializes with the zlib-header flag only, while
	/// compression also hands over slidingWindow and compressionStrength.
	/// </summary>
	private CompressionEngine GetCodec()
	{
		if (codecState == null)
		{
			bool useZlibHeader = format == CompressionFormat.Zlib;
			codecState = new CompressionEngine();
			if (mode == CodecMode.Decompress)
			{
				codecState.dhjw(useZlibHeader);
			}
			else
			{
				codecState.dhju = slidingWindow;
				codecState.dhka(compressionStrength, useZlibHeader);
			}
		}
		return codecState;
	}

	private byte[] GetOutputBuffer()
	{
		if (outputBuffer == null)
		{
			outputBuffer = new byte[bufferSize];
		}
		return outputBuffer;
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		// The checksum sees every byte passed to Write, before the state check.
		if (checksum != null)
		{
			checksum.cobe(buffer, offset, count);
		}
		if (currentState == StreamState.Undefined)
		{
			currentState = StreamState.Writer;
		}
		else if (currentState != StreamState.Writer)
		{
			throw new CompressionException(StringTable.GetString(1523540962));
		}
		// An empty write still claims writer state but never calls the engine.
		if (count == 0)
		{
			return;
		}
		GetCodec().dhjg = buffer;
		codecState.dhjh = offset;
		codecState.dhji = count;
		bool done = false;
		do
		{
			// Each pass resets the output window to the whole outputBuffer, so outputBuffer.Length
			// - dhjm is what the engine produced in that pass and is what gets written to the base
			// stream.
			codecState.dhjk = GetOutputBuffer();
			codecState.dhjl = 0;
			codecState.dhjm = outputBuffer.Length;
			int result = (IsCompressing() ? codecState.dhkc(flushMode) : codecState.dhjx(flushMode));
			// Results 0 and 1 are accepted; any other value throws with the engine's dhjo text
			// appended.
			if (result != 0 && result != 1)
			{
				throw new CompressionException((IsCompressing() ? StringTable.GetString(1523540940) : StringTable.GetString(1522925894)) + StringTable.GetString(1523540919) + codecState.dhjo);
			}
			baseStream.Write(outputBuffer, 0, outputBuffer.Length - codecState.dhjm);
			// The loop ends when dhji reaches 0 and the last pass left output space unused; a
			// completely filled output buffer means more output may be pending.
			done = codecState.dhji == 0 && codecState.dhjm != 0;
			if (format == CompressionFormat.Gzip && !IsCompressing())
			{
				// When gzip is decompressed through Write, the final 8 bytes are the gzip trailer
				// and remain in dhji, so the loop stops with 8 left.
				done = codecState.dhji == 8 && codecState.dhjm != 0;
			}
		}
		while (!done);
	}

	private void Finish()
	{
		if (codecState == null)
		{
			return;
		}
		// Writer mode drains the engine with FlushStrategy.Finish until a pass no longer fills
		// outputBuffer.
		if (currentState == StreamState.Writer)
		{
			bool done = false;
			do
			{
				codecState.dhjk = GetOutputBuffer();
				codecState.dhjl = 0;
				codecState.dhjm = outputBuffer.Length;
				int result = (IsCompressing() ? codecState.dhkc(FlushStrategy.Finish) : codecState.dhjx(FlushStrategy.Finish));
				if (result != 1 && result != 0)
				{
					string text = (IsCompressing() ? StringTable.GetString(1523540940) : StringTable.GetString(1522925894)) + StringTable.GetString(1523550509);
					if (codecState.dhjo == null)
					{
						throw new CompressionException(string.Format(StringTable.GetString(1523550483), text, result));
					}
					throw new CompressionException(text + StringTable.GetString(1522944547) + codecState.dhjo);
				}
				if (outputBuffer.Length - codecState.dhjm > 0)
				{
					baseStream.Write(outputBuffer, 0, outputBuffer.Length - codecState.dhjm);
				}
				done = codecState.dhji == 0 && codecState.dhjm != 0;
				if (format == CompressionFormat.Gzip && !IsCompressing())
				{
					done = codecState.dhji == 8 && codecState.dhjm != 0;
				}
			}
			while (!done);
			Flush();
			if (format == CompressionFormat.Gzip)
			{
				if (IsCompressing())
				{
					// The gzip trailer is the CRC then the length, each written as 4 bytes via
					// BitConverter in machine byte order; the value from coay keeps only its low
					// 32 bits, so 5,000,000,000 is recorded as 705,032,704.
					int crc = checksum.coaz();
					baseStream.Write(BitConverter.GetBytes(crc), 0, 4);
					int totalBytes = (int)(checksum.coay() & 0xFFFFFFFFu);
					baseStream.Write(BitConverter.GetBytes(totalBytes), 0, 4);
					return;
				}
				// Finishing a gzip writer that decompresses throws.
				throw new CompressionException(StringTable.GetString(1523540903));
			}
		}
		else
		{
			// Reader mode only has work for gzip; other formats return without checks.
			if (currentState != StreamState.Reader || format != CompressionFormat.Gzip)
			{
				return;
			}
			if (!IsCompressing())
			{
				// With dhjn at 0 no trailer is checked.
				if (codecState.dhjn == 0L)
				{
					return;
				}
				byte[] trailer = new byte[8];
				// The trailer is taken from unconsumed input first and topped up from the base
				// stream: with 3 bytes left, 5 more are read, and a short read throws.
				if (codecState.dhji < 8)
				{
					Array.Copy(codecState.dhjg, codecState.dhjh, trailer, 0, codecState.dhji);
					int missing = 8 - codecState.dhji;
					int read = baseStream.Read(trailer, codecState.dhji, missing);
					if (missing != read)
					{
						throw new CompressionException(string.Format(StringTable.GetString(1523550473), codecState.dhji + read));
					}
				}
				else
				{
					Array.Copy(codecState.dhjg, codecState.dhjh, trailer, 0, trailer.Length);
				}
				// Both trailer fields are read as signed ints with BitConverter; the length is
				// compared with the low 32 bits of dhjn.
				int expectedCrc = BitConverter.ToInt32(trailer, 0);
				int actualCrc = checksum.coaz();
				int expectedLength = BitConverter.ToInt32(trailer, 4);
				int actualLength = (int)(codecState.dhjn & 0xFFFFFFFFu);
				if (actualCrc != expectedCrc)
				{
					throw new CompressionException(string.Format(StringTable.GetString(1523550644), actualCrc, expectedCrc));
				}
				if (actualLength != expectedLength)
				{
					throw new CompressionException(string.Format(StringTable.GetString(1523550320), actualLength, expectedLength));
				}
			}
			else
			{
				throw new CompressionException(StringTable.GetString(1523540686));
			}
		}
	}

	/// <summary>
	/// Ends the engine with the call matching the mode and clears codecState so no later call
	/// reuses it.
	/// </summary>
	private void EndCodec()
	{
		if (GetCodec() != null)
		{
			if (IsCompressing())
			{
				codecState.dhkd();
			}
			else
			{
				codecState.dhjy();
			}
			codecState = null;
		}
	}

	public override void Close()
	{
		// A null baseStream marks a closed stream, so a second Close does nothing.
		if (baseStream == null)
		{
			return;
		}
		try
		{
			Finish();
		}
		finally
		{
			// EndCodec and the base-stream close run even when Finish throws on a bad trailer or
			// engine error.
			EndCodec();
			if (!leaveOpen)
			{
				baseStream.Close();
			}
			baseStream = null;
		}
	}

	public override void Flush()
	{
		baseStream.Flush();
	}

	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}

	public override void SetLength(long value)
	{
		baseStream.SetLength(value);
	}

	/// <summary>
	/// Reads one byte at a time up to a zero byte, which is dropped; end of stream before the zero
	/// throws. The bytes are decoded with TextEncodings.aywd.
	/// </summary>
	private string ReadZeroTerminatedString()
	{
		List<byte> bytes = new List<byte>();
		bool done = false;
		int read;
		do
		{
			read = baseStream.Read(singleByte, 0, 1);
			if (read != 1)
			{
				throw new CompressionException(StringTable.GetString(1523540633));
			}
			if (singleByte[0] == 0)
			{
				done = true;
			}
			else
			{
				bytes.Add(singleByte[0]);
			}
		}
		while (!done);
		byte[] data = bytes.ToArray();
		return TextEncodings.aywd.GetString(data, 0, data.Length);
	}

	/// <summary>
	/// Parses the fixed 10-byte gzip header (magic 31, 139 and method 8), then the optional parts
	/// chosen by flag byte header[3]: bit 4 extra field, 8 file name, 16 comment, 2 header CRC.
	/// Returns 0 for an empty stream.
	/// </summary>
	private int ReadGzipHeader()
	{
		int total = 0;
		byte[] header = new byte[10];
		int read = baseStream.Read(header, 0, header.Length);
		if (read == 0)
		{
			return 0;
		}
		if (read != 10)
		{
			throw new CompressionException(StringTable.GetString(1523555683));
		}
		if (header[0] != 31 || header[1] != 139 || header[2] != 8)
		{
			throw new CompressionException(StringTable.GetString(1523555648));
		}
		// Bytes 4 to 7 hold the modification time in seconds, added to TextEncodings.aywc.
		int seconds = BitConverter.ToInt32(header, 4);
		modificationTime = TextEncodings.aywc.AddSeconds(seconds);
		total += read;
		if ((header[3] & 4) == 4)
		{
			read = baseStream.Read(header, 0, 2);
			total += read;
			// The extra-field length is little-endian: bytes 0x10, 0x01 give 16 + 256 = 272.
			short extraLength = (short)(header[0] + header[1] * 256);
			byte[] extra = new byte[extraLength];
			read = baseStream.Read(extra, 0, extra.Length);
			if (read != extraLength)
			{
				throw new CompressionException(StringTable.GetString(1523555641));
			}
			total += read;
		}
		if ((header[3] & 8) == 8)
		{
			fileName = ReadZeroTerminatedString();
		}
		if ((header[3] & 0x10) == 16)
		{
			comment = ReadZeroTerminatedString();
		}
		if ((header[3] & 2) == 2)
		{
			// The two header-CRC bytes are read and skipped, not checked.
			baseStream.Read(header, 0, 2);
		}
		return total;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		// The first Read sets reader state and, for gzip, consumes the header; a stream with no
		// header bytes returns 0.
		if (currentState == StreamState.Undefined)
		{
			if (!baseStream.CanRead)
			{
				throw new CompressionException(StringTable.GetString(1523555595));
			}
			currentState = StreamState.Reader;
			GetCodec().dhji = 0;
			if (format == CompressionFormat.Gzip)
			{
				headerLength = ReadGzipHeader();
				if (headerLength == 0)
				{
					return 0;
				}
			}
		}
		if (currentState != StreamState.Reader)
		{
			throw new CompressionException(StringTable.GetString(1523555797));
		}
		// A zero count returns before the buffer and range checks.
		if (count == 0)
		{
			return 0;
		}
		if (endOfInput && IsCompressing())
		{
			return 0;
		}
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523550263));
		}
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523550264));
		}
		if (offset < buffer.GetLowerBound(0))
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523550253));
		}
		if (offset + count > buffer.GetLength(0))
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523550230));
		}
		int result = 0;
		// The caller's buffer becomes engine output and outputBuffer becomes engine input.
		codecState.dhjk = buffer;
		codecState.dhjl = offset;
		codecState.dhjm = count;
		codecState.dhjg = GetOutputBuffer();
		do
		{
			// Input is refilled only after the engine has consumed all of it; a 0-byte read marks
			// endOfInput.
			if (codecState.dhji == 0 && !endOfInput)
			{
				codecState.dhjh = 0;
				codecState.dhji = baseStream.Read(outputBuffer, 0, outputBuffer.Length);
				if (codecState.dhji == 0)
				{
					endOfInput = true;
				}
			}
			result = (IsCompressing() ? codecState.dhkc(flushMode) : codecState.dhjx(flushMode));
			// A -5 result once input is exhausted ends the read with 0 bytes.
			if (endOfInput && result == -5)
			{
				return 0;
			}
			if (result != 0 && result != 1)
			{
				throw new CompressionException(string.Format(StringTable.GetString(1523555736), IsCompressing() ? StringTable.GetString(1523540940) : StringTable.GetString(1522925894), result, codecState.dhjo));
			}
			// If the engine reports 1 or input is gone while nothing has been written yet, the
			// loop stops and Read returns 0.
			if ((endOfInput || result == 1) && codecState.dhjm == count)
			{
				break;
			}
		}
		while (codecState.dhjm > 0 && !endOfInput && result == 0);
		if (codecState.dhjm > 0)
		{
			// A compressing reader that has run out of input finishes the engine to flush
			// remaining output into the caller's buffer.
			if (endOfInput && IsCompressing())
			{
				result = codecState.dhkc(FlushStrategy.Finish);
				if (result != 0 && result != 1)
				{
					throw new CompressionException(string.Format(StringTable.GetString(1523555429), result, codecState.dhjo));
				}
			}
		}
		// The byte count is the space the engine used: count 100 with dhjm 30 left returns 70, and
		// the checksum covers those 70 bytes.
		result = count - codecState.dhjm;
		if (checksum != null)
		{
			checksum.cobe(buffer, offset, result);
		}
		return result;
	}

	/// <summary>
	/// Writes the UTF-8 bytes of text, then disposes the stream even if Write throws.
	/// </summary>
	public static void WriteTextAndClose(string text, Stream stream)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		using (stream)
		{
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	public static void WriteBytesAndClose(byte[] data, Stream stream)
	{
		using (stream)
		{
			stream.Write(data, 0, data.Length);
		}
	}

	/// <summary>
	/// Reads the stream to its end in 1024-byte chunks, disposes it, and decodes the collected
	/// bytes as UTF-8.
	/// </summary>
	public static string ReadTextAndClose(byte[] data, Stream stream)
	{
		byte[] buffer = new byte[1024];
		Encoding encoding = Encoding.UTF8;
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			using (stream)
			{
				int count;
				while ((count = stream.Read(buffer, 0, buffer.Length)) != 0)
				{
					memoryStream.Write(buffer, 0, count);
				}
			}
			memoryStream.Seek(0L, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(memoryStream, encoding);
			return streamReader.ReadToEnd();
		}
		finally
		{
			((IDisposable)memoryStream)?.Dispose();
		}
	}

	/// <summary>
	/// Reads the stream to its end in 1024-byte chunks, disposes it, and returns the collected
	/// bytes.
	/// </summary>
	public static byte[] ReadBytesAndClose(byte[] data, Stream stream)
	{
		byte[] buffer = new byte[1024];
		MemoryStream memoryStream = new MemoryStream();
		try
		{
			using (stream)
			{
				int count;
				while ((count = stream.Read(buffer, 0, buffer.Length)) != 0)
				{
					memoryStream.Write(buffer, 0, count);
				}
			}
			return memoryStream.ToArray();
		}
		finally
		{
			((IDisposable)memoryStream)?.Dispose();
		}
	}
}
