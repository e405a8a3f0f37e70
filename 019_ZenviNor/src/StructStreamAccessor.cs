/*
 * Moves values of T0 between a stream and records at given positions by marshalling through one
 * native buffer and one managed byte buffer. Both calls lock the byte buffer, so one accessor
 * handles one value at a time. When the stream implements ISyncLocked, they also lock its SyncRoot
 * around the seek and the transfer, always after the buffer lock. A short read gives defaultValue,
 * not a partly filled value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed class StructStreamAccessor<T0>
{
	private readonly int structSize;

	private readonly byte[] buffer;

	private readonly IntPtr nativeBuffer;

	private readonly Type structType;

	private readonly T0 defaultValue;

	public int GetStructSize()
	{
		return structSize;
	}

	public void WriteStruct(T0 val, Stream stream, long position)
	{
		bool lockTaken = false;
		byte[] gate = buffer;
		try
		{
			Monitor.Enter(gate, ref lockTaken);
			Marshal.StructureToPtr(val, nativeBuffer, false);
			Marshal.Copy(nativeBuffer, buffer, 0, structSize);
			// Frees any memory that marshalling the fields allocated, once the bytes have been
			// copied out of the native buffer.
			Marshal.DestroyStructure(nativeBuffer, structType);
			if (stream is ISyncLocked)
			{
				lock (((ISyncLocked)stream).SyncRoot)
				{
					WriteBuffer(stream, position);
				}
			}
			else
			{
				WriteBuffer(stream, position);
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(gate);
			}
		}
	}

	public T0 ReadStruct(Stream stream, long position)
	{
		bool lockTaken = false;
		byte[] gate = buffer;
		try
		{
			Monitor.Enter(gate, ref lockTaken);
			bool read;
			if (stream is ISyncLocked)
			{
				lock (((ISyncLocked)stream).SyncRoot)
				{
					read = ReadBuffer(stream, position);
				}
			}
			else
			{
				read = ReadBuffer(stream, position);
			}
			if (read)
			{
				Marshal.Copy(buffer, 0, nativeBuffer, structSize);
				return (T0)Marshal.PtrToStructure(nativeBuffer, structType);
			}
			return defaultValue;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(gate);
			}
		}
	}

	private void WriteBuffer(Stream stream, long position)
	{
		stream.Position = position;
		stream.Write(buffer, 0, structSize);
	}

	private bool ReadBuffer(Stream stream, long position)
	{
		stream.Position = position;
		// A single Read may return fewer bytes than asked. Any short count counts as failure here,
		// with no retry.
		return stream.Read(buffer, 0, structSize) == structSize;
	}
}
