#define NETFRAMEWORK
#pragma warning disable
#region Namespaces
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

#endregion

internal sealed partial class SvgWriter : IDisposable
{
	/// <summary>
	/// All output passes through this buffered writer. The base stream is only complete after a
	/// Flush, which GetBaseStream always does first.
	/// </summary>
	private readonly StreamWriter writer;

	private readonly Stack<string> tagStack;

	private readonly CultureInfo culture;

	/// <summary>
	/// Lets WriteSeparator(true) avoid a doubled space. Only WriteChar, WriteText, WriteFormat,
	/// WriteNumber and WriteLine update it. An empty string leaves it as it was, except in
	/// WriteLine, which always ends with a line terminator.
	/// </summary>
	private bool lastWasWhitespace;

	/// <summary>
	/// Created on first use by GetCopyBuffer, then reused by every stream copy.
	/// </summary>
	private byte[] copyBuffer;

	private readonly ArrayWriter arrayWriter;

	private readonly StringBuilder formatBuilder;

	private readonly bool ownsStream;

	#region initialization
	/// <summary>
	/// Constructor.
	/// </summary>
	public SvgWriter(Stream stram, bool ownsStream = false)
	{
		// One fixed culture is shared with the helpers below, so numbers don't follow the thread's
		// current culture.
		culture = new CultureInfo(StringDecoder.DecodeString(312674232));
		formatBuilder = new StringBuilder(128);

		const int STANDARD_BUFFER_SIZE = 4096;
		int bufferSize = STANDARD_BUFFER_SIZE;
		// In-memory targets get a 256-character writer buffer. All other streams get 4096.
		if (stram is MemoryStream)
		{
			bufferSize = 256;
		}

		// CreateWriter uses UTF-8 without a byte-order mark, so the stream starts directly with
		// markup bytes.
		writer = CreateWriter(stram, bufferSize);
		tagStack = new Stack<string>();
		arrayWriter = new ArrayWriter(culture);
		bcug = new TextWriterHelper(culture);
		this.ownsStream = ownsStream;
	}

	private bool GetLastWasWhitespace() => lastWasWhitespace;

	private void SetLastWasWhitespace(bool value) => lastWasWhitespace = value;
	#endregion

	#region wrapper methods of StreamWriter
	public string GetText() => ToString();

	/// <summary>
	/// Sizing looks at this writer's own base stream, not at the stream being copied.
	/// </summary>
	byte[] GetCopyBuffer()
	{
		long DEFAULT_BUFFER_SIZE = 32768L;
		long srcStreamLength = GetBaseStream().Length;
		int bufferLength = copyBuffer?.Length ?? 0;
		// First allocation: below 128 KiB the buffer is 4096 bytes. At 128 KiB or more the Min
		// always picks 32768, because the length already exceeds it.
		if (bufferLength == 0)
		{
			var newSize =	srcStreamLength < 128*1024 
				? /*default value to prevent buff fragmentation*/ 4096
				: Math.Min(DEFAULT_BUFFER_SIZE, srcStreamLength + srcStreamLength % 4); 
			copyBuffer = new byte[newSize]; /*allocate memory first*/
		}
		else if ((DEFAULT_BUFFER_SIZE-bufferLength)/(double)DEFAULT_BUFFER_SIZE > 0.2 && srcStreamLength/bufferLength > 64)
		{ /* try to realloc memory */
			copyBuffer = new byte[Math.Min(DEFAULT_BUFFER_SIZE, bufferLength*4)];
		}
		return copyBuffer;
	}
	
	///<summary>
	///<para>Returns the underlying stream.</para>
	///</summary>
	///<returns>
	///<para>Returns the underlying stream.</para>
	///</returns>
	public System.IO.Stream GetBaseStream()
	{
		// Flushing here is what makes Position and Length correct for every caller that works on
		// the raw stream.
		writer.Flush();
		return writer.BaseStream;
	}

	/// <summary>
	/// Create's a StreamWriter to be used internally. 
	/// </summary>
	 ///<param name="stream">
	 ///<para>Stream to write to.</para>
	 ///</param>
	 ///<param name="bufferSize">
	 ///<para>Desired buffer size.</para>
	 ///</param>
	public static StreamWriter CreateWriter(Stream stream, int bufferSize) => new StreamWriter(stream, new UTF8Encoding(false), bufferSize);

	///<summary>
	///<para>Writes a character.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>Character to write.</para>
	///</param>
	public SvgWriter WriteChar(char value)
	{
		writer.Write(value);
		SetLastWasWhitespace(char.IsWhiteSpace(value));
		return this;
	}

