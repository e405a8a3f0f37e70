using SelneNo.FlatArray.Exceptions;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

/// <summary>
/// Base for views over a memory-mapped file stream, held inside an ExclusiveExecutor, that map
/// regions aligned to the granularity given at construction.
/// </summary>
internal abstract class MappedViewBase<T0> : BlockIndex<T0>
{
	protected readonly ExclusiveExecutor<MappedFileStream> source;
	private readonly long granularity;
	protected MappedViewBase(MappedFileStream a, long b)
	{
		this.source = new ExclusiveExecutor<MappedFileStream>(a);
		this.granularity = b;
	}

	protected IntPtr MapRegion(MappedFileStream a, long b, long c, MapProtection d, out IntPtr e)
	{
		// The offset is rounded down to a granularity multiple and b keeps the remainder. Example:
		// granularity 65536 and offset 70000 map from 65536, b becomes 4464, the view spans 4464 +
		// c bytes, and e points at the requested byte.
		long l = b / this.granularity * this.granularity;
		b %= this.granularity;
		IntPtr f = NativeMethods.MapViewOfFile(a.GetAddress(), d, (uint)(l >> 32), (uint)(l & 4294967295L), (IntPtr)(b + c));
		if (f == IntPtr.Zero)
		{
			int h = Marshal.GetLastWin32Error();
			if (h != 0)
			{
				throw FlatArrayException.dnyc(new Win32Exception(h));
			}
		}
		e = new IntPtr(f.ToInt64() + b);
		return f;
	}
}
