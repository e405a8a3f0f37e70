using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Provides efficient stream writing interface
/// </summary>
internal sealed partial class MarkupWriter : IDisposable
{
	private readonly StreamWriter writer;
	private readonly Stack<string> tagStack;
	private readonly CultureInfo culture;
	private byte[] copyBuffer;
	private readonly CultureTextBuilder textBuilder;
	private readonly StringBuilder formatBuilder;
	private readonly bool ownsStream;
	private bool lastWasWhiteSpace;

	public MarkupWriter(int capacity = 256)
	  : this((Stream) new MemoryStream(capacity))
	{
	}

	public MarkupWriter(Stream stream, bool ownsStream = false)
	{
		// Numbers use one fixed culture rather than the current thread culture, so separators do
		// not vary with the machine.
		culture = new CultureInfo(StringTable.GetString(1522949079));
		formatBuilder = new StringBuilder(128);
		int bufferSize = 4096;
		// Memory streams get a smaller write buffer than other streams.
		if (stream is MemoryStream)
			bufferSize = 256;
		writer = CreateWriter(stream, bufferSize);
		tagStack = new Stack<string>();
		textBuilder = new CultureTextBuilder(culture);
		charBuffer = new CharBufferWriter(culture);
		this.ownsStream = ownsStream;
	}

	private bool LastWasWhiteSpace() => lastWasWhiteSpace;

	private void SetLastWasWhiteSpace(bool value) => lastWasWhiteSpace = value;

	/// <summary>  Returns the formatting string  </summary>
	public string GetText() => ToString();

	private byte[] GetCopyBuffer()
	{
		long maxSize = 32768;
		long length = GetBaseStream().Length;
		int currentSize = copyBuffer?.Length ?? 0;
		// Later calls grow the buffer fourfold, capped at 32768. This happens only while it is
		// under 80% of the cap and the stream is over 64 times its size. For example, 4096 with
		// 300000 bytes becomes 16384.
		if (currentSize == 0)
		{
			// The first buffer is either 4096 or 32768 bytes. Streams under 131072 bytes get 4096;
			// anything larger exceeds the 32768 cap. For example, 200000 gives Math.Min(32768,
			// 200000) = 32768.
			long size = length < 131072L ? 4096L : Math.Min(maxSize, length + length % 4L);
			copyBuffer = new byte[size];
		}
		else if ((maxSize - currentSize) / (double)maxSize > 0.2 && length / currentSize > 64L)
			copyBuffer = new byte[Math.Min(maxSize, (long)(currentSize * 4))];
		return copyBuffer;
	}

	/// <summary>  Gets the underlying stream  </summary>
	public Stream GetBaseStream()
	{
		writer.Flush();
		return writer.BaseStream;
	}

	/// <summary>
	/// UTF-8 without a byte order mark, so the output begins directly with markup.
	/// </summary>
	public static StreamWriter CreateWriter(Stream stream, int bufferSize) => new StreamWriter(stream, (Encoding) new UTF8Encoding(false), bufferSize);

	/// <summary>  Write the specific character  </summary>
	public MarkupWriter Write(char value)
	{
		writer.Write(value);
		// Later calls to WriteSpace(true) rely on this flag to avoid a double space.
		SetLastWasWhiteSpace(char.IsWhiteSpace(value));
		return this;
	}

	/// <summary>  Write string </summary>
	public MarkupWriter Write(string value)
	{
		writer.Write(value);
		if (value.Length > 0)
			SetLastWasWhiteSpace(char.IsWhiteSpace(value[value.Length - 1]));
		return this;
	}

	/// <summary>  Write a formatting string  </summary>
	public MarkupWriter Write(string format, object[] args)
	{
		StringBuilder formatBuilder = this.formatBuilder;
		// The shared builder is cleared before each use, so calls must not overlap.
		formatBuilder.Length = 0;
		formatBuilder.AppendFormat((IFormatProvider) culture, format, args);
		int length = formatBuilder.Length;
		if (length > 0)
			SetLastWasWhiteSpace(char.IsWhiteSpace(formatBuilder[length - 1]));
		writer.Write(charBuffer.AppendBuilder(0, formatBuilder).GetBuffer(), 0, length);
		return this;
	}

