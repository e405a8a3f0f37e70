/*
 * Copies one marshalled T0 between its unmanaged layout and a stream at a given offset, staging
 * the bytes in a shared buffer and native block. The lock on the buffer makes each Read or Write
 * use that buffer and block alone, and a stream implementing ISynchronized is also locked on its
 * SyncRoot.
 */
using System.IO;
using System.Runtime.InteropServices;

internal sealed class StructStreamAccessor<T0>
{
	public int Size()
	{
		return this.size;
	}

	public void Write(T0 value, Stream stream, long offset)
	{
		byte[] obj = this.buffer;
		bool hasLock = false;
		try
		{
			byte[] obj2 = obj;
			System.Threading.Monitor.Enter(obj2, ref hasLock);
			Marshal.StructureToPtr<T0>(value, this.pointer, false);
			Marshal.Copy(this.pointer, this.buffer, 0, this.size);
			// The bytes are already in the buffer, so freeing what the marshalled fields allocated
			// in the block loses nothing.
			Marshal.DestroyStructure(this.pointer, this.structureType);
			ISynchronized synchronizedStream;
			if ((synchronizedStream = stream as ISynchronized) != null)
			{
				// Setting Position and writing under one lock stops another user of the stream
				// from moving its position in between.
				lock (synchronizedStream.SyncRoot)
				{
					this.WriteBuffer(stream, offset);
				}
			}
			else
			{
				this.WriteBuffer(stream, offset);
			}
		}
		finally
		{
			if (hasLock)
			{
				System.Threading.Monitor.Exit(obj);
			}
		}
	}

	public T0 Read(Stream stream, long offset)
	{
		byte[] obj = this.buffer;
		bool hasLock = false;
		T0 result;
		try
		{
			byte[] obj2 = obj;
			System.Threading.Monitor.Enter(obj2, ref hasLock);
			bool flag;
			ISynchronized synchronizedStream;
			if ((synchronizedStream = stream as ISynchronized) != null)
			{
				lock (synchronizedStream.SyncRoot)
				{
					flag = this.ReadBuffer(stream, offset);
				}
			}
			else
			{
				flag = this.ReadBuffer(stream, offset);
			}
			// A short read, such as 5 bytes left for a size of 8, yields defaultValue instead of a
			// half-filled struct.
			if (!flag)
			{
				result = this.defaultValue;
			}
			else
			{
				Marshal.Copy(this.buffer, 0, this.pointer, this.size);
				result = (T0)Marshal.PtrToStructure(this.pointer, this.structureType);
			}
		}
		finally
		{
			if (hasLock)
			{
				System.Threading.Monitor.Exit(obj);
			}
		}
		return result;
	}

	private void WriteBuffer(Stream stream, long offset)
	{
		stream.Position = offset;
		stream.Write(this.buffer, 0, this.size);
	}

	private bool ReadBuffer(Stream stream, long offset)
	{
		stream.Position = offset;
		return stream.Read(this.buffer, 0, this.size) == this.size;
	}

	private readonly int size;

	private readonly byte[] buffer;

	private readonly nint pointer;

	private readonly System.Type structureType;

	private readonly T0 defaultValue;
}
