/*
 * Decodes base64 text read byte by byte from an underlying stream, optionally framed by
 * dash-prefixed header lines, and can also pass bytes through undecoded when the first header line
 * matches a pooled string. The constructor or a pending restart calls ReadHeaders, which collects
 * the header block and sets the clear-text flag and current line. ReadByte and Read then go either
 * to ReadRawByte/ReadRaw for clear text or to DecodeByte, which serves three-byte groups from
 * DecodeQuad and handles checksum and end lines. Every decoded byte is passed to crc.pws, and a
 * '=' line is compared with crc.pwu. A dash pair at a line start sets restartPending, so the next
 * read parses a fresh header block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal sealed class Base64DecoderStream : ReadOnlyStream
{
	/// <summary>
	/// Maps each 7-bit character code to its 6-bit base64 value; entries never set by the static
	/// constructor stay 0.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly byte[] DecodeTable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Stream input;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool restartPending = true;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool crcRead;

	/// <summary>
	/// Holds the last decoded group. DecodeQuad fills it from the right when padding is present, so
	/// only indexes decodedIndex through 2 are valid.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int[] decoded = new int[3];

	/// <summary>
	/// Starts at 3 so that the first DecodeByte call sees an empty buffer and reads a new quad.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int decodedIndex = 3;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Crc24Accumulator crc = new Crc24Accumulator();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string currentLine;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool atLineStart;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool clearText;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool endMarkerSeen;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int previousByte;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool endOfStream;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool readHeaders = true;

	/// <summary>
	/// Holds an error raised after Read had already filled part of the buffer, so the caller first
	/// gets the partial count and then the error on its next read call.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IOException pendingError;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IList headerLines = StreamUtil.CreateArrayList();

	/// <summary>
	/// Fills the standard base64 alphabet by ASCII code: 'A'-'Z' map to 0-25, 'a'-'z' to 26-51,
	/// '0'-'9' to 52-61, '+' to 62 and '/' to 63.
	/// </summary>
	static Base64DecoderStream()
	{
		DecodeTable = new byte[128];
		for (int i = 65; i <= 90; i++)
		{
			DecodeTable[i] = (byte)(i - 65);
		}
		for (int i = 97; i <= 122; i++)
		{
			DecodeTable[i] = (byte)(i - 97 + 26);
		}
		for (int i = 48; i <= 57; i++)
		{
			DecodeTable[i] = (byte)(i - 48 + 52);
		}
		DecodeTable[43] = 62;
		DecodeTable[47] = 63;
	}

	public Base64DecoderStream(Stream stream, bool withHeaders)
	{
		input = stream;
		readHeaders = withHeaders;
		if (withHeaders)
		{
			ReadHeaders();
		}
		// The field starts true. It is cleared here so the first read does not parse the headers a
		// second time.
		restartPending = false;
	}

	/// <summary>
	/// Returns the index in result where valid bytes start. For example "TWFu" (19, 22, 5, 46)
	/// fills result with 77, 97, 110 and returns 0, while "TQ==" puts 77 in result[2] and returns
	/// 2, so only one byte is served.
	/// </summary>
	private int DecodeQuad(int first, int second, int third, int fourth, int[] result)
	{
		// A negative fourth value means the stream ended partway through a four-character group.
		if (fourth < 0)
		{
			throw new EndOfStreamException(StringPool.Lookup(-188312963));
		}
		int value1;
		int value2;
		// Code 61 is '='. Two pad characters leave one output byte, which is written to the last
		// slot.
		if (third == 61)
		{
			value1 = DecodeTable[first] & 0xFF;
			value2 = DecodeTable[second] & 0xFF;
			result[2] = ((value1 << 2) | (value2 >> 4)) & 0xFF;
			return 2;
		}
		int value3;
		if (fourth == 61)
		{
			value1 = DecodeTable[first];
			value2 = DecodeTable[second];
			value3 = DecodeTable[third];
			result[1] = ((value1 << 2) | (value2 >> 4)) & 0xFF;
			result[2] = ((value2 << 4) | (value3 >> 2)) & 0xFF;
			return 1;
		}
		value1 = DecodeTable[first];
		value2 = DecodeTable[second];
		value3 = DecodeTable[third];
		int value4 = DecodeTable[fourth];
		result[0] = ((value1 << 2) | (value2 >> 4)) & 0xFF;
		result[1] = ((value2 << 4) | (value3 >> 2)) & 0xFF;
		result[2] = ((value3 << 6) | value4) & 0xFF;
		return 0;
	}

	/// <summary>
	/// Skips forward to a '-' at the start of a line, then reads lines into headerLines until an
	/// empty line or two line ends in a row. It accepts CR, LF or CRLF line ends.
	/// </summary>
	private bool ReadHeaders()
	{
		currentLine = null;
		int previous = 0;
		bool found = false;
		int current;
		headerLines = StreamUtil.CreateArrayList();
		// When ReadRawByte has already consumed the dash pair, there is no need to scan for the
		// start of the block.
		if (endMarkerSeen)
		{
			found = true;
		}
		else
		{
			while ((current = input.ReadByte()) >= 0)
			{
				if (current == 45 && (previous == 0 || previous == 10 || previous == 13))
				{
					found = true;
					break;
				}
				previous = current;
			}
		}
		if (found)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187815500));
			bool lineEnded = false;
			bool crlf = false;
			if (endMarkerSeen)
			{
				// Replaces the dashes ReadRawByte already took from the stream, so the first
				// header line is rebuilt with its leading dash.
				stringBuilder.Append('-');
			}
			while ((current = input.ReadByte()) >= 0)
			{
				if (previous == 13 && current == 10)
				{
					crlf = true;
				}
				// A second line end right after one that was already handled means a blank line,
				// which ends the header block.
				if ((lineEnded && previous != 13 && current == 10) || (lineEnded && current == 13))
				{
					break;
				}
				if (current == 13 || (previous != 13 && current == 10))
				{
					string text = stringBuilder.ToString();
					if (text.Trim().Length < 1)
					{
						break;
					}
					headerLines.Add(text);
					stringBuilder.Length = 0;
				}
				switch (current)
				{
				default:
					stringBuilder.Append((char)current);
					lineEnded = false;
					break;
				case 13:
				case 10:
					if (current == 13 || (previous != 13 && current == 10))
					{
						lineEnded = true;
					}
					break;
				}
				previous = current;
			}
			// With CRLF line ends the loop stops on the CR of the blank line, so the LF after it
			// is still unread and is consumed here.
			if (crlf)
			{
				input.ReadByte();
			}
		}
		if (headerLines.Count > 0)
		{
			currentLine = (string)headerLines[0];
		}
		// Switches the stream into pass-through mode when the first header line equals a pooled
		// string. A null currentLine never matches.
		clearText = StringPool.Lookup(-188313043).Equals(currentLine);
		atLineStart = true;
		return found;
	}

	public bool IsAtEndMarker()
	{
		return clearText;
	}

	public bool IsEndOfStream()
	{
		return endOfStream;
	}

	public string GetCurrentLine()
	{
		return currentLine;
	}

	/// <summary>
	/// Returns the header lines after the first, or null when there is at most one line.
	/// </summary>
	public string[] GetExtraLines()
	{
		if (headerLines.Count <= 1)
		{
			return null;
		}
		string[] array = new string[headerLines.Count - 1];
		for (int i = 0; i != array.Length; i++)
		{
			array[i] = (string)headerLines[i + 1];
		}
		return array;
	}

	private int ReadNonBlank()
	{
		int value;
		do
		{
			value = input.ReadByte();
		}
		while (value == 32 || value == 9);
		return value;
	}

	private int ReadNonWhitespace()
	{
		int value;
		do
		{
			value = input.ReadByte();
		}
		while (value == 32 || value == 9 || value == 13 || value == 10);
		return value;
	}

	/// <summary>
	/// Tracks whether the stream is at a line start, so that "--" there can be recognised as a
	/// boundary. The boundary sets restartPending and endMarkerSeen and ends clear-text mode.
	/// </summary>
	private int ReadRawByte()
	{
		int value = input.ReadByte();
		// A CR always starts a line. An LF starts one only when it does not follow a CR, so CRLF
		// counts once.
		if (value == 13 || (value == 10 && previousByte != 13))
		{
			atLineStart = true;
		}
		else if (atLineStart && value == 45)
		{
			value = input.ReadByte();
			if (value == 45)
			{
				clearText = false;
				restartPending = true;
				endMarkerSeen = true;
			}
			else
			{
				value = input.ReadByte();
			}
			atLineStart = false;
		}
		else if (value != 10 && previousByte != 13)
		{
			atLineStart = false;
		}
		previousByte = value;
		if (value < 0)
		{
			endOfStream = true;
		}
		return value;
	}

	/// <summary>
	/// Stops early at end of stream. An IOException after at least one byte is swallowed and the
	/// partial count returned; only a failure on the first byte propagates.
	/// </summary>
	private int ReadRaw(byte[] buffer, int offset, int count)
	{
		int position = offset;
		try
		{
			int end = offset + count;
			while (position < end)
			{
				int value = ReadRawByte();
				if (value == -1)
				{
					break;
				}
				buffer[position++] = (byte)value;
			}
		}
		catch (IOException ex)
		{
			if (position == offset)
			{
				throw ex;
			}
		}
		return position - offset;
	}

	/// <summary>
	/// Serves buffered bytes until the group is used up, then reads the next group, skipping spaces
	/// and tabs inside lines.
	/// </summary>
	private int DecodeByte()
	{
		if (decodedIndex > 2 || crcRead)
		{
			int value = ReadNonBlank();
			// After a line break, the first non-whitespace character decides the line's role: '='
			// starts a checksum line, '-' starts an end line, and anything else begins the next
			// data group.
			if (value == 10 || value == 13)
			{
				value = ReadNonWhitespace();
				if (value == 61)
				{
					decodedIndex = DecodeQuad(ReadNonBlank(), ReadNonBlank(), ReadNonBlank(), ReadNonBlank(), decoded);
					// The checksum must be exactly four data characters with no padding, giving
					// three bytes.
					if (decodedIndex != 0)
					{
						throw new IOException(StringPool.Lookup(-188313068));
					}
					crcRead = true;
					// Packs the three checksum bytes big-endian into a 24-bit value, for example
					// 0x12, 0x34, 0x56 give 0x123456, before comparing it with crc.pwu().
					if (((decoded[0] & 0xFF) << 16 | (decoded[1] & 0xFF) << 8 | (decoded[2] & 0xFF)) != crc.pwu())
					{
						throw new IOException(StringPool.Lookup(-188312835));
					}
					return ReadByte();
				}
				// An end line is only accepted after a checksum line has been read. The rest of
				// the line is discarded, and the state is reset so the next read restarts with
				// headers.
				if (value == 45)
				{
					while ((value = input.ReadByte()) >= 0 && value != 10 && value != 13)
					{
					}
					if (!crcRead)
					{
						throw new IOException(StringPool.Lookup(-188312922));
					}
					crcRead = false;
					restartPending = true;
					decodedIndex = 3;
					if (value < 0)
					{
						endOfStream = true;
					}
					return -1;
				}
			}
			if (value < 0)
			{
				endOfStream = true;
				return -1;
			}
			decodedIndex = DecodeQuad(value, ReadNonBlank(), ReadNonBlank(), ReadNonBlank(), decoded);
		}
		return decoded[decodedIndex++];
	}

	/// <summary>
	/// Rethrows a stored partial-read error first, then performs any pending restart before reading
	/// one byte.
	/// </summary>
	public override int ReadByte()
	{
		if (pendingError != null)
		{
			IOException error = pendingError;
			pendingError = null;
			throw error;
		}
		if (restartPending)
		{
			if (readHeaders)
			{
				ReadHeaders();
			}
			// Called with no argument on each restart, before any byte of the new block passes
			// through crc.pws(value).
			crc.pws();
			restartPending = false;
		}
		if (clearText)
		{
			return ReadRawByte();
		}
		int value = DecodeByte();
		crc.pws(value);
		return value;
	}

	/// <summary>
	/// Same order as ReadByte, but a zero count neither rethrows the stored error nor restarts.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		if (pendingError != null && count > 0)
		{
			IOException error = pendingError;
			pendingError = null;
			throw error;
		}
		if (restartPending && count > 0)
		{
			if (readHeaders)
			{
				ReadHeaders();
			}
			crc.pws();
			restartPending = false;
		}
		if (clearText)
		{
			return ReadRaw(buffer, offset, count);
		}
		int position = offset;
		try
		{
			int end = offset + count;
			while (position < end)
			{
				int value = DecodeByte();
				crc.pws(value);
				if (value == -1)
				{
					break;
				}
				buffer[position++] = (byte)value;
			}
		}
		catch (IOException ex)
		{
			// An error with nothing read propagates at once. Otherwise the bytes read so far are
			// returned and the error is kept in pendingError.
			if (position == offset)
			{
				throw ex;
			}
			pendingError = ex;
		}
		return position - offset;
	}

	public override void Close()
	{
		StreamUtil.CloseStream(input);
		base.Close();
	}
}
