/*
 * Splits a multipart text stream into a list of StreamDescriptor entries. ReadEntries wraps the
 * stream in a StreamReader that is shared through the reader field. ParseHeaders looks for a
 * version line or a boundary parameter, ReadParts walks the parts bounded by that marker, and
 * ReadPart gathers each part's headers and body text, decodes it through DecodeContent and appends
 * an entry. Parts with one transfer encoding and content-type prefix are also queued in
 * pendingEntries, and ReextractParts later replaces their streams with bytes cut straight from the
 * original stream. Both lists are created only in the constructor, so a second ReadEntries call on
 * one instance appends to the earlier results.
 */
using System;
using System.Collections .Generic ;
using System .Text ;
using System .IO ;

internal sealed class EntryReader
{
	public EntryReader()
	{
		this.entries = new List<StreamDescriptor>();
		this.pendingEntries = new List<StreamDescriptor>();
	}

	public List<StreamDescriptor> ReadEntries(Stream stream, Encoding encoding)
	{
		// Remembered so ReextractParts can seek back to the start of this read and search the raw
		// bytes.
		long start = stream.Position;
		this.encoding = encoding;
		this.reader = new StreamReader(stream, encoding);

		try
		{
			this.ParseHeaders();
			// The boundary is converted to bytes in this.encoding because that byte sequence is
			// what ReextractParts searches for.
			if (this.pendingEntries != null && this.boundary != null)
			{
				this.ReextractParts(start, stream, encoding.GetBytes(this.boundary));
			}
			return this.entries;
		}
		finally
		{
			// Runs even when parsing throws. If no entry was produced and the stream is longer
			// than 100 bytes, the whole stream from position 0 is decoded with the
			// transfer-encoding value that DecodeContent sends to QuotedPrintable.DecodeStream,
			// then added as one entry. Because entries is the list being returned, the caller sees
			// this entry.
			if (this.entries.Count == 0 && stream != null && stream.Length > 100L)
			{
				stream.Position = 0L;
				Stream decoded = this.DecodeContent(stream, StringPool.Lookup(-187844917), encoding);
				if (decoded != null)
				{
					StreamDescriptor t;
					t = new StreamDescriptor();
					t.ContentType = StringPool.Lookup(-187845091);
					t.Encoding = StringPool.Lookup(-187844960);
					t.Stream = decoded;
					this.entries.Add(t);
				}
			}
		}
	}

	private void ParseHeaders()
	{
		while (this.reader.Peek() != -1)
		{
			string text = this.reader.ReadLine();
			// A version line ends the scan. When the text after the key and one separator
			// character matches the pooled value, the rest of the stream is read as a single part
			// with no marker.
			if (text.IndexOf(this.versionKey) != -1)
			{
				if (StringHelpers.EqualsIgnoreCase(text.Substring(this.versionKey.Length + 1), StringPool.Lookup(-187844940)))
				{
					this.ReadPart(null);
					return;
				}
			}
			else
			{
				int keyIndex = text.IndexOf(this.boundaryKey);
				if (keyIndex > -1)
				{
					// The value runs to the next ';' or, when IndexOf returns -1 (less than
					// keyIndex), to the end of the line. For example, a key at 10 with length 9
					// and a ';' at 24 gives the value at characters 19 to 23.
					int endIndex = text.IndexOf(';', keyIndex);
					int valueStart = keyIndex + this.boundaryKey.Length;
					if (endIndex < keyIndex)
					{
						endIndex = text.Length;
					}
					string value = text.Substring(valueStart, endIndex - valueStart);
					if (value.StartsWith(StringPool.Lookup(-187751795)) && value.EndsWith(StringPool.Lookup(-187751795)))
					{
						value = value.Substring(1, value.Length - 2);
					}
					// The pooled prefix is added so that delimiter lines are compared against the
					// prefixed form. this.boundary keeps the last top-level marker seen.
					value = StringPool.Lookup(-187844564) + value;
					this.boundary = value;
					this.ReadParts(this.boundary);
				}
			}
		}
	}