	/// <summary>  Write a float value  </summary>
	public MarkupWriter Write(float value)
	{
		writer.Write(value.ToString((IFormatProvider) culture));
		SetLastWasWhiteSpace(false);
		return this;
	}

	/// <summary>  Write string with new line</summary>
	public MarkupWriter WriteLine(string value)
	{
		writer.WriteLine(value);
		SetLastWasWhiteSpace(true);
		return this;
	}

	/// <summary>  Write a value  </summary>
	public MarkupWriter WriteLocalized(string value) => Write(value.ToString((IFormatProvider) culture));

	/// <summary>  Write a value with a given format  </summary>
	public MarkupWriter WriteFormat(string format, object[] args) => Write(format, args);

	/// <summary>  Write a string, escaping XML characters  </summary>
	public MarkupWriter WriteEscaped(string text)
	{
		string escaped = MarkupWriter.EscapeText(text);
		Write(escaped);
		return this;
	}

	/// <summary>  Write the content of another writer  </summary>
	public MarkupWriter AppendTo(MarkupWriter other)
	{
		// Flushes this writer first, so the other content lands after the text already written.
		other.CopyContentTo(GetBaseStream());
		return this;
	}

	/// <summary>  Write the content of another stream  </summary>
	public MarkupWriter AppendTo(Stream source)
	{
		source.Flush();
		// Requires a seekable source and always copies it from its beginning.
		source.Position = 0L;
		CopyStream(source, GetBaseStream(), GetCopyBuffer());
		return this;
	}

	/// <summary>  Writes a newline  </summary>
	public MarkupWriter WriteLine() => Write(Environment.NewLine);

	/// <summary>  Writes a tab character  </summary>
	public MarkupWriter WriteIndent(int level)
	{
		for (int index = 0; index < level; ++index)
			Write('\t');
		return this;
	}

	/// <summary>  Writes the spacer  </summary>
	public MarkupWriter WriteSpace() => Write(' ');

	/// <summary>  Writes the spacer if not already written  </summary>
	public MarkupWriter WriteSpace(bool onlyIfNeeded)
	{
		if (onlyIfNeeded)
		{
			if (!LastWasWhiteSpace())
				WriteSpace();
		}
		else
			WriteSpace();
		return this;
	}

	/// <summary>  Write an attribute  </summary>
	public MarkupWriter WriteAttribute(string name, float value) => WriteAttribute(name, value.ToString((IFormatProvider) culture));

	/// <summary>  Write an attribute  </summary>
	public MarkupWriter WriteAttribute(string name, string value)
	{
		// Separates the attribute from the previous token without doubling an existing space.
		WriteSpace(true);
		CultureTextBuilder textBuilder = this.textBuilder.Clear().Bind(name).Bind(value);
		Write(StringTable.GetString(1523534050), textBuilder.GetBuffer());
		return this;
	}

	/// <summary>  Write an attribute  </summary>
	public MarkupWriter WriteMatrix(Transform2D transform)
	{
		WriteSpace(true);
		Write(StringTable.GetString(1523534034), new object[6]
		{
			(object) transform.ScaleX,
			(object) transform.ShearY,
			(object) transform.ShearX,
			(object) transform.ScaleY,
			(object) transform.OffsetX,
			(object) transform.OffsetY
		});
		return this;
	}

	/// <summary>  Write an attribute  </summary>
	public MarkupWriter Write(ArgbColor color)
	{
		Write(StringTable.GetString(1523533996), new object[3]
		{
			(object) HexEncoder.ToHex(color.GetRed()),
			(object) HexEncoder.ToHex(color.GetGreen()),
			(object) HexEncoder.ToHex(color.GetBlue())
		});
		return this;
	}

	/// <summary>  Finish an element to open for attribute output  </summary>
	public MarkupWriter WriteTagEnd() => Write('>');

	private void OpenTag(string tag)
	{
		tagStack.Push(tag);
		Write(StringTable.GetString(1522544267), new object[1]{ (object) tag });
	}

	/// <summary>  Close an XML element  </summary>
	public MarkupWriter PopTag()
	{
		// Tags close in reverse order of opening, and an empty stack throws
		// InvalidOperationException.
		string str = tagStack.Pop();
		return Write(StringTable.GetString(1522533987), new object[1]{ (object) str });
	}

