/*
 * Sends every JSON write to two targets: an inner writer supplied by the caller, and an indented
 * text writer that builds a readable copy in memory, which GetOutput returns. Each override writes
 * to the copy first, then to the inner writer, and last updates the base writer, usually by
 * calling the matching base method. Nullable overloads give the base either the unwrapped value or
 * a null, so the base sees the same kind of token the targets received. A few overrides give the
 * base a different record, and these are noted where they occur.
 */
using System;
using System.Globalization;
using System.IO;

internal sealed class TeeJsonWriter : JsonWriter
{
	/// <summary>
	/// The log begins with a fixed decoded header line. The copy takes its culture, date format,
	/// date handling, time zone handling and float handling from the inner writer once, here, so
	/// settings assigned to the inner writer later are not carried over.
	/// </summary>
	public TeeJsonWriter(JsonWriter writer)
	{
		this.innerWriter = writer;
		this.logWriter = new StringWriter(CultureInfo.InvariantCulture);
		this.logWriter.Write(StringTable.DecodeString(2109216402) + Environment.NewLine);
		this.textWriter = new JsonTextWriter2(this.logWriter);
		// Indented formatting applies only to the copy; the inner writer keeps its own formatting.
		this.textWriter.Configure(ContainerKind.Indented);
		this.textWriter.Configure(writer.GetCulture());
		this.textWriter.Configure(writer.GetDateFormatString());
		this.textWriter.DateFormatHandling = writer.DateFormatHandling;
		this.textWriter.Configure(writer.GetDateTimeZoneHandling());
		this.textWriter.Configure(writer.GetFloatFormatHandling());
	}

	/// <summary>
	/// Returns everything logged so far, header included, and can be called at any point, even
	/// partway through a document.
	/// </summary>
	public string GetOutput()
	{
		return this.logWriter.ToString();
	}

