/*
 * Holds a list of range filters that can be searched by exact runtime type, and a single shared
 * buffer that collects strings and byte arrays under one lock. Byte arrays that start with a given
 * four-byte UTF-8 header go through ByteTransform.Process before they are stored. A PNG tEXt chunk
 * reader splits the chunk bytes at the first zero byte into two UTF-8 strings. An exception type
 * and an empty marker class complete the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class TypedItemCollection : System.Collections.CollectionBase
{
	public TypedItemCollection()
	{
	}

	public void AddItem(IRangeFilter item)
	{
		this.List.Add(item);
	}

	public IRangeFilter this[int index]
	{
		get
		{
			return (IRangeFilter)this.List[index];
		}
	}

	/// <summary>
	/// Compares exact runtime types, so an item whose type is a subclass of the given type does not
	/// match; an empty collection returns false.
	/// </summary>
	public bool ContainsType(Type type)
	{
		System.Collections.IEnumerator iEnumerator = this.List.GetEnumerator();
		while (iEnumerator.MoveNext())
		{
			if (((IRangeFilter)iEnumerator.Current).GetType() == type)
			{
				return true;
			}
		}
		return false;
	}
}

internal sealed class PayloadBuffer : Dm
{
	private readonly object syncRoot = new object();
	private PayloadBuffer() : base(null, null)
	{
	}

	/// <summary>
	/// Built once when the type loads; with the constructor private, GetInstance is the only way to
	/// reach it.
	/// </summary>
	private static readonly PayloadBuffer instance = new PayloadBuffer();

	public void AddMessage(string message)
	{
		if (message == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405742883));
		}
		// Each change to the stored data happens under syncRoot, and qmiFv is called before the
		// lock is released.
		lock (this.syncRoot)
		{
			this.mwb().Add(message);
			this.qmiFv();
		}
	}

	public void AddPayload(byte[] payload)
	{
		if (payload == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405742880));
		}
		lock (this.syncRoot)
		{
			// Only the first 4 bytes are decoded for the header check; a payload shorter than 4
			// bytes skips the check and is stored as is.
			if (payload.Length < 4 || System.Text.Encoding.UTF8.GetString(payload, 0, 4) != ResourceStrings.GetString(-1405740813))
			{
				this.mwc().Add(payload);
			}
			else
			{
				byte[] array = ByteTransform.Process(payload);
				this.mwc().Add(array);
			}
			this.qmiFv();
		}
	}

	public void ResetBuffers()
	{
		lock (this.syncRoot)
		{
			base.d(new System.Collections.Generic.List<string>());
			base.d(new System.Collections.Generic.List<byte[]>());
			this.qmiFv();
		}
	}

	public static PayloadBuffer GetInstance()
	{
		return PayloadBuffer.instance;
	}
}

internal sealed class TextChunkReader : PngChunk
{

	public TextChunkReader()
	{
	}

	public override NodeKind2 GetChunkType()
	{
		return NodeKind2.tEXt;
	}

	protected override ChunkData CreateReaderWithLength(BigEndianReader2 reader, int length)
	{
		UnknownChunk chunk = new UnknownChunk();
		byte[] array = new byte[length];
		((ByteSource)reader).KziFd(array, 0, array.Length);
		// num stops at the first zero byte, or at array.Length if there is none. For
		// "Title\0Hello" (11 bytes), num is 5, the first string is "Title", textStart is 6 and the
		// second string is "Hello".
		int num = 0;
		for (; num < array.Length; num++)
		{
			if (array[num] == 0)
			{
				break;
			}
		}
		if (length == 0)
		{
			chunk.v(string.Empty);
			chunk.d(string.Empty);
		}
		else
		{
			// With no zero byte, textStart equals array.Length, so the second string is empty.
			int textStart = num < array.Length ? num + 1 : array.Length;
			chunk.v(System.Text.Encoding.UTF8.GetString(array, 0, num));
			chunk.d(System.Text.Encoding.UTF8.GetString(array, textStart, array.Length - textStart));
		}
		return chunk;
	}
}

[MarkerAttribute]
internal sealed class CacheException : DecodeException5
{

	public CacheException(string message) : base(message)
	{
	}

	public CacheException(string message, System.Exception innerException) : base(message, innerException)
	{
	}
}

internal sealed class Marker5
{
	public Marker5()
	{
	}
}
