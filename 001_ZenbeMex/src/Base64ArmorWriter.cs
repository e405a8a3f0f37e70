/*
 * Encodes bytes written through WriteByte as an armored text block on the wrapped stream. The
 * first byte written outside text mode picks a block type from its tag bits and triggers the begin
 * line, the header lines and a blank line. After that, bytes are buffered in threes,
 * base64-encoded and fed to a running checksum, with a line break after every 16 groups. Dispose
 * writes the last partial group, the encoded 24-bit checksum and the end line. WriteBeginLine
 * instead switches to a pass-through text mode with dash escaping, which EndHeaderMode leaves
 * before the armored part begins.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class Base64ArmorWriter : ByteStream
{
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 byte [] buffer = new byte[3];
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 readonly System.IO.Stream output;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 int bufferCount = 0;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 int groupCount = 0;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 int previousByte = 0;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 Crc24Accumulator crc = new Crc24Accumulator();
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 bool headerPending = true;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 bool textMode = false;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 bool atLineStart = false;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 string blockType = null;

	public Base64ArmorWriter(System.IO.Stream base64Stream) : this(base64Stream, true)
	{
	}

	public Base64ArmorWriter(System.IO.Stream base64Stream, bool generateHeader)
	{
		this.output = base64Stream;
		this.headers = new Dictionary<string, List<string>>();
		// Only the version header is added by default, and its value comes from the assembly
		// attributes that DefaultVersion reads once.
		if (generateHeader)
		{
			this.SetHeader(VersionHeaderName, DefaultVersion);
		}
	}

	public Base64ArmorWriter(System.IO.Stream base64Stream, System.Collections.Generic.IDictionary<string, string> headers) : this(base64Stream, headers, true)
	{
	}

	/// <summary>
	/// The default version header is generated only when it is requested and the caller's headers
	/// lack one, so a supplied version value is kept. Each supplied entry then becomes a list
	/// holding one value.
	/// </summary>
	public Base64ArmorWriter(System.IO.Stream base64Stream, System.Collections.Generic.IDictionary<string, string> headers, bool generateDefaultHeaders)
		: this(base64Stream, generateDefaultHeaders && !headers.ContainsKey(VersionHeaderName))
	{
		foreach (var header in headers)
		{
			this.headers.Add( header.Key, new List<string>{ header.Value } );
		}
	}

	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 readonly Dictionary<string, List<string>> headers;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly string VersionHeaderName = StringTable2.Lookup(-2076909925);
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly byte [] Base64Alphabet =
	{
		65, 66, 67, 68, 69, 70, 71, 72, // 00 - 07
		73, 74, 75, 76, 77, 78, 79, 80, // 08 - 15
		81, 82, 83, 84, 85, 86, 87, 88, // 16 - 23
		89, 90, 97, 98, 99, 100, 101, 102, // 24 - 31
		103, 104, 105, 106, 107, 108, 109, 110, // 32 - 39
		111, 112, 113, 114, 115, 116, 117, 118, // 40 - 47
		119, 120, 121, 122, 48, 49, 50, 51, // 48 - 55
		52, 53, 54, 55, 56, 57, 43, 47 // 56 - 63
	};
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string NewLine = System.Environment.NewLine;
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string ArmorBeginPrefix = StringTable2.Lookup(-2077982135);
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string ArmorSuffix = StringTable2.Lookup(-2076251330);
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string ArmorEndPrefix = StringTable2.Lookup(-2077982093);
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string ArmorEndSuffix = StringTable2.Lookup(-2076251330);
	[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
	 static readonly string DefaultVersion = GetDefaultVersion();
	/// <summary>
	/// Encodes the last 1 to 3 buffered bytes into four output bytes and pads unused positions with
	/// 61. For the single byte 0x4D: 0x4D &gt;&gt; 2 = 19, then (0x4D &lt;&lt; 4) &amp; 0x3F = 16,
	/// followed by two padding bytes. With three bytes the result matches EncodeGroup.
	/// </summary>
	private static void EncodeFinalGroup(System.IO.Stream fout, byte[] cCode, int cCount)
	{
		byte[] out1 = new byte[4];
		int b1 = cCode[0];
		out1[0] = Base64Alphabet[(b1 >> 2) & 0x3F];
		switch (cCount)
		{
			case 1:
				out1[1] = Base64Alphabet[(b1 << 4) & 0x3F];
				out1[2] = 61;//0x3D;				
				out1[3] = 61;//0x3D;				
				break;
			case 2:
				int b2 = cCode[1];
				out1[1] = Base64Alphabet[((b1 << 4) | (b2 >> 4)) & 0x3F];
				out1[2] = Base64Alphabet[(b2 << 2) & 0x3F];
				out1[3] = 61;//0x3D;				
				break;
			case 3:
				b2 = cCode[1];
				int b3 = cCode[2];
				out1[1] = Base64Alphabet[((b1 << 4) | (b2 >> 4)) & 0x3F];
				out1[2] = Base64Alphabet[((b2 << 2) | (b3 >> 6)) & 0x3F];
				out1[3] = Base64Alphabet[b3 & 0x3F];
				break;
		}
		fout.Write(out1, 0, out1.Length);
	}
	/// <summary>
	/// Splits three bytes into four 6-bit indexes, high bits first. For 0x4D 0x61 0x6E: 0x4D
	/// &gt;&gt; 2 = 19; ((0x4D &lt;&lt; 4) | (0x61 &gt;&gt; 4)) &amp; 0x3F = 16 | 6 = 22; ((0x61
	/// &lt;&lt; 2) | (0x6E &gt;&gt; 6)) &amp; 0x3F = 5; and 0x6E &amp; 0x3F = 46.
	/// </summary>
	private static void EncodeGroup(System.IO.Stream fout, byte[] cCode)
	{
		int b1 = cCode[0];
		int b2 = cCode[1];
		int b3 = cCode[2];
		byte[] out1 = new byte[4];
		out1[0] = Base64Alphabet[(b1 >> 2) & 0x3F];
		out1[1] = Base64Alphabet[((b1 << 4) | (b2 >> 4)) & 0x3F];
		out1[2] = Base64Alphabet[((b2 << 2) | (b3 >> 6)) & 0x3F];
		out1[3] = Base64Alphabet[b3 & 0x3F];
		fout.Write(out1, 0, out1.Length);
	}
	private static string GetDefaultVersion()
	{
		System.Reflection.Assembly executingAssemblyType = System.Reflection.Assembly.GetExecutingAssembly();
		System.Reflection.AssemblyTitleAttribute titleTypeInfo =
			(System.Reflection.AssemblyTitleAttribute)
			System.Attribute.GetCustomAttribute(executingAssemblyType, typeof(
				System.Reflection.AssemblyTitleAttribute));
		System.Reflection.AssemblyInformationalVersionAttribute informationalVersionTypeInfo =
			(System.Reflection.AssemblyInformationalVersionAttribute)
			System.Attribute.GetCustomAttribute(executingAssemblyType, typeof(
				System.Reflection.AssemblyInformationalVersionAttribute));
		// Falls back to a fixed string if either attribute is missing; otherwise it joins the
		// title and the informational version with a separator.
		if (titleTypeInfo == null || informationalVersionTypeInfo == null)
		{
			return StringTable2.Lookup(-2077982105);
		}

		return titleTypeInfo.Title + StringTable2.Lookup(-2077982022) +
		       informationalVersionTypeInfo.InformationalVersion;
	}

	/// <summary>
	/// Replaces all values of a header with a single value; a null value removes the header
	/// instead.
	/// </summary>
	public void SetHeader(string header, string value)
	{
		if (value == null)
		{
			this.headers.Remove(header);
			return;
		}
		List<string> val;
		if (headers.TryGetValue(header, out val))
		{
			val.Clear();
		}
		else
		{
			val = new List<string>(1);
			headers[header] = val;
		}
		val.Add(value);
	}

	public void AddHeader(string header, string value)
	{
		// Appends another value under the name and keeps the earlier ones; a null name or value is
		// ignored.
		if (value == null ||
			header == null)
		{
			return;
		}

		List<string> values;
		if (!headers.TryGetValue(header, out values))
		{
			values = new List<string>(1);
			headers[header] = values;
		}

		values.Add(value);
	}

	/// <summary>
	/// Removes every header except the version entry, which is saved first and then re-added with
	/// its values.
	/// </summary>
	public void ClearHeaders()
	{
		List<string> property0;
		bool removed = headers.TryGetValue(VersionHeaderName, out property0);
		headers.Clear();
		if (removed)
		{
			headers.Add(VersionHeaderName, property0);
		}
	}

	/// <summary>
	/// Writes the text-section begin line, a header naming the hash kind and a blank line, then
	/// enters text mode at a line start. Any kind other than the seven listed throws IOException
	/// before anything is written.
	/// </summary>
	public void WriteBeginLine(BlockKind mimeType)
	{
		string contentType;
		switch (mimeType)
		{
			case BlockKind.Sha1:
				contentType = StringTable2.Lookup(-2076897897);
				break;

			case BlockKind.Sha256:
				contentType = StringTable2.Lookup(-2076897857);
				break;

			case BlockKind.Sha384:
				contentType = StringTable2.Lookup(-2076897878);
				break;

			case BlockKind.Sha512:
				contentType = StringTable2.Lookup(-2076897883);
				break;

			case BlockKind.MD2:
				contentType = StringTable2.Lookup(-2076897823);
				break;

			case BlockKind.MD5:
				contentType = StringTable2.Lookup(-2076898273);
				break;

			case BlockKind.RipeMD160:
				contentType = StringTable2.Lookup(-2077982031);
				break;

			default:
				throw new System.IO.IOException(StringTable2.Lookup(-2077982047) + mimeType);
		}

		this.WriteAscii(StringTable2.Lookup(-2077981785) + NewLine);
		this.WriteAscii(StringTable2.Lookup(-2077981964) + contentType + NewLine + NewLine);
		this.textMode = true;
		this.atLineStart = true;
		this.previousByte = 0;
	}

	public void EndHeaderMode()
	{
		this.textMode = false;
	}

	public override void WriteByte(byte value)
	{
		// Text mode copies each byte straight through. When a line starts with 45, the bytes 32
		// and 45 follow it, so the line reads 45, 32, 45 and the original dash comes after the
		// added prefix.
		if (this.textMode)
		{
			this.output.WriteByte(value);
			if (this.atLineStart)
			{
				// An LF right after a CR keeps the line-start state, so in CR LF followed by a
				// dash, the dash is still escaped.
				if (value != 10 || this.previousByte != 13)
					this.atLineStart = false;
				if (value == 45)
				{
					this.output.WriteByte((byte)32);
					this.output.WriteByte((byte)45);
				}
			}

			// A CR, or an LF not preceded by a CR, starts a new line, so CR LF counts as one line
			// ending.
			if (value == 13 || (value == 10 && this.previousByte != 13))
				this.atLineStart = true;
			this.previousByte = value;
		}
		else
		{
			// The begin line and headers are written lazily, on the first armored byte.
			if (this.headerPending)
			{
				int paddedAlphabetOrdinal;
				// If bit 0x40 is set, the low six bits give the ordinal; otherwise bits 5 to 2 do.
				// Both 0xC6 and 0x99 give 6: 0xC6 & 0x3F = 6, and (0x99 & 0x3F) >> 2 = 25 >> 2 =
				// 6.
				if ((value & 0x40) != 0)
				{
					paddedAlphabetOrdinal = value & 0x3F;
				}
				else
				{
					paddedAlphabetOrdinal = (value & 0x3F) >> 2;
				}

				switch ((ByteClass)paddedAlphabetOrdinal)
				{
					case ByteClass.PublicKey:
						this.blockType = StringTable2.Lookup(-2077981977);
						break;

					case ByteClass.SecretKey:
						this.blockType = StringTable2.Lookup(-2077981432);
						break;

					case ByteClass.Signature:
						this.blockType = StringTable2.Lookup(-2077981392);
						break;

					default:
						this.blockType = StringTable2.Lookup(-2077981408);
						break;
				}
				WriteAscii(ArmorBeginPrefix + this.blockType + ArmorSuffix + NewLine);

				List<string> property0;
				// The version header goes first, with only its first value, and the loop below
				// skips it.
				if (headers.TryGetValue(VersionHeaderName, out property0))
				{
					WriteHeaderLine(VersionHeaderName, property0[0]);
				}

				foreach (KeyValuePair<string, List<string>> header in headers)
				{
					string name = header.Key;
					if (name != VersionHeaderName)
					{
						foreach (string val in header.Value)
						{
							WriteHeaderLine(name, val);
						}
					}
				}

				WriteAscii(NewLine);
				this.headerPending = false;
			}

			// The full-group check runs before the new byte is stored, so the last group stays
			// buffered for the trailer, which pads it if it is short.
			if (this.bufferCount == 3)
			{
				crc.fapc(this.buffer, 0);
				EncodeGroup(this.output, buffer);
				this.bufferCount = 0;
				this.groupCount++;
				// Every 16th group ends a line: 16 groups of 4 characters give 64 characters per
				// line.
				if ((this.groupCount & 0xF) == 0)
				{
					this.WriteAscii(NewLine);
				}
			}

			this.buffer[this.bufferCount++] = value;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// A trailer is written only if an armored block was started, so text-mode output alone
			// gets none. Resetting headerPending lets a later byte start a new block.
			if (this.blockType != null)
			{
				this.WriteTrailer();
				this.blockType = null;
				this.headerPending = true;
			}
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Adds the remaining bytes to the checksum and encodes them, then writes a new line with a
	/// marker, the 24-bit checksum big-endian as one 4-character group and the end line, and
	/// finally flushes.
	/// </summary>
	void WriteTrailer()
	{
		if (this.bufferCount > 0)
		{
			for (int i = 0; i < this.bufferCount; i++)
			{
				crc.fapc(this.buffer[i]);
			}

			EncodeFinalGroup(this.output, this.buffer, this.bufferCount);
		}

		WriteAscii(NewLine + StringTable2.Lookup(-2076818439));

		// Overwrites buffer, whose data was already encoded above.
		EndianBitConverter.WriteUInt24BigEndian((uint)crc.fapd(), buffer);

		EncodeGroup(output, buffer);

		WriteAscii(NewLine);
		WriteAscii(ArmorEndPrefix);
		WriteAscii(blockType);
		WriteAscii(ArmorEndSuffix);
		WriteAscii(NewLine);
		output.Flush();
	}

	void WriteHeaderLine(string name, string value)
	{
		this.WriteAscii(name + StringTable2.Lookup(-2076721004) + value + NewLine);
	}

	void WriteAscii(string str)
	{
		byte[] data = TextConverter.StringToAsciiBytes(str);
		output.Write(data, 0, data.Length);
	}
}
