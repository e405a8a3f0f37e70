/*
 * Extends IByteBuffer with attaching and detaching a Stream, reserving space, rewinding,
 * duplicating and chunked reads.
 */
using System.IO;

internal interface IBufferedStream : IByteBuffer
{
	void Attach(Stream stream);

	void Detach();

	void Compact();

	void Reserve(int size);

	void Rewind();

	void Seek();

	IByteBuffer Duplicate();

	byte[] ReadChunk(int size);
}