	private void ReadParts(string marker)
	{
		while (this.reader.Peek() != -1)
		{
			string text = this.reader.ReadLine();
			// ReadPart returns the line that stopped it, so parts keep being read while that line
			// starts with the marker. A null return from a nested part ends this loop.
			while (text != null && text.StartsWith(marker))
			{
				// A marker line ending in the pooled suffix, rather than the bare marker, closes
				// this level.
				if (text.EndsWith(StringPool.Lookup(-187844564)) && text != marker)
				{
					return;
				}
				text = this.ReadPart(marker);
			}
		}
	}

	private string ReadPart(string marker)
	{
		MemoryStream buffer = new MemoryStream();
		StreamWriter writer;
		// For the one encoding name matched here, the part is buffered with StreamWriter's default
		// UTF-8 encoding instead of this.encoding.
		if (this.encoding.WebName.ToUpper() == StringPool.Lookup(-187774151))
		{
			writer = new StreamWriter(buffer);
		}
		else
		{
			writer = new StreamWriter(buffer, this.encoding);
		}
		string contentType = null;
		string location = null;
		string contentId = null;
		string[] parts = null;
		string charset = null;
		string line = null;
		string trimmed = null;
		string transferEncoding = null;
		// lineCount counts every line read before the body, blank ones included; ReextractParts
		// relies on it through Height.
		int lineCount = 0;

		bool inBody = false;
		int bodyStart = 0;
		while (this.reader.Peek() != -1)
		{
			line = this.reader.ReadLine();
			trimmed = line.Trim();
			if (inBody)
			{
				// Blank or whitespace-only body lines are kept as a bare line terminator, so the
				// body's line structure survives.
				if (trimmed == null || trimmed == string.Empty)
				{
					writer.Write(StringPool.Lookup(-187751704));
				}
				else
				{
					if (marker != null && trimmed.StartsWith(marker))
					{
						break;
					}
					writer.Write(line);
					writer.Write(StringPool.Lookup(-187751704));
				}
			}
			else
			{
				lineCount++;
				if (trimmed != null && !(trimmed == string.Empty))
				{
					string lower = trimmed.ToLower();
					// A boundary parameter in a part's headers opens a nested multipart. Its parts
					// are read recursively with the new marker and null is returned, which stops
					// the caller's ReadParts loop.
					if (trimmed.IndexOf(this.boundaryKey) > -1)
					{
						string nextBoundary = trimmed.Substring(trimmed.IndexOf(this.boundaryKey) + this.boundaryKey.Length);
						if (nextBoundary.StartsWith(StringPool.Lookup(-187751795)) && nextBoundary.EndsWith(StringPool.Lookup(-187751795)))
						{
							nextBoundary = nextBoundary.Substring(1, nextBoundary.Length - 2);
						}
						nextBoundary = StringPool.Lookup(-187844564) + nextBoundary;
						marker = nextBoundary;
						this.ReadParts(marker);
						return null;
					}
					if (marker != null && trimmed.StartsWith(marker))
					{
						break;
					}
					if (lower.StartsWith(StringPool.Lookup(-187844988)))
					{
						location = ValueParser.ExtractValue(trimmed);
					}
					else if (lower.StartsWith(StringPool.Lookup(-187844963)))
					{
						contentId = ValueParser.ExtractValue(trimmed);
						// The surrounding characters are stripped only when a transfer-encoding
						// header came earlier in this part and holds the value that DecodeContent
						// decodes as Base64.
						if (transferEncoding != null && transferEncoding.IndexOf(StringPool.Lookup(-187846756)) > -1)
						{
							if (contentId.StartsWith(StringPool.Lookup(-187698629)))
							{
								contentId = contentId.Substring(1);
							}
							if (contentId.EndsWith(StringPool.Lookup(-187698678)))
							{
								contentId = contentId.Substring(0, contentId.Length - 1);
							}
						}
					}
					else if (lower.StartsWith(StringPool.Lookup(-187845026)))
					{
						parts = trimmed.Split(new char[]
						{
							';'
						});
						contentType = ValueParser.ExtractValue(parts[0]);
						if (parts.Length > 1)
						{
							string parameter = parts[1];
							int index = parameter.IndexOf(StringPool.Lookup(-187845077));
							if (index != -1)
							{
								// Skips 8 characters past the start of the matched parameter, then
								// trims ValueParser.TrimChars from the value.
								int valueStart = index + 8;
								charset = parameter.Substring(valueStart).Trim(ValueParser.TrimChars);
							}
						}
					}
					else if (lower.StartsWith(StringPool.Lookup(-187856532)))
					{
						transferEncoding = ValueParser.ExtractValue(trimmed);
					}
					else if (lineCount > 3)
					{
						bool skip = false;
						if (transferEncoding != null && transferEncoding.IndexOf(StringPool.Lookup(-187846756)) > -1)
						{
							if (line.IndexOf(':') > -1 || line.IndexOf('.') > -1)
							{
								skip = true;
							}
						}
						if (!skip)
						{
							writer.Write(line);
							writer.Write(StringPool.Lookup(-187751704));
							inBody = true;
							// bodyStart includes this first body line. With two header lines and a
							// blank line after the marker, the data line is the fourth and
							// bodyStart is 4.
							bodyStart = lineCount;
						}
					}
				}
			}
		}
		writer.Flush();
		buffer.Position = 0L;
		Stream content = this.DecodeContent(buffer, transferEncoding, this.encoding);
		if (content != null)
		{
			StreamDescriptor t;
			t = new StreamDescriptor();
			t.ContentType = contentType;
			t.Name = ((location == null) ? (StringPool.Lookup(-187856564) + contentId ) : location);
			t.Encoding = charset;
			t.Stream = content;
			// These entries are queued so that ReextractParts can replace their text-decoded
			// stream with the raw bytes.
			if (transferEncoding == StringPool.Lookup(-187856559) && contentType != null && contentType.StartsWith(StringPool.Lookup(-187856604)))
			{
				this.pendingEntries.Add(t);
			}
			// Height is the number of line breaks from this part's marker to its body, and Width
			// is this entry's index in entries; ReextractParts uses both.
			t.Height = bodyStart;
			t.Width = this.entries.Count;
			this.entries.Add(t);
		}
		// The last line read goes back to ReadParts, which checks whether it is the next marker.
		return trimmed;
	}

