/*
 * Wraps a BinaryWriter together with DOC save options so one object carries both; each write
 * method forwards to the matching BinaryWriter.Write overload, which emits little-endian values.
 */
using System.IO;
using ZenbeMex.Saving;

internal sealed class UAa
{
	private readonly BinaryWriter writer;
	private readonly DocSaveOptions saveOptions;
	internal UAa(BinaryWriter stream, DocSaveOptions saveOptions)
	{
		this.writer = stream;
		this.saveOptions = saveOptions;
	}

	internal void c(byte[] buffer)
	{
		this.writer.Write(buffer);
	}

	internal void d(int value)
	{
		this.writer.Write(value);
	}

	internal void e(short value)
	{
		this.writer.Write(value);
	}

	internal void f(uint value)
	{
		this.writer.Write(value);
	}

	internal void g(byte value)
	{
		this.writer.Write(value);
	}

	internal void h(byte[] buffer, int index, int count)
	{
		// BinaryWriter throws if index and count run past the end of buffer.
		this.writer.Write(buffer, index, count);
	}

	internal BinaryWriter i()
	{
		return this.writer;
	}

	internal Stream j()
	{
		return this.writer.BaseStream;
	}

	internal DocSaveOptions k()
	{
		return this.saveOptions;
	}
}
