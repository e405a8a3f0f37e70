/*
 * Holds a byte array and exposes it through members that lock on the instance; subclasses supply
 * the engine and the readers.
 */
using System;

internal abstract partial class CipherBase5 : IByteReader
{
	protected byte[] buffer;

	protected CipherBase5(byte[] data)
	{
		buffer = data;
	}

	protected abstract AbstractValueConverter CreateEngine();

	public abstract IByteReader ReadNamed(int id, string name, byte[] data, int offset);

	public abstract IByteReader ReadChunk(int id, byte[] data, int offset);

	public abstract IByteReader ReadFrom(int id, IByteReader source);

	protected static byte[] GetBuffer(CipherBase5 source)
	{
		return source.CopyBuffer();
	}

	/// <summary>
	/// Throws once ReadAll or Reset has released the array.
	/// </summary>
	protected virtual void CheckState()
	{
		if (buffer == null)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2077822494));
		}
	}

	public virtual byte[] ReadInto(int id, byte[] data, int offset, int count)
	{
		lock (this)
		{
			CheckState();
			// The engine for id gets the held bytes first, then the caller's slice.
			IByteBuffer byteBuffer = (IByteBuffer)CreateEngine().ReadField(id);
			byteBuffer.Enqueue(buffer, 0, buffer.Length);
			byteBuffer.Write(data, offset, count);
			return byteBuffer.ReadAll();
		}
	}

	public virtual void Reset()
	{
		lock (this)
		{
			if (buffer != null)
			{
				// The constructor keeps the caller's array without copying, so this zeroes the
				// caller's bytes too.
				Array.Clear(buffer, 0, buffer.Length);
				buffer = null;
			}
		}
	}

	public virtual byte[] ReadWith(IByteTransform2 transform)
	{
		lock (this)
		{
			CheckState();
			return transform.Transform(buffer, 0, buffer.Length);
		}
	}

	public virtual byte[] ReadAll()
	{
		lock (this)
		{
			CheckState();
			byte[] result = buffer;
			// Hands the array over without copying; later checked calls then throw.
			buffer = null;
			return result;
		}
	}

	public virtual bool HasData()
	{
		lock (this)
		{
			return buffer != null;
		}
	}

	public virtual int GetPosition()
	{
		lock (this)
		{
			CheckState();
			// This is the size of the held array, not a read offset.
			return buffer.Length;
		}
	}

	internal virtual byte[] CopyBuffer()
	{
		lock (this)
		{
			return ByteArrayHelper.Clone(buffer);
		}
	}
}