	///<summary>
	///<para>Writes a string.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>String to write.</para>
	///</param>
	public SvgWriter WriteText(string value)
	{
		writer.Write(value);
		if (value.Length > 0)
		{
			SetLastWasWhitespace(char.IsWhiteSpace(value[value.Length - 1]));
		}
		return this;
	}

	///<summary>
	///<para>Writes a formatted string using the formatting supported by String.Format in the .NET Framework.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="format">
	///<para>Format string.</para>
	///</param>
	///<param name="args">
	///<para>Arguments for the format string.</para>
	///</param>
	public SvgWriter WriteFormat(string format, object[] args)
	{
		var b = formatBuilder;

		// The builder is reused, so this clears the old text but keeps its capacity.
		b.Length = 0;
		b.AppendFormat(culture, format, args);

		int lastIndex = b.Length - 1;
		if (lastIndex >= 0)
		{
			// The flag comes from the formatted text, not from the format string.
			SetLastWasWhitespace(char.IsWhiteSpace(b[lastIndex]));
		}
		writer.Write(b);

		return this;
	}

	///<summary>
	///<para>Writes a floating point number.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>Floating point number to write.</para>
	///</param>
	public SvgWriter WriteNumber(float value)
	{
		writer.Write(value.ToString(culture));
		SetLastWasWhitespace(false);
		return this;
	}

	///<summary>
	///<para>Writes a string followed by a line terminator.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>Text to write.</para>
	///</param>
	public SvgWriter WriteLine(string value)
	{
		writer.WriteLine(value);
		// The line terminator is written last, so the output always ends in whitespace here.
		SetLastWasWhitespace(true);
		return this;
	}

	///<summary>
	///<para>Writes a string.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>String to write.</para>
	///</param>
	public SvgWriter Append(string value)
	{
		// string.ToString(IFormatProvider) returns the same string, so the culture has no effect
		// here.
		return WriteText(value.ToString(culture));
	}

	///<summary>
	///<para>Writes a formatted string using the formatting supported by String.Format in the .NET Framework.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="format">
	///<para>Format string.</para>
	///</param>
	///<param name="args">
	///<para>Arguments for the format string.</para>
	///</param>
	public SvgWriter AppendFormat(string format, object[] args)
	{
		return WriteFormat(format, args);
	}
	#endregion

	#region XmlWriter-specific methods
	///<summary>
	///<para>Write a single XML-escaped text as a string.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para>An XML text.</para>
	///</param>
	public SvgWriter AppendEscaped(string value)
	{
		var val = EscapeXml(value);
		WriteText(val);
		return this;
	}
	#endregion

	#region WriteElementString methods
	///<summary>
	///<para>Writes the whole content of another writer into this writer's stream.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="stream">
	///<para>Writer whose content is written into this writer's stream.</para>
	///</param>
	public SvgWriter CopyTo(SvgWriter stream)
	{
		// Data flows from this writer into the argument. The argument's ReplaceContent reads this
		// writer's stream.
		stream.ReplaceContent(GetBaseStream());
		return this;
	}

	///<summary>
	///<para>Writes the whole content of a stream, from its beginning, into this writer's stream.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="stream">
	///<para>Stream whose content is written into this writer's stream.</para>
	///</param>
	public SvgWriter CopyFrom(System.IO.Stream stream)
	{
		// The source is flushed and rewound, so it must be seekable. Its bytes land at this
		// writer's current position.
		stream.Flush();
		stream.Position = 0;
		CopyStream(stream, GetBaseStream(), GetCopyBuffer());
		return this;
	}
	#endregion

	#region Other methods
	///<summary>
	///<para>Write a line terminator.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter WriteNewLine() => WriteText(Environment.NewLine);

	///<summary>
	///<para>Writes out tabs.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="count">
	///<para>Count of tabs.</para>
	///</param>
	public SvgWriter Indent(int count)
	{
		for (int i = 0; i < count; i++)
		{
			WriteChar('\t');
		}
		return this;
	}

	///<summary>
	///<para>Writes out a single whitespace.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter WriteSpace()
	{
		return WriteChar(' ');
	}

	///<summary>
	///<para>Writes out a separating whitespace.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="value">
	///<para><strong>true</strong> - the whitespace is written only if the last written character is not a whitespace, <strong>false</strong> - it is always written.</para>
	///</param>
	public SvgWriter WriteSeparator(bool value)
	{
		if (value)
		{
			if (!GetLastWasWhitespace())
			{
				WriteSpace();
			}
		}
		else
		{
			WriteSpace();
		}
		return this;
	}

