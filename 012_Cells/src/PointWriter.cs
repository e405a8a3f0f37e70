/*
 * Writes text output to a Stream one byte at a time, narrowing each char to a byte. Instance
 * methods write names, separators, escaped strings, dates, numbers and rectangles. Static helpers
 * format dates, points, rectangles, floats and colors into a StringBuilder for those writers. When
 * the encryptor field has been set through SetEncryptor, the string and date writers switch to a
 * different pair of delimiters. In that case they write the StreamRegistry result as formatted
 * bytes instead of escaped plain bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal class PointWriter
{
	[Tracked]
	private Stream output;

	[Tracked]
	private StreamRegistry encryptor;

	public PointWriter(Stream output)
	{
		if (output == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187827873));
		}
		this.output = output;
	}

	public Stream GetStream()
	{
		return output;
	}

	public void Close()
	{
		output.Close();
	}

	public void WriteRawByte(byte value)
	{
		output.WriteByte(value);
	}

	public void WriteRaw(string text)
	{
		// Each char is cast to byte, which keeps only its low 8 bits; for example, the char with
		// code 0x0141 is written as byte 0x41.
		for (int i = 0; i < text.Length; i++)
		{
			output.WriteByte((byte)text[i]);
		}
	}

	public void WriteRawBytes(byte[] data)
	{
		// Each byte is written as the text returned by StringConverter.FormatIntSpecC, not as the
		// raw byte itself.
		foreach (byte value in data)
		{
			WriteRaw(StringConverter.FormatIntSpecC(value));
		}
	}

	public void WriteRawRange(byte[] data, int offset, int count)
	{
		// The loop also stops at the end of data, so a count that runs past the array writes only
		// the bytes that exist.
		for (int i = offset; i < offset + count && i < data.Length; i++)
		{
			byte b = data[i];
			WriteRaw(StringConverter.FormatIntSpecC(b));
		}
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		output.Write(buffer, offset, count);
	}

	public void WriteNameLine(string name)
	{
		WriteRaw(name);
		WriteRaw(StringPool.Lookup(-187746057));
	}

	public void WriteNewLine()
	{
		WriteRaw(StringPool.Lookup(-187751704));
	}

	public void WriteTextLine(string text)
	{
		WriteRaw(text);
		WriteNewLine();
	}

	public void WriteStartBlock()
	{
		WriteRaw(StringPool.Lookup(-187827936));
	}

	public void WriteEndBlock()
	{
		WriteRaw(StringPool.Lookup(-187853134));
	}

	public void WriteNamedString(string name, string value)
	{
		// A null or empty value writes nothing, not even the name; otherwise the same pool string
		// follows both the name and the value.
		if (value != null && !(value == string.Empty))
		{
			WriteRaw(name);
			WriteRaw(StringPool.Lookup(-187746057));
			WriteRaw(value);
			WriteRaw(StringPool.Lookup(-187746057));
		}
	}

	public void WriteNamedEncodedString(string name, string value)
	{
		if (value == null || value == string.Empty)
		{
			return;
		}
		WriteRaw(name);
		// Without an encryptor, the value is UTF-8 encoded and escaped byte by byte between one
		// pair of delimiters. With an encryptor, the output of asoa is written through
		// WriteRawBytes between a different pair.
		if (GetEncryptor() == null)
		{
			WriteRaw(StringPool.Lookup(-187749581));
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			WriteEscapedBytes(bytes);
			WriteRaw(StringPool.Lookup(-187749573));
			return;
		}
		WriteRaw(StringPool.Lookup(-187698629));
		byte[] encrypted = GetEncryptor().asoa(value);
		WriteRawBytes(encrypted);
		WriteRaw(StringPool.Lookup(-187698678));
	}

	public void WriteNamedUnicodeString(string name, string value)
	{
		if (value != null && !(value == string.Empty))
		{
			WriteRaw(name);
			if (GetEncryptor() == null)
			{
				WriteRaw(StringPool.Lookup(-187749581));
				// Bytes 254 and 255 are written unescaped, and then each UTF-16 code unit follows
				// high byte first. For example, code unit 0x0041 becomes escaped bytes 0x00 and
				// then 0x41.
				WriteRawByte((byte)254);
				WriteRawByte((byte)255);
				for (int i = 0; i < value.Length; i++)
				{
					int character = value[i];
					WriteEscapedByte((byte)(character >> 8));
					WriteEscapedByte((byte)(character & 0xFF));
				}
				WriteRaw(StringPool.Lookup(-187749573));
			}
			else
			{
				WriteRaw(StringPool.Lookup(-187698629));
				byte[] encrypted = GetEncryptor().asny(value);
				WriteRawBytes(encrypted);
				WriteRaw(StringPool.Lookup(-187698678));
			}
		}
	}

	public void WriteNamedRectangle(string name, RectangleF rectangle)
	{
		StringBuilder stringBuilder = new StringBuilder(64);
		AppendRectangle(rectangle, stringBuilder);
		WriteNamedString(name, stringBuilder.ToString());
	}

	public void WriteNamedDate(string name, DateTime date)
	{
		// DateTime.MinValue writes nothing.
		if (date == DateTime.MinValue)
		{
			return;
		}
		if (GetEncryptor() == null)
		{
			StringBuilder stringBuilder = new StringBuilder(16);
			AppendDate(date, stringBuilder);
			WriteNamedString(name, stringBuilder.ToString());
			return;
		}
		// The encrypted branch uses AppendDateValue, which lacks the closing ')' that AppendDate
		// adds, and passes the text to asoa instead of WriteNamedString.
		StringBuilder stringBuilder2 = new StringBuilder(16);
		AppendDateValue(date, stringBuilder2);
		WriteRaw(name);
		WriteRaw(StringPool.Lookup(-187698629));
		byte[] encrypted = GetEncryptor().asoa(stringBuilder2.ToString());
		WriteRawBytes(encrypted);
		WriteRaw(StringPool.Lookup(-187698678));
	}

	public void WriteNamedInt(string name, int value)
	{
		WriteNamedString(name, StringConverter.IntToText(value));
	}

	public void WriteNamedFloat(string name, float value)
	{
		StringBuilder stringBuilder = new StringBuilder(16);
		AppendFloat(value, stringBuilder);
		WriteNamedString(name, stringBuilder.ToString());
	}

	public void WriteAsciiString(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			WriteEscapedByte((byte)text[i]);
		}
	}

	public void WriteEscapedBytes(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			WriteEscapedByte(data[i]);
		}
	}

	public void WriteEscapedByte(byte value)
	{
		// Only bytes 13, 40, 41 and 92 change; for example, a single byte 92 comes out as two 92
		// bytes.
		switch (value)
		{
		case 13:
			WriteRaw(StringPool.Lookup(-187834333));
			break;
		case 40:
		case 41:
		case 92:
			WriteRawByte((byte)92);
			WriteRawByte(value);
			break;
		default:
			WriteRawByte(value);
			break;
		}
	}

	public static string FormatDateTag(string tag, DateTime date)
	{
		// The initial capacity counts the tag twice plus 24; StringBuilder grows if the result is
		// longer.
		StringBuilder stringBuilder = new StringBuilder(24 + (tag.Length << 1));
		stringBuilder.Append('<');
		stringBuilder.Append(tag);
		stringBuilder.Append('>');
		AppendDateValue(date, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187698670));
		stringBuilder.Append(tag);
		stringBuilder.Append('>');
		return stringBuilder.ToString();
	}

	public static string FormatTaggedString(string tag, string value)
	{
		StringBuilder stringBuilder = new StringBuilder(8 + (tag.Length << 1) + value.Length);
		stringBuilder.Append('<');
		stringBuilder.Append(tag);
		stringBuilder.Append('>');
		stringBuilder.Append(value);
		stringBuilder.Append(StringPool.Lookup(-187698670));
		stringBuilder.Append(tag);
		stringBuilder.Append('>');
		return stringBuilder.ToString();
	}

	public static void AppendDate(DateTime date, StringBuilder builder)
	{
		builder.Append(StringPool.Lookup(-187827925));
		StringConverter.AppendDateTimeCompact(date, builder);
		builder.Append(')');
	}

	public static void AppendDateValue(DateTime date, StringBuilder builder)
	{
		builder.Append(StringPool.Lookup(-187827907));
		StringConverter.AppendDateTimeCompact(date, builder);
	}

	public static void AppendPoint(PointF point, StringBuilder builder)
	{
		AppendFloat(point.X, builder);
		builder.Append(' ');
		AppendFloat(point.Y, builder);
	}

	public static void AppendPoints(PointF[] points, StringBuilder builder)
	{
		// points[0] is read before the loop, so an empty array throws IndexOutOfRangeException;
		// AppendFloats has the same requirement.
		AppendPoint(points[0], builder);
		for (int i = 1; i < points.Length; i++)
		{
			builder.Append(' ');
			AppendPoint(points[i], builder);
		}
	}

	public static void AppendRectangle(RectangleF rectangle, StringBuilder builder)
	{
		builder.Append('[');
		AppendFloat(rectangle.Left, builder);
		builder.Append(' ');
		AppendFloat(rectangle.Top, builder);
		builder.Append(' ');
		AppendFloat(rectangle.Right, builder);
		builder.Append(' ');
		AppendFloat(rectangle.Bottom, builder);
		builder.Append(']');
	}

	public static void AppendFloat(float value, StringBuilder builder)
	{
		// Magnitudes under 0.001, zero included, get 6 digits and all others get 4; for example,
		// 0.0005 gets 6 digits and 12.5 gets 4.
		bool isSmall = Math.Abs(value) < 0.001;
		StringConverter.AppendDoubleDigits(value, isSmall ? 6 : 4, builder);
	}

	public static void AppendFloatDigits(float value, int digits, StringBuilder builder)
	{
		StringConverter.AppendDoubleDigits(value, digits, builder);
	}

	public static void AppendFloats(float[] values, StringBuilder builder)
	{
		builder.Append('[');
		AppendFloat(values[0], builder);
		for (int i = 1; i < values.Length; i++)
		{
			builder.Append(' ');
			AppendFloat(values[i], builder);
		}
		builder.Append(']');
	}

	public static void AppendColor(Color color, StringBuilder builder)
	{
		// Each channel is scaled from 0–255 to 0–1, so R = 128 gives about 0.502; alpha is not
		// written.
		AppendFloat(color.R / 255f, builder);
		builder.Append(' ');
		AppendFloat(color.G / 255f, builder);
		builder.Append(' ');
		AppendFloat(color.B / 255f, builder);
	}

	internal StreamRegistry GetEncryptor()
	{
		return encryptor;
	}

	internal void SetEncryptor(StreamRegistry value)
	{
		encryptor = value;
	}
}