	/// <summary>  Open the document element  </summary>
	public MarkupWriter BeginDocument()
	{
		OpenTag(StringTable.GetString(1523046918));
		return this;
	}

	/// <summary>  Open the body element  </summary>
	public MarkupWriter BeginBody()
	{
		OpenTag(StringTable.GetString(1522925589));
		return this;
	}

	/// <summary>  Open a scoped group builder  </summary>
	internal SvgWriterBuilder CreateScope() => new SvgWriterBuilder(this).BeginGroup();

	/// <summary>  Write a move to command  </summary>
	public MarkupWriter WriteMoveTo(PointF point)
	{
		CultureTextBuilder builder = textBuilder.Clear().AppendPoint(point);
		Write(StringTable.GetString(1522884062), builder.GetBuffer());
		return this;
	}

	/// <summary>  Write a line to command  </summary>
	public MarkupWriter WriteLineTo(PointF point)
	{
		CultureTextBuilder builder = textBuilder.Clear().AppendPoint(point);
		Write(StringTable.GetString(1522884047), builder.GetBuffer());
		return this;
	}

	/// <summary>  Write a bezier curve command  </summary>
	public MarkupWriter WriteCurveTo(PointF start, PointF control1, PointF control2, PointF end, bool continued)
	{
		if (!continued)
			WriteMoveTo(start);
		CultureTextBuilder builder = textBuilder.Clear().AppendPoint(control1).AppendPoint(control2).AppendPoint(end);
		return Write(StringTable.GetString(1523533983), builder.GetBuffer());
	}

	/// <summary>  Returns the XML String  </summary>
	public override string ToString()
	{
		writer.Flush();
		long position = GetBaseStream().Position;
		GetBaseStream().Position = 0L;
		// The reader is not disposed, because that would close the base stream and end further
		// writing.
		StreamReader streamReader = new StreamReader(GetBaseStream());
		string end = streamReader.ReadToEnd();
		// Restores the position so later writes keep appending.
		GetBaseStream().Position = position;
		return end;
	}

	/// <summary>  Write the entire content of this formatting stream to another stream  </summary>
	/// <param name="destination">Stream to which to copy the current stream</param>
	public void CopyContentTo(Stream destination)
	{
		Stream source = GetBaseStream();
		long position = source.Position;
		// Copies from the start whatever the current position is, then restores it.
		source.Position = 0L;
		CopyStream(source, destination, GetCopyBuffer());
		source.Position = position;
	}

	/// <summary>  Write from a stream to another stream without changing the current position of the target stream</summary>
	/// <param name="source">Source stream</param>
	/// <param name="destination">Destination stream</param>
	/// <param name="buffer">Buffer to reuse</param>
	private static void CopyStream(Stream source, Stream destination, byte[] buffer)
	{
		// Fallback when the source cannot report its length, for example a non-seekable stream.
		long length = 32768;
		try
		{
			length = source.Length;
		}
		catch
		{
		}
		if (buffer == null)
			buffer = new byte[Math.Min(length + length % 4L, 32768L)];
		try
		{
			// Pre-sizes the destination for the bytes still unread in the source. Streams that
			// cannot resize throw, and the copy goes ahead without it.
			destination.SetLength(destination.Length + length - source.Position);
		}
		catch
		{
		}
		int count;
		while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
			destination.Write(buffer, 0, count);
		destination.Flush();
	}

	public MarkupWriter WriteBase64(Stream source)
	{
		// Getting the base stream flushes pending text, so the markup precedes the base64 bytes.
		CryptoStream destination = new CryptoStream(GetBaseStream(), (ICryptoTransform) new ToBase64Transform(), CryptoStreamMode.Write);
		CopyStream(source, destination, GetCopyBuffer());
		// Emits the final padded base64 block. The crypto stream is left undisposed, because
		// disposing it would close this writer's stream.
		destination.FlushFinalBlock();
		return this;
	}

	/// <summary>
	/// Escapes the characters &lt;, &gt;, &amp;, " and ' as XML entities.
	/// </summary>
	public static string EscapeText(string text) => SecurityElement.Escape(text);

	public void Dispose()
	{
		// The stream is closed only when owned; otherwise pending text is just flushed.
		if (ownsStream)
			writer.Dispose();
		else
			writer.Flush();
		GC.SuppressFinalize(this);
	}
}