	///<summary>
	///<para>Writes out an attribute.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="name">
	///<para>Attribute's name.</para>
	///</param>
	///<param name="value">
	///<para>Floating point value of the attribute</para>
	///</param>
	public SvgWriter WriteNumberAttribute(string name, float value)
	{
		return WriteStringAttribute(name, value.ToString(culture));
	}

	///<summary>
	///<para>Writes out an attribute.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="name">
	///<para>Attribute's name.</para>
	///</param>
	///<param name="value">
	///<para>An XML text.</para>
	///</param>
	public SvgWriter WriteStringAttribute(string name, string value)
	{
		this.WriteSeparator(true);
		// Neither name nor value is escaped here, so value must already be XML text (see
		// EscapeXml). The shared arrayWriter is reset on every call.
		var v = this.arrayWriter.Reset().Wrap(name).Wrap(value);
		this.WriteFormat(StringDecoder.DecodeString(313134203), v.GetItems());
		return this;
	}

	///<summary>
	///<para>Writes out an attribute of transform type.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="transform">
	///<para>Transformation matrix.</para>
	///</param>
	public SvgWriter WriteMatrix(TransformMatrix transform)
	{
		this.WriteSeparator(true);
		// The six components are passed in this order, and the format string indexes them by
		// position. Reordering changes the emitted matrix.
		this.WriteFormat(StringDecoder.DecodeString(313134091), new object[] { transform.M11, transform.M12, transform.M21, transform.M22, transform.M31, transform.M32 });
		return this;
	}

	///<summary>
	///<para>Writes out an attribute of color type.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="color">
	///<para>Color to write.</para>
	///</param>
	public SvgWriter WriteColor(ArgbColor color)
	{
		// Only red, green and blue are written; alpha is dropped. No separator is written before
		// the colour.
		this.WriteFormat(StringDecoder.DecodeString(313134137), new object[] { ValueConverter2.FormatIntPatternG(color.GetRed()), ValueConverter2.FormatIntPatternG(color.GetGreen()), ValueConverter2.FormatIntPatternG(color.GetBlue()) });
		return this;
	}

	///<summary>
	///<para>Writes the closing bracket of a start tag.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter WriteTagEnd()
	{
		return WriteChar('>');
	}

	void PushTag(string name)
	{
		// The name is pushed before the open tag is written, so PopTag can close it later.
		this.tagStack.Push(name);
		WriteFormat(StringDecoder.DecodeString(312831293), new object[] { name });
	}
	///<summary>
	///<para>Writes the end tag of the most recently opened element.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter PopTag()
	{
		// Stack.Pop throws InvalidOperationException when the stack is empty, so every PopTag
		// needs an earlier push.
		string name = tagStack.Pop();

		return WriteFormat(StringDecoder.DecodeString(312825302), new object[] { name });
	}

	///<summary>
	///<para>Opens an element and remembers its name for <see cref="PopTag"/>.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter BeginElement()
	{
		PushTag(StringDecoder.DecodeString(312641257));
		return this;
	}

	///<summary>
	///<para>Opens an element and remembers its name for <see cref="PopTag"/>.</para>
	///</summary>
	///<returns>Returns self.</returns>
	public SvgWriter EndElement()
	{
		PushTag(StringDecoder.DecodeString(312696058));
		return this;
	}
	/// <exclude/>
	///<summary>
	///<para>Returns a style builder associated with this instance.</para>
	///</summary>
	///<returns>
	///<para>A style builder associated with this instance.</para>
	///</returns>
	internal StyleBuilder CreateStyleBuilder()
	{

		return new StyleBuilder(this).ablp();
	}

	///<summary>
	///<para>Writes a move-to command for a point.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="center">
	///<para>The point.</para>
	///</param>
	public SvgWriter WriteMoveTo(PointF center)
	{
		var v = this.arrayWriter.Reset().Write(center);
		this.WriteFormat(StringDecoder.DecodeString(312476049), v.GetItems());
		return this;
	}
	///<summary>
	///<para>Writes a line-to command for a point.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="center">
	///<para>The point.</para>
	///</param>
	public SvgWriter WriteLineTo(PointF center)
	{
		var v = this.arrayWriter.Reset().Write(center);
		this.WriteFormat(StringDecoder.DecodeString(312476064), v.GetItems());
		return this;
	}

