/*
 * Defines the contract for readers over a data source, with one optional substream over a byte
 * buffer. Only one substream can be open at a time. OpenSubstream returns 16 while one exists and
 * 0 after creating a new one. CloseSubstream clears it so that another can be opened.
 */
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal abstract class StreamReaderBase
{
	[JsonProperty]
	protected StreamReaderBase substream;

	public abstract bool IsEndOfData();

	public abstract int ReadBuffer(ref byte[] data, long pos, long size);

	public abstract int CopyRange(long pos, long size);

	public abstract long GetSize();

	public abstract ulong GetOffset();

	public abstract int GetTag();

	public abstract string ReadText(ref string text, int count, Stream stream);

	public abstract bool CanRead();

	[JsonConstructor]
	public StreamReaderBase()
	{
		substream = null;
	}

	public virtual string GetName()
	{
		return null;
	}

	public virtual long GetLengthOrUnknown()
	{
		return -1L;
	}

	public virtual void Reset()
	{
	}

	public virtual int OpenSubstream(byte[] buffer, ulong size)
	{
		if (substream != null)
		{
			return 16;
		}
		substream = new BufferStream(buffer, size);
		return 0;
	}

	public virtual void CloseSubstream()
	{
		substream = null;
	}
}
