/*
 * Reads named, length-prefixed byte blocks out of a data source obtained through
 * EmbeddedResources, where every operation is a call made through its handle by string key. The
 * data stream, session and transform are kept per thread, so each thread opens its own. Read and
 * Write open the stream lazily on first use, resolve the name to an offset with GetOffset, and
 * then copy bytes with ReadAt. GetTransform and GetBlockSize manage a per-thread transform whose
 * disposal depends on whether it was cached.
 */
using System;

internal sealed class BlobStore
{
	[ThreadStatic]
	private static System.IO.Stream dataStream;

	[ThreadStatic]
	private static SessionSource session;

	[ThreadStatic]
	private static StreamTransform transform;

	/// <summary>
	/// Unlike the fields above this is not thread-static, so one block size is shared by all
	/// threads once any thread computes it.
	/// </summary>
	private static int? blockSize;

	private static System.IO.Stream OpenStream()
	{
		return (System.IO.Stream)EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "o3>X/=]elj", null);
	}

	private static int GetIntValue()
	{
		return (int)EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "VHdJ7=]elj", null);
	}

	private static byte[] GetFirstBytes()
	{
		return (byte[])EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "6sO)*=]elk", null);
	}

	private static byte[] GetSecondBytes()
	{
		return (byte[])EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "CKt4Q=]elk", null);
	}

	/// <summary>
	/// Despite its name, this copies count bytes stored at the named offset into buffer starting at
	/// offset; it stores nothing.
	/// </summary>
	public static void Write(string name, byte[] buffer, int offset, int count)
	{
		if (BlobStore.dataStream == null)
		{
			BlobStore.dataStream = BlobStore.OpenStream();
		}
		BlobStore.ReadAt(BlobStore.GetOffset(name), buffer, offset, count);
	}

	public static byte[] Read(string name)
	{
		if (BlobStore.dataStream == null)
		{
			BlobStore.dataStream = BlobStore.OpenStream();
		}
		// A block is a 4-byte length followed by that many bytes; for a length field decoding to
		// 10, the payload is read from position + 4 through position + 13.
		long position = BlobStore.GetOffset(name);
		byte[] lengthBytes = new byte[4];
		BlobStore.ReadAt(position, lengthBytes, 0, 4);
		int length = EndianConverter.ReadInt32(lengthBytes, 0);
		// Clears the temporary length bytes once decoded.
		Array.Clear(lengthBytes, 0, lengthBytes.Length);
		byte[] result = new byte[length];
		BlobStore.ReadAt(position + 4, result, 0, length);
		return result;
	}

	/// <summary>
	/// cached reports whether the returned transform is held in the thread-static field; when it is
	/// false the caller owns it and must dispose it. A reusable transform is kept and its session
	/// disposed; otherwise the session is kept and every later call creates a new transform from
	/// it.
	/// </summary>
	private static StreamTransform GetTransform(out bool cached)
	{
		cached = true;
		if (BlobStore.transform != null)
		{
			return BlobStore.transform;
		}
		if (BlobStore.session != null)
		{
			cached = false;
			return BlobStore.session.CreateTransform();
		}
		SessionSource source = BlobStore.CreateSession();
		StreamTransform created = source.CreateTransform();
		if (created.CanReuseTransform())
		{
			BlobStore.transform = created;
			source.Dispose();
		}
		else
		{
			BlobStore.session = source;
			cached = false;
		}
		return created;
	}

	private static int GetBlockSize()
	{
		if (BlobStore.blockSize.HasValue)
		{
			return BlobStore.blockSize.Value;
		}
		bool cached;
		StreamTransform current = BlobStore.GetTransform(out cached);
		// Only the first call asks a transform for its input block size; later calls return the
		// stored value.
		BlobStore.blockSize = current.GetInputBlockSize();
		if (!cached)
		{
			current.Dispose();
		}
		return BlobStore.blockSize.Value;
	}

	private static SessionSource CreateSession()
	{
		return (SessionSource)EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "X'B\"<=]el`", null);
	}

	private static void ReadAt(long position, byte[] buffer, int offset, int count)
	{
		object[] arguments = new object[4]
		{
			position,
			buffer,
			offset,
			count
		};
		EmbeddedResources.GetHandle().InvokeVoid(EmbeddedResources.GetResourceStream(), ";I!R8=]el^", arguments);
	}

	private static void ReadAt(long position, byte[] buffer)
	{
		object[] arguments = new object[2]
		{
			position,
			buffer
		};
		EmbeddedResources.GetHandle().InvokeVoid(EmbeddedResources.GetResourceStream(), "Y?YF@=]eld", arguments);
	}

	private static long GetOffset(string name)
	{
		object[] arguments = new object[1]
		{
			name
		};
		return (long)EmbeddedResources.GetHandle().Invoke(EmbeddedResources.GetResourceStream(), "?<giD=]elY", arguments);
	}
}
