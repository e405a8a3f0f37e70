/*
 * Buffers an object's content in memory through a PointWriter and later emits it as one object to
 * an ITableWriter. While building, callers write text, bytes, operators or transform matrices.
 * Process then writes a header block with the subclass entries from WriteBody, the content length
 * and an optional filter entry. It follows with the buffered bytes between two pooled marker
 * strings, passing them through the stream registry's Encrypt when the settings carry encryption.
 * The buffer is disposed and released after writing, so each instance is emitted once.
 */
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

internal class NameTableBuilder : IdentifiedItem
{
	private MemoryStream content;
	private PointWriter writer;
	private StreamFilter filter;

	public NameTableBuilder(ElementContext2 context) : base(context)
	{
		content = new MemoryStream();
		writer = new PointWriter(content);
	}

	internal Stream GetContentStream()
	{
		return content;
	}

	internal void WriteText(string text)
	{
		writer.WriteRaw(text);
	}

	public void WriteName(string name)
	{
		writer.WriteTextLine(name);
	}

	internal void WriteOperator(string op)
	{
		writer.WriteNameLine(op);
	}

	internal void WriteBytes(byte[] bytes, int offset, int count)
	{
		writer.WriteBytes(bytes, offset, count);
	}

	internal void WriteByte(byte value)
	{
		writer.WriteRawByte(value);
	}

	/// <summary>
	/// Writes one line of the form "m11 m12 m21 m22 dx dy op", with each value formatted to the
	/// given digit count.
	/// </summary>
	internal void WriteMatrix(float m11, float m12, float m21, float m22, float dx, float dy, string op, int digits)
	{
		StringBuilder builder = new StringBuilder(128);
		PointWriter.AppendFloatDigits(m11, digits, builder);
		builder.Append(' ');
		PointWriter.AppendFloatDigits(m12, digits, builder);
		builder.Append(' ');
		PointWriter.AppendFloatDigits(m21, digits, builder);
		builder.Append(' ');
		PointWriter.AppendFloatDigits(m22, digits, builder);
		builder.Append(' ');
		PointWriter.AppendFloatDigits(dx, digits, builder);
		builder.Append(' ');
		PointWriter.AppendFloatDigits(dy, digits, builder);
		builder.Append(' ');
		builder.Append(op);
		WriteOperator(builder.ToString());
	}

	internal void WriteMatrixArray(float[] elements, string op, int digits)
	{
		WriteMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5], op, digits);
	}

	/// <summary>
	/// Matrix.Elements yields M11, M12, M21, M22, OffsetX and OffsetY, the order WriteMatrix
	/// expects.
	/// </summary>
	internal void WriteMatrixTransform(Matrix matrix, string op, int digits)
	{
		WriteMatrixArray(matrix.Elements, op, digits);
	}

	internal void WriteLine(string line)
	{
		writer.WriteAsciiString(line);
	}

	internal void WriteRawBytes(byte[] bytes)
	{
		writer.WriteEscapedBytes(bytes);
	}

	[Toggle(true)]
	internal virtual void WriteBody(ITableWriter output)
	{
	}

	public void WriteUncompressed(ITableWriter output)
	{
		MemoryStream stream = content;
		// The filter may supply a new stream for the buffered content; the length written below is
		// that stream's length, not the raw buffer's.
		if(GetFilter() != null)
			stream = GetFilter().FilterStream(content);
		output.BeginObject(this);
		output.WriteStartBlock();
		WriteBody(output);
		output.WriteNamedFloat(StringPool.Lookup(-187853703), (float)stream.Length);
		if(GetFilter() != null)
			GetFilter().WriteFilterEntry(output);
		output.WriteEndBlock();
		output.WriteRaw(StringPool.Lookup(-187833567));
		stream.WriteTo(output.GetStream());
		// Both streams are disposed and content is nulled, so the buffer is gone after this write.
		content.Dispose();
		stream.Dispose();
		content = null;
		stream = null;
		output.WriteRaw(StringPool.Lookup(-187853732));
		output.EndObject();
	}

	public void WriteCompressed(ITableWriter output)
	{
		MemoryStream stream = content;
		if(GetFilter() != null)
			stream = GetFilter().FilterStream(content);
		output.BeginObject(this);
		output.WriteStartBlock();
		WriteBody(output);
		output.WriteNamedFloat(StringPool.Lookup(-187853703), (float)stream.Length);
		if(GetFilter() != null)
			GetFilter().WriteFilterEntry(output);
		output.WriteEndBlock();
		output.WriteRaw(StringPool.Lookup(-187833567));
		// The registry is told which object is being written before Encrypt runs on the filtered
		// stream; the length entry above was taken before encryption.
		StreamRegistry registry = Source.GetStreamRegistry();
		registry.SetCurrentObject(this);
		registry.Encrypt(stream);
		stream.WriteTo(output.GetStream());
		content.Dispose();
		stream.Dispose();
		content = null;
		stream = null;
		output.WriteRaw(StringPool.Lookup(-187853732));
		output.EndObject();
	}

	public override void Process(ITableWriter output)
	{
		// Encryption in the settings selects WriteCompressed; otherwise WriteUncompressed runs.
		if(Source.GetSettings().GetEncryption() != null)
		{
			WriteCompressed(output);
			return;
		}
		WriteUncompressed(output);
	}

	internal StreamFilter GetFilter()
	{
		// Created on first use and cached; subclasses change it by overriding CreateFilter or
		// CreateFilterFactory.
		if(filter == null)
			filter = CreateFilter();
		return filter;
	}

	protected virtual StreamFilter CreateFilter()
	{
		return StreamFilter.CreateBasicDecoder(CreateFilterFactory());
	}

	protected virtual FilterKind CreateFilterFactory()
	{
		return Source.GetSettings().GetFilterKind();
	}
}