	private void ReextractParts(long start, Stream stream, byte[] marker)
	{
		if (this.pendingEntries.Count == 0)
		{
			return;
		}
		if (!stream.CanRead)
		{
			return;
		}
		// The stream from the start of this read is loaded into memory as bytes, so bodies can be
		// cut out without passing through the text reader.
		stream.Seek(start, SeekOrigin.Begin);
		int position = 0;
		byte[] data = StreamHelper.ReadStreamBytes(stream, false);
		int previousIndex = -1;
		// Queued entries are in document order, so each search resumes at the previous part's end
		// marker. The occurrence count is the gap between entry indexes. With previousIndex at -1,
		// the entry at index 0 takes the first marker; an entry at index 2 then takes the second
		// marker counted from that part's end marker.
		while (this.pendingEntries.Count != 0)
		{
			StreamDescriptor t = this.pendingEntries[0];
			this.pendingEntries.RemoveAt(0);
			position = this.FindMarker(data, marker, position, t.Width - previousIndex);
			previousIndex = t.Width;
			// Any failed search returns early, and later queued entries keep their decoded
			// streams.
			if (position < 0)
			{
				return;
			}
			// Skipping Height line breaks from the start of the marker passes the marker line and
			// the header lines. With Height 4 that is the marker, two headers and the blank line,
			// landing on the first body byte.
			position = this.SkipLines(data, position, t.Height);
			if (position < 0)
			{
				return;
			}
			int end = this.FindMarker(data, marker, position, 1);
			int next = end;
			if (end < 0)
			{
				return;
			}
			// Steps back over CR and LF bytes before the closing marker, so end indexes the last
			// body byte and trailing line breaks are not copied.
			do
			{
				end--;
			}
			while (data[end] == 13 || data[end] == 10);
			byte[] partData = new byte[end - position + 1];
			Buffer.BlockCopy(data, position, partData, 0, partData.Length);
			// The stream built by DecodeContent is closed before the raw bytes replace it.
			if (t.Stream != null)
			{
				t.Stream.Close();
			}
			t.Stream = new MemoryStream(partData);
			position = next;
		}
	}

