using System.IO;

/// <summary>
/// Buffers the serialized content of a named object and writes it to a <see cref="ByteEmitter"/>.
/// </summary>
internal class OleStreamWriter
{
	/// <summary>
	/// Stream where the object is serialized to.
	/// </summary>
	readonly MemoryStream buffer;

	/// <summary>
	/// Writer over the buffer stream.
	/// </summary>
	readonly ByteEmitter writer;

	/// <summary>
	/// Raw string representation of tag name.
	/// </summary>
	private readonly string name;

	/// <summary>
	/// Indicates whether the object was already written.
	/// </summary>
	private bool written;


	/// <summary>
	/// Initializes an object in existence.
	/// </summary>
	/// <param name="name">Reference name for the serialized object.</param>
	internal OleStreamWriter(string name)
	{
		// Content is serialized into memory first, so its length is known when WriteBody writes
		// the header before the data.
		this.buffer = new MemoryStream();
		this.writer = new ByteEmitter(this.buffer);

		this.name = name;
	}


	/// <summary>
	/// Gets the buffer stream.
	/// </summary>
	/// <returns>Buffer stream.</returns>
	internal Stream GetBuffer()
	{
		return this.buffer;
	}

	/// <summary>
	/// Gets the writer over the buffer.
	/// </summary>
	internal ByteEmitter GetWriter()
	{
		return this.writer;
	}

	/// <summary>
	/// Gets the tag name.
	/// </summary>
	/// <returns>Tag name.</returns>
	internal string GetName()
	{
		return this.name;
	}


	/// <summary>
	/// Flushes all the bytes of the object to the target writer.
	/// </summary>
	/// <param name="target">Target writer.</param>
	internal virtual void WriteBody(ByteEmitter target)
	{
		target.WriteName(name);
		target.Write(Operand.TagName);
		target.Write(Opcode.BeginObject);
		// The declared size is the buffered length plus 16. A length beyond the uint range wraps
		// when cast.
		target.Write((uint)buffer.Length + 16);
		target.Write(Operand.StreamData);
		target.Write(Opcode.BeginStream);
		target.Write(buffer);
		target.Write(Opcode.EndStream);
	}

	/// <summary>
	/// Writes the object to the target writer unless it was already written.
	/// </summary>
	/// <param name="target">Target writer.</param>
	internal void WriteOnce(ByteEmitter target)
	{
		// The flag is set only after WriteBody returns, so a body that throws is attempted again
		// on the next call.
		if (this.written) return;
		this.WriteBody(target);
		this.written = true;
	}

	/// <summary>
	/// Writes the end of the object to the target writer.
	/// </summary>
	/// <param name="target">Target writer.</param>
	internal void WriteTrailer(ByteEmitter target)
	{
		// Unlike WriteOnce this is not guarded by the written flag, so each call emits another end
		// marker.
		target.WriteName(name);
		target.Write(Operand.TagName);
		target.Write(Opcode.EndObject);
	}
}
