/*
 * Holds one container box's start offset, size and type, and reads its raw payload from the
 * reader's stream only when first asked. EnsureLoaded must run before Save, which otherwise
 * throws. Save writes the payload into a memory buffer and passes those bytes, with the box type,
 * to the reader's WriteBox. Subclasses override ReadPayload and WritePayload and can use the
 * zero-terminated string helpers.
 */
using System;
using System.Text;

internal class BinaryBox : IBoxHeader
{
	private long offset;

	private long longSize;

	private string type;

	private bool hasExtendedSize;

	private byte[] payload;

	private bool loaded;

	private HeifMetadataReader source;

	internal BinaryBox(long startOffset, long longSize, string type, bool extendSize, HeifMetadataReader document)
	{
		this.SetOffset(startOffset);
		this.SetLongSize(longSize);
		this.SetType(type);
		this.SetHasExtendedSize(extendSize);
		this.SetSource(document);
	}

	public long Offset
	{
		get
		{
			return this.offset;
		}
	}

	private void SetOffset(long offset)
	{
		this.offset = offset;
	}

	public long LongSize
	{
		get
		{
			return this.longSize;
		}
	}

	private void SetLongSize(long longSize)
	{
		this.longSize = longSize;
	}

	public string Type
	{
		get
		{
			return this.type;
		}
	}

	private void SetType(string type)
	{
		this.type = type;
	}

	public bool HasExtendedSize
	{
		get
		{
			return this.hasExtendedSize;
		}
	}

	private void SetHasExtendedSize(bool hasExtendedSize)
	{
		this.hasExtendedSize = hasExtendedSize;
	}

	protected byte[] GetPayload()
	{
		return this.payload;
	}

	protected void SetPayload(byte[] value)
	{
		this.payload = value;
	}

	protected bool IsLoaded()
	{
		return this.loaded;
	}

	protected void SetLoaded(bool value)
	{
		this.loaded = value;
	}

	/// <summary>
	/// Unlike the Offset property, which holds the stored start offset, this returns the payload
	/// offset that Mp4BoxHandler works out; ReadPayload and ReadString both depend on it.
	/// </summary>
	public virtual long GetOffset()
	{
		return Mp4BoxHandler<BinaryBox>.GetPayloadOffset(this);
	}

	public virtual long GetLongSize()
	{
		return Mp4BoxHandler<BinaryBox>.GetPayloadSize(this);
	}

	protected HeifMetadataReader GetSource()
	{
		return this.source;
	}

	private void SetSource(HeifMetadataReader document)
	{
		this.source = document;
	}

	protected BinaryCodec GetTextCodec()
	{
		return this.GetSource().GetConverter();
	}

	protected System.IO.Stream GetStream()
	{
		return this.GetSource().ActiveStream();
	}

	internal void EnsureLoaded()
	{
		if (!this.IsLoaded())
		{
			// If ReadPayload throws, loaded stays false, so the next call tries the read again.
			this.ReadPayload();
			this.SetLoaded(true);
		}
	}

	internal virtual void Save(System.IO.Stream stm)
	{
		this.RequireLoaded();
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		try
		{
			this.WritePayload(memoryStream);
			this.GetSource().WriteBox(stm, this.Type, memoryStream.ToArray());
		}
		finally
		{
			memoryStream.Dispose();
		}
	}

	protected virtual void WritePayload(System.IO.Stream stm)
	{
		byte[] array = this.GetPayload();
		stm.Write(array, 0, this.GetPayload().Length);
	}

	protected virtual void ReadPayload()
	{
		System.IO.Stream stream = this.GetStream();
		long payloadOffset = this.GetOffset();
		long payloadSize = this.GetLongSize();
		// The last test subtracts instead of adding, so offset plus size cannot overflow; for
		// example, offset 90 and size 20 on a 100-byte stream fails because 20 is more than 10.
		if (payloadOffset < 0 || payloadSize < 0 || payloadSize > int.MaxValue || payloadOffset > stream.Length || payloadSize > stream.Length - payloadOffset)
		{
			throw new System.IO.InvalidDataException("Box payload size is out of range");
		}
		stream.Seek(payloadOffset, System.IO.SeekOrigin.Begin);
		this.SetPayload(this.GetTextCodec().ReadBytes(stream, (int)payloadSize));
	}

	protected string ReadString(System.IO.Stream stm)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// The read stops at the payload end, at a zero byte, or at end of stream, where ReadByte
		// returns -1. Each byte becomes one char.
		long num = this.GetOffset() + this.GetLongSize();
		while (stm.Position < num)
		{
			int num2 = stm.ReadByte();
			if (num2 <= 0)
			{
				break;
			}
			stringBuilder.Append((char)num2);
		}
		return stringBuilder.ToString();
	}

	protected void WriteString(System.IO.Stream str, string s)
	{
		// A null or empty string is written as a lone terminator byte.
		if (!string.IsNullOrEmpty(s))
		{
			this.GetTextCodec().WriteString(str, s);
		}
		str.WriteByte(0);
	}

	protected void RequireLoaded()
	{
		if (!this.IsLoaded())
		{
			throw new System.InvalidOperationException("Box data must be loaded first");
		}
	}
}
