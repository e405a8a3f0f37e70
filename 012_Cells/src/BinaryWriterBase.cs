/*
 * Serializes an object by running its abstract WriteTo against a big-endian writer over a new
 * MemoryStream, and returns that stream without rewinding it.
 */
using System.IO;

internal abstract class BinaryWriterBase
{
	[ToggleAttribute(true)]
	internal abstract void WriteTo(BigEndianWriter writer);

	internal MemoryStream SaveToStream()
	{
		MemoryStream memoryStream = new MemoryStream();
		BigEndianWriter writer = new BigEndianWriter(memoryStream);
		this.WriteTo(writer);
		return memoryStream;
	}
}
