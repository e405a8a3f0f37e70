/*
 * Writable stream backed by one unmanaged block from Marshal.AllocHGlobal. Its capacity tracks the
 * length rounded up to a multiple of the block size. Writes past the end grow the length first,
 * then copy at Position. The block is freed on dispose or by ReleaseBuffer.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class UnmanagedMemoryBuffer : UnmanagedStreamBase
{
	private readonly long blockSize;

	private long capacity;

	public UnmanagedMemoryBuffer()
		: base()
	{
		SetLengthCore(0L);
		capacity = 0L;
		SetPointer(IntPtr.Zero);
		this.blockSize = NativeStructure.Reference.Stride;
	}

	public UnmanagedMemoryBuffer(long blockSize)
		: this()
	{
		if (blockSize <= 0L)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522763312), StringTable.GetString(1522763301));
		}
		this.blockSize = blockSize;
	}

	public override bool CanWrite
	{
		get
		{
			return true;
		}
	}

	public void ReleaseBuffer()
	{
		if (GetPointer() != IntPtr.Zero)
		{
			Marshal.FreeHGlobal(GetPointer());
			SetPointer(IntPtr.Zero);
		}
		capacity = 0L;
		SetLengthCore(0L);
	}

	public override void SetLength(long value)
	{
		if (value < 0L)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522763504), StringTable.GetString(1522764777));
		}
		SetLengthCore(value);
		// Example: with block size 4096, length 5000 gives capacity 8192. Length 0 gives 0, which
		// frees the block.
		long num = (long)Math.Ceiling((decimal)value / (decimal)this.blockSize) * this.blockSize;
		if (num == capacity)
		{
			return;
		}
		if (num == 0L)
		{
			ReleaseBuffer();
			return;
		}
		capacity = num;
		if (GetPointer() == IntPtr.Zero)
		{
			SetPointer(Marshal.AllocHGlobal(new IntPtr(num)));
			return;
		}
		// ReAllocHGlobal may move the block, so the returned pointer replaces the old one.
		SetPointer(Marshal.ReAllocHGlobal(GetPointer(), new IntPtr(num)));
	}

	public override void Write(byte[] buffer, int offset, int count)
	{
		ValidateWriteArguments(buffer, offset, count);
		if (count == 0)
		{
			return;
		}
		if (Position + (long)count > Length)
		{
			SetLength(Position + (long)count);
		}
		Marshal.Copy(buffer, offset, new IntPtr(GetPointer().ToInt64() + Position), count);
		Position = Position + (long)count;
	}

	protected override void Dispose(bool disposing)
	{
		ReleaseBuffer();
		base.Dispose(disposing);
	}
}