	/// <summary>
	/// For non-nullable values, all three writers receive the identical call, and the other plain
	/// value overrides follow this shape.
	/// </summary>
	public override void WriteValue(decimal value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(decimal? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteBoolean(bool value)
	{
		this.textWriter.WriteBoolean(value);
		this.innerWriter.WriteBoolean(value);
		base.WriteBoolean(value);
	}

	public override void WriteValue(bool? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteBoolean(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(byte value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(byte? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(char value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(char? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	/// <summary>
	/// A null array reaches both targets as is, but the base records it through WriteNull instead
	/// of its array overload.
	/// </summary>
	public override void WriteValue(byte[] value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value == null)
		{
			base.WriteNull();
			return;
		}
		base.WriteValue(value);
	}

	public override void WriteValue(DateTime value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(DateTime? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(double value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(double? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteNull()
	{
		this.textWriter.WriteNull();
		this.innerWriter.WriteNull();
		base.WriteNull();
	}

	/// <summary>
	/// Undefined is passed to both targets as undefined, but the base records it as a null.
	/// </summary>
	public override void WriteUndefined()
	{
		this.textWriter.WriteUndefined();
		this.innerWriter.WriteUndefined();
		base.WriteNull();
	}

	public override void WriteValue(float value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(float? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(Guid value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(Guid? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(int value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(int? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(long value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(long? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	/// <summary>
	/// Both targets get the object itself, while for a non-null object the base is only told that a
	/// string token was completed, whatever the object's type.
	/// </summary>
	public override void WriteValue(object value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value == null)
		{
			base.WriteNull();
			return;
		}
		this.CompleteToken(Newtonsoft.Json.JsonToken.String);
	}

	public override void WriteValue(sbyte value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(sbyte? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(short value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(short? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteString(string value)
	{
		// Strings go to both targets and to the base unchanged; a null string is passed along as
		// is, with no null check such as the object, byte array and Uri overloads make.
		this.textWriter.WriteString(value);
		this.innerWriter.WriteString(value);
		base.WriteString(value);
	}

	public override void WriteValue(TimeSpan value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(TimeSpan? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(uint value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(uint? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteValue(ulong value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(ulong? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	/// <summary>
	/// A null Uri is recorded in the base through WriteNull, and a non-null one goes to the base's
	/// Uri overload.
	/// </summary>
	public override void WriteValue(Uri value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value == null)
		{
			base.WriteNull();
			return;
		}
		base.WriteValue(value);
	}

	public override void WriteValue(ushort value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		base.WriteValue(value);
	}

	public override void WriteValue(ushort? value)
	{
		this.textWriter.WriteValue(value);
		this.innerWriter.WriteValue(value);
		if (value != null)
		{
			base.WriteValue(value.GetValueOrDefault());
			return;
		}
		base.WriteNull();
	}

	public override void WriteRawValue(string json)
	{
		this.textWriter.WriteRawValue(json);
		this.innerWriter.WriteRawValue(json);
		base.WriteRawValue(json);
	}

	public override void WriteStartConstructor(string name)
	{
		this.textWriter.WriteStartConstructor(name);
		this.innerWriter.WriteStartConstructor(name);
		base.WriteStartConstructor(name);
	}

	/// <summary>
	/// Opening a container in all three writers keeps their nesting in step; WriteEnd is the one
	/// closing call that leaves out the base.
	/// </summary>
	public override void WriteStartObject()
	{
		this.textWriter.WriteStartObject();
		this.innerWriter.WriteStartObject();
		base.WriteStartObject();
	}

	public override void WriteRaw()
	{
		this.textWriter.WriteRaw();
		this.innerWriter.WriteRaw();
		base.WriteRaw();
	}

	public override void WriteEndConstructor(string name)
	{
		this.textWriter.WriteEndConstructor(name);
		this.innerWriter.WriteEndConstructor(name);
		base.WriteEndConstructor(name);
	}

	/// <summary>
	/// Flushes the writers in the same order as the writes: copy, inner, base.
	/// </summary>
	public override void Flush()
	{
		this.textWriter.Flush();
		this.innerWriter.Flush();
		base.Flush();
	}

	public override void WriteRaw(string json)
	{
		this.textWriter.WriteRaw(json);
		this.innerWriter.WriteRaw(json);
		base.WriteRaw(json);
	}

	/// <summary>
	/// With an escape flag, the base receives the name as raw text rather than as a property name.
	/// </summary>
	public override void WritePropertyName(string name, bool escape)
	{
		this.textWriter.WritePropertyName(name, escape);
		this.innerWriter.WritePropertyName(name, escape);
		base.WriteRaw(name);
	}

	public override void WriteEndObject()
	{
		this.textWriter.WriteEndObject();
		this.innerWriter.WriteEndObject();
		base.WriteEndObject();
	}

	public override void WriteStartArray()
	{
		this.textWriter.WriteStartArray();
		this.innerWriter.WriteStartArray();
		base.WriteStartArray();
	}

	/// <summary>
	/// Without the flag, the base never gets the name; it is only told that a token of kind
	/// Undefined was completed.
	/// </summary>
	public override void WritePropertyName(string name)
	{
		this.textWriter.WritePropertyName(name);
		this.innerWriter.WritePropertyName(name);
		this.CompleteToken(Newtonsoft.Json.JsonToken.Undefined);
	}

	public override void WriteComment(string text)
	{
		this.textWriter.WriteComment(text);
		this.innerWriter.WriteComment(text);
		base.WriteComment(text);
	}

	public override void WriteEndArray()
	{
		this.textWriter.WriteEndArray();
		this.innerWriter.WriteEndArray();
		base.WriteEndArray();
	}

	/// <summary>
	/// Closes the current container in both targets but makes no call on the base writer.
	/// </summary>
	public override void WriteEnd()
	{
		this.textWriter.WriteEnd();
		this.innerWriter.WriteEnd();
	}

	/// <summary>
	/// The caller's writer, which receives every token in the same order as the copy.
	/// </summary>
	private readonly JsonWriter innerWriter;

	/// <summary>
	/// Formats the indented copy, and its output goes into logWriter.
	/// </summary>
	private readonly JsonTextWriter2 textWriter;

	/// <summary>
	/// An in-memory buffer using the invariant culture that holds the header and the copy;
	/// GetOutput returns its contents.
	/// </summary>
	private readonly StringWriter logWriter;
}