	/// <summary>
	/// Each CRLF, or a lone LF, counts as one line. Returns the index just after the last skipped
	/// line, or -1 if the data ends first. A CR in the last byte does not count as a line.
	/// </summary>
	private int SkipLines(byte[] data, int index, int lineCount)
	{
		while (index < data.Length)
		{
			byte current = data[index];
			if (current != 10)
			{
				// A CR counts only when an LF follows it. index then moves onto the LF, so the
				// pair counts once and the returned index lands after it.
				if (current == 13 && index + 1 < data.Length && data[index + 1] == 10)
				{
					index++;
					lineCount--;
				}
			}
			else
			{
				lineCount--;
			}
			if (lineCount == 0)
			{
				return index + 1;
			}
			index++;
		}
		return -1;
	}

	private int FindMarker(byte[] data, byte[] marker, int index, int occurrence)
	{
		while (index < data.Length)
		{
			if (data[index] == marker[0])
			{
				bool flag = true;
				// Compares the marker byte by byte at this index. A match cut off by the end of
				// the data does not count.
				for (int i = 0; i < marker.Length; i++)
				{
					if (index + i >= data.Length || data[index + i] != marker[i])
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					// Matches are counted from index itself, so a marker at the starting index is
					// occurrence 1. An occurrence of 0 or less never reaches zero here, which
					// gives -1.
					occurrence--;
					if (occurrence == 0)
					{
						return index;
					}
				}
			}
			index++;
		}
		return -1;
	}

	private Stream DecodeContent(Stream source, string transferEncoding, Encoding encoding)
	{
		Stream stream = null;
		// A null or unrecognised transfer encoding, the first pooled value (which skips decoding),
		// empty Base64 text and a logged Base64 parse failure all end in the fallback that copies
		// the source bytes unchanged.
		if (transferEncoding != null)
		{
			string lower=transferEncoding.ToLower();
			if (!(lower == StringPool.Lookup(-187856597)))
			{
				if (!(lower == StringPool.Lookup(-187844917)))
				{
					if (lower == StringPool.Lookup(-187846756))
					{
						string text = new StreamReader(source, encoding).ReadToEnd();
						if (!string.IsNullOrEmpty(text))
						{
							try
							{
								stream = new MemoryStream(Convert.FromBase64String(text));
							}
							catch (Exception ex)
							{
								ErrorLogger.Log(ex);
							}
						}
					}
				}
				else
				{
					stream = QuotedPrintable.DecodeStream(source, encoding);
				}
			}
		}
		if (stream == null)
		{
			stream = new MemoryStream(StreamHelper.ReadStreamBytes(source, false));
		}
		return stream;
	}

	private List<StreamDescriptor> entries;

	/// <summary>
	/// Pooled parameter name that ParseHeaders and ReadPart search for to read a boundary value.
	/// </summary>
	private string boundaryKey = StringPool.Lookup(-187844883);

	/// <summary>
	/// Pooled key whose line can switch ParseHeaders to single-part reading.
	/// </summary>
	private string versionKey = StringPool.Lookup(-187844867);

	private StreamReader reader;

	private Encoding encoding;

	/// <summary>
	/// Entries waiting for raw-byte re-extraction, in the order ReadPart added them; ReextractParts
	/// drains it from the front.
	/// </summary>
	private List<StreamDescriptor> pendingEntries;

	/// <summary>
	/// Top-level marker with its prefix. It stays null when no boundary line is found, which skips
	/// re-extraction.
	/// </summary>
	private string boundary;
}
