/*
 * Converts text to and from a quoted-printable form over whole streams, reading and writing with
 * the caller's encoding. EncodeInto looks one character ahead so it can treat a character before a
 * line break specially, and it inserts a soft break when the column reaches 75. DecodeStream reads
 * one character at a time, sending '=' to DecodeEscape and everything else to DecodeChar; those
 * two call each other across line breaks and escape runs. EncodeLines instead decodes line by line
 * through DecodeLine, and both decoders pass escaped bytes to DecodeHex.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class QuotedPrintable
{
	public static Stream EncodeToStream(Stream input, Encoding encoding)
	{
		// The writer is not disposed, so the MemoryStream stays open; EncodeInto flushes it before
		// the stream is rewound.
		MemoryStream memoryStream = new MemoryStream();
		StreamWriter streamWriter = new StreamWriter(memoryStream, encoding);
		QuotedPrintable.EncodeInto(input, streamWriter, encoding);
		memoryStream.Flush();
		memoryStream.Seek(0L, SeekOrigin.Begin);
		return memoryStream;
	}

	public static void EncodeInto(Stream input, StreamWriter writer, Encoding encoding)
	{
		int column = 1;
		StreamReader streamReader = new StreamReader(input, encoding);
		if (streamReader.Peek() == -1)
		{
			writer.Flush();
			return;
		}
		char c = (char)streamReader.Read();
		// c is the character being emitted and c2 the one after it; the last character has no
		// successor and is handled after the loop.
		while (streamReader.Peek() != -1)
		{
			int nextCode = streamReader.Read();
			char c2 = (char)nextCode;
			if (!((c >= '!' && c <= '~' && c != '=') || c == '\r' || c == '\n' || c == ' '))
			{
				// Convert.ToString gives lowercase hex without padding, so '=' (0x3D) becomes "3d"
				// and a character below 0x10 gives a single digit, which gets its own prefix.
				string text = Convert.ToString((int)c, 16);
				if (c < '\u0010')
				{
					writer.Write(StringPool.Lookup(-187856412) + text);
					column += 2;
				}
				else if (c > '\u007f')
				{
					// Characters above 0x7F are written unchanged instead of being escaped.
					writer.Write(c);
					column++;
				}
				else
				{
					writer.Write(StringPool.Lookup(-187751041) + text);
					column += text.Length;
				}
			}
			else if (nextCode > -1)
			{
				c2 = (char)nextCode;
				if (c == '\t' && (c2 == '\n' || c2 == '\r'))
				{
					writer.Write(StringPool.Lookup(-187856401));
					column += 2;
				}
				else if (c == ' ' && (c2 == '\n' || c2 == '\r'))
				{
					// A space directly before a line break is replaced by a pooled string.
					writer.Write(StringPool.Lookup(-187856401));
					column += 2;
				}
				else
				{
					writer.Write(c);
				}
			}
			else
			{
				writer.Write(c);
			}
			// A line feed as the next character resets the output column to 1.
			if (c != '\n')
			{
				column++;
			}
			if (c2 == '\n')
			{
				column = 1;
			}
			// Soft break: once the column reaches 75, the pooled string is written with a line
			// terminator and counting restarts at 1.
			if (column >= 75)
			{
				writer.WriteLine(StringPool.Lookup(-187751041));
				column = 1;
			}
			c = c2;
		}
		// Anything other than printable characters, line breaks or characters above 0x7F is
		// escaped, a trailing space included.
		if ((c >= '!' && c <= '~' && c != '=') || c == '\r' || c == '\n' || c > '\u007f')
		{
			writer.Write(c);
		}
		else
		{
			writer.Write(StringPool.Lookup(c < '\u0010' ? -187856412 : -187751041) + Convert.ToString((int)c, 16));
		}
		writer.Flush();
	}

	private static void DecodeLine(string line, StreamWriter writer, Encoding encoding)
	{
		if (!string.IsNullOrEmpty(line))
		{
			char[] array = line.ToCharArray();
			int i = 0;
			while (i < array.Length)
			{
				char c = array[i];
				if (c == '=')
				{
					StringBuilder stringBuilder = new StringBuilder();
					while (i < array.Length)
					{
						// The first character that does not start an =XX escape ends the run: the
						// gathered bytes are decoded, that character is written as-is, and the
						// outer i++ steps past it.
						if (!(array[i] == '=' && i + 2 < array.Length && QuotedPrintable.IsHexDigit(array[i + 1]) && QuotedPrintable.IsHexDigit(array[i + 2])))
						{
							if (stringBuilder.Length > 0)
							{
								writer.Write(QuotedPrintable.DecodeHex(stringBuilder.ToString(), encoding.WebName));
							}
							writer.Write(array[i]);
							break;
						}
						stringBuilder.Append(array[i + 1]);
						stringBuilder.Append(array[i + 2]);
						i += 3;
					}
					if (i >= array.Length && stringBuilder.Length > 0)
					{
						writer.Write(QuotedPrintable.DecodeHex(stringBuilder.ToString(), encoding.WebName));
					}
				}
				else
				{
					// A run of spaces collapses to one; i-- leaves the index on the last space so
					// the outer i++ lands on the next character, e.g. "a   b" becomes "a b".
					if (c == ' ')
					{
						i++;
						while (i < array.Length)
						{
							c = array[i];
							if (c != ' ')
							{
								i--;
								break;
							}
							i++;
						}
						writer.Write(' ');
					}
					else
					{
						writer.Write(c);
					}
				}
				i++;
			}
		}
	}

	public static Stream EncodeLines(Stream input, Encoding encoding)
	{
		Stream stream = new MemoryStream();
		StreamWriter streamWriter = new StreamWriter(stream, encoding);
		StreamReader streamReader = new StreamReader(input, encoding);
		// ReadLine strips line terminators and DecodeLine does not write them back, so decoded
		// lines are joined.
		while (streamReader.Peek() != -1)
		{
			QuotedPrintable.DecodeLine(streamReader.ReadLine(), streamWriter, encoding);
		}
		streamWriter.Flush();
		stream.Position = 0L;
		return stream;
	}

	public static Stream DecodeStream(Stream input, Encoding encoding)
	{
		Stream stream = new MemoryStream();
		StreamWriter streamWriter = new StreamWriter(stream, encoding);
		StreamReader streamReader = new StreamReader(input, encoding);
		while (streamReader.Peek() != -1)
		{
			char c = (char)streamReader.Read();
			if (c == '=')
			{
				// DecodeEscape returns true only when it copied the escape literally, and only
				// then is the flush skipped.
				if (QuotedPrintable.DecodeEscape(c, streamReader, streamWriter, encoding))
				{
					continue;
				}
			}
			else
			{
				QuotedPrintable.DecodeChar(c, streamReader, streamWriter, encoding);
			}
			streamWriter.Flush();
		}
		stream.Position = 0L;
		return stream;
	}

	private static bool DecodeEscape(char current, StreamReader reader, StreamWriter writer, Encoding encoding)
	{
		char c = (char)reader.Read();
		bool result;
		// '=' followed by LF, or by CR LF below, is a soft break and writes nothing.
		if (c == '\n')
		{
			result = false;
		}
		else
		{
			char c2 = (char)reader.Read();
			if (c != '\r' || c2 != '\n')
			{
				if (!QuotedPrintable.IsHexDigit(c) || !QuotedPrintable.IsHexDigit(c2))
				{
					writer.Write(current);
					writer.Write(c);
					writer.Write(c2);
					result = true;
				}
				else
				{
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append(c);
					stringBuilder.Append(c2);
					int next = reader.Read();
					current = (char)next;
					// Further =XX pairs extend the run, and an '=' followed by CR LF is skipped so
					// a soft break inside the run does not split it.
					while (current == '=')
					{
						c = (char)reader.Read();
						c2 = (char)reader.Read();
						if (c != '\r' || c2 != '\n')
						{
							stringBuilder.Append(c);
							stringBuilder.Append(c2);
						}
						next = reader.Read();
						current = (char)next;
					}
					if (stringBuilder.Length > 0)
					{
						writer.Write(QuotedPrintable.DecodeHex(stringBuilder.ToString(), encoding.WebName));
					}
					// The character after the run has already been read, so it goes to DecodeChar
					// unless the stream ended.
					if (next != -1)
					{
						QuotedPrintable.DecodeChar(current, reader, writer, encoding);
					}
					result = false;
				}
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	private static void DecodeChar(char current, StreamReader reader, StreamWriter writer, Encoding encoding)
	{
		// The next character is consumed only when it is the LF of a CRLF pair.
		if ((current == '\r' && reader.Peek() == 10 && reader.Read() == 10) || current == '\n')
		{
			// After a line break, the next character decides the output: CR LF is written, then
			// that character is handled recursively, or as an escape if it is '='.
			int num = reader.Read();
			if (num != -1)
			{
				if (num == 32)
				{
					int num2 = reader.Read();
					bool flag4 = num2 != -1;
					if (flag4)
					{
						if (num2 == 32)
						{
							writer.Write(' ');
							return;
						}
					}
					writer.Write('\r');
					writer.Write('\n');
					writer.Write(' ');
					if ((char)num2 == '=')
					{
						QuotedPrintable.DecodeEscape('=', reader, writer, encoding);
						return;
					}
					if (flag4)
					{
						QuotedPrintable.DecodeChar((char)num2, reader, writer, encoding);
					}
				}
				else
				{
					writer.Write('\r');
					writer.Write('\n');
					if ((char)num == '=')
					{
						QuotedPrintable.DecodeEscape('=', reader, writer, encoding);
						return;
					}
					QuotedPrintable.DecodeChar((char)num, reader, writer, encoding);
				}
			}
			else
			{
				// A final line break, a lone LF included, is still written as CR LF.
				writer.Write('\r');
				writer.Write('\n');
			}
		}
		else
		{
			writer.Write(current);
		}
	}

	private static bool IsHexDigit(char value)
	{
		return (value >= '0' && value <= '9') || (value >= 'a' && value <= 'f') || (value >= 'A' && value <= 'F');
	}

	private static string DecodeHex(string hex, string encodingName)
	{
		if (hex == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187856399));
		}
		hex = hex.Replace(StringPool.Lookup(-187725979), string.Empty);
		hex = hex.Replace(StringPool.Lookup(-187721542), string.Empty);
		hex = hex.Replace(StringPool.Lookup(-187800408), string.Empty);
		hex = hex.Replace(StringPool.Lookup(-187746057), string.Empty);
		// An odd digit count is padded with a pooled string so every byte gets two characters.
		if (hex.Length % 2 != 0)
		{
			hex += StringPool.Lookup(-187769183);
		}
		byte[] array = new byte[hex.Length / 2];
		for (int i = 0; i < array.Length; i++)
		{
			try
			{
				array[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
			}
			catch
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187856390) + hex + StringPool.Lookup(-187856417));
			}
		}
		// The bytes of a whole run are decoded together, so multi-byte characters survive, e.g.
		// "c3a9" under utf-8 gives bytes C3 A9 and the single character "é".
		return Encoding.GetEncoding(encodingName).GetString(array);
	}
}