	///<summary>
	///<para>Writes a curve to the stream.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="start">
	///<para>A start point of curve.</para>
	///</param>
	///<param name="c1">
	///<para>The first control point.</para>
	///</param>
	///<param name="c2">
	///<para>The second control point.</para>
	///</param>
	///<param name="end">
	///<para>An end point of curve.</para>
	///</param>
	///<param name="skipPoints">
	///<para><strong>true</strong> - the start point is not written, <strong>false</strong> - it is written as a move-to command first.</para>
	///</param>
	public SvgWriter WriteCurveTo(PointF start, PointF c1, PointF c2, PointF end, bool skipPoints)
	{
		// Pass true when continuing from the current point, so consecutive segments don't restart
		// with a move-to.
		if (!skipPoints)
		{
			this.WriteMoveTo(start);
		}
		// The order is the first control point, then the second control point, then the end point.
		var v = this.arrayWriter.Reset().Write(c1).Write(c2).Write(end);
		return this.WriteFormat(StringDecoder.DecodeString(313135046), v.GetItems());
	}

	public override string ToString()
	{
		writer.Flush();

		long currentPos = GetBaseStream().Position;
		GetBaseStream().Position = 0L;
		
		// This reader is not disposed, because disposing it would also close the base stream. The
		// stream must be seekable and readable.
		StreamReader reader = new StreamReader(GetBaseStream());
		string result = reader.ReadToEnd();

		// The write position is restored, so output continues where it stopped.
		GetBaseStream().Position = currentPos;
		return result;
	}

	public void ReplaceContent(System.IO.Stream stream)
	{
		var underlyingStream = GetBaseStream();
		var folderPos = underlyingStream.Position;

		// All of this writer's content is copied, starting at the destination's current position.
		// This writer's own position is restored afterwards.
		underlyingStream.Position = 0;
		CopyStream(underlyingStream, stream, GetCopyBuffer());
		underlyingStream.Position = folderPos;
	}

	private static void CopyStream(System.IO.Stream sourceStream, System.IO.Stream destinationStream, byte[] buffer)
	{
		long DEFAULT_BUFFER_SIZE = 32768L;
		try
		{
			// A stream that cannot report its length keeps the 32768 fallback.
			DEFAULT_BUFFER_SIZE = sourceStream.Length;
		}
		catch
		{
		}

		if (buffer == null)
		{
			// The fallback buffer rounds the length up slightly and is capped at 32768. Example: a
			// length of 10 gives 10 + 10 % 4 = 12 bytes.
			buffer = new byte[Math.Min(DEFAULT_BUFFER_SIZE + DEFAULT_BUFFER_SIZE%4, 32768)]; /*allocate memory first*/
		}

		try
		{
			// This pre-sizes the destination for the remaining source bytes. Example: a
			// destination of 1000 bytes and a source of 5000 bytes at position 0 give 6000.
			// Streams that refuse SetLength are simply skipped.
			destinationStream.SetLength(destinationStream.Length + DEFAULT_BUFFER_SIZE - sourceStream.Position);
		} catch {}

		int read;
		// Reading starts at the source's current position, not at its beginning.
		while ((read = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
		{
			destinationStream.Write(buffer, 0, read);
		}
		destinationStream.Flush();
	}

	///<summary>
	///<para>Writes contents from Stream converting to base 64.</para>
	///</summary>
	///<returns>Returns self.</returns>
	///<param name="stream">
	///<para>Stream.</para>
	///</param>
	public SvgWriter WriteBase64(System.IO.Stream stream)
	{
		var underlyingStream = GetBaseStream();
		var transform = new ToBase64Transform();
		// The CryptoStream is not disposed, because that would close the base stream.
		// FlushFinalBlock alone emits the final base64 block and padding.
		var cryptoStream = new CryptoStream(underlyingStream, transform, CryptoStreamMode.Write);
		CopyStream(stream, cryptoStream, GetCopyBuffer());
		cryptoStream.FlushFinalBlock();
		return this;
	}

	///<summary>
	///<para>Encodes a text to XmlEscaping.</para>
	///</summary>
	///<returns>Returns encoded text.</returns>
	///<param name="sourceText">
	///<para>Source text to encode.</para>
	///</param>
	public static string EscapeXml(string sourceText)
	{
		// SecurityElement.Escape replaces <, >, &, " and ' with entities, and returns null for
		// null.
		return SecurityElement.Escape(sourceText);
	}

	public void Dispose()
	{
		// An owned stream is closed together with the writer. Otherwise the writer only flushes,
		// and the stream stays open for the caller.
		if (this.ownsStream) {
			this.writer.Dispose();
		} else {
			this.writer.Flush();
		}
		GC.SuppressFinalize(this);
	}
	#endregion
}
