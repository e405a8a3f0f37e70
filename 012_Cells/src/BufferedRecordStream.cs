/*
 * Serializes entities with TaggedWriter into an in-memory buffer and exposes that buffer through
 * atty. On attz it passes the whole buffer, with code 48, to the base class's bgbv.
 */
using System.IO;

internal sealed class BufferedRecordStream : gll
{

	private readonly MemoryStream buffer = new MemoryStream();

	public BufferedRecordStream(Stream output) : base(output)
	{
	}

	public BufferedRecordStream(Stream output, int size, bool leaveOpen) : base(output, size, leaveOpen)
	{
	}

	public override void attx(SerializableBase entity)
	{
		TaggedWriter writer = new TaggedWriter(this.buffer);
		writer.WriteEntity(entity);
	}

	public override Stream atty()
	{
		return this.buffer;
	}

	public override void attz()
	{
		this.bgbv(48, this.buffer.ToArray());
	}
}
