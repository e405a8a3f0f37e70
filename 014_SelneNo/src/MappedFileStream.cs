/*
 * Keeps a temporary file behind a Win32 file mapping. The file and mapping are created on demand
 * by Allocate, either when the first accessor is requested or when the storage is a copy target.
 * mappingHandle holds the mapping object handle, from which CopyMapped maps short-lived views.
 * SetSize replaces the mapping with one of the new size, and release closes the mapping and the
 * file once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using SelneNo.FlatArray.Exceptions;
using Microsoft.Win32.SafeHandles;

internal sealed class MappedFileStream : TempFileStorage
{
	private SafeFileHandle fileHandle;
	private IntPtr mappingHandle;
	public MappedFileStream(string path, long size) : base(path, size)
	{
	}
	public IntPtr GetAddress()
	{
		return this.mappingHandle;
	}
	private void SetAddress(IntPtr address)
	{
		this.mappingHandle = address;
	}
	public static void CopyMapped(MappedFileStream left, long leftOffset, MappedFileStream right, long rightOffset, long count)
	{
		if (count < 0L)
		{
			throw new ArgumentOutOfRangeException("count", "Count must be greater than or equal to 0.");
		}
		if (left == null)
		{
			throw new ArgumentNullException("left", "Left buffer must be not null.");
		}
		if (right == null)
		{
			throw new ArgumentNullException("right", "Right buffer must be not null.");
		}
		if (leftOffset < 0L || leftOffset >= left.GetSize())
		{
			throw new ArgumentOutOfRangeException("leftOffset", "Left offset is out of the file.");
		}
		if (rightOffset < 0L || rightOffset >= right.GetSize())
		{
			throw new ArgumentOutOfRangeException("rightOffset", "Right offset is out of the file.");
		}
		if (leftOffset + count > left.GetSize())
		{
			throw new ArgumentOutOfRangeException("leftOffset", "The memory area is out of the left file.");
		}
		if (rightOffset + count > right.GetSize())
		{
			throw new ArgumentOutOfRangeException("rightOffset", "The memory area is out of the right file.");
		}
		if (count == 0L)
		{
			return;
		}
		// A source that was never allocated has no file to copy from, so nothing is copied and the
		// target is left untouched.
		if (left.fileHandle == null)
		{
			return;
		}
		if (right.fileHandle == null)
		{
			right.Allocate();
		}
		// MapViewOfFile takes a file offset aligned to the allocation granularity, so each offset
		// is rounded down to a multiple of the stride and the remainder is kept as a shift into
		// the view. With a stride of 4096 and a leftOffset of 5000, the page is 4096 and the shift
		// is 904.
		long pageSize = (long)NativeStructure.Reference.Stride;
		long leftPage = leftOffset / pageSize * pageSize;
		long rightPage = rightOffset / pageSize * pageSize;
		long leftShift = leftOffset % pageSize;
		long rightShift = rightOffset % pageSize;
		// Each pass maps shift+chunk bytes from the current page on both sides and copies chunk
		// bytes. Pages advance by one stride while the shifts stay fixed, so in the example the
		// next pass starts at 8192+904 = 9096, right after the 4096 bytes just copied from 5000.
		// The 64-bit offsets are split into high and low 32-bit halves.
		while (count > 0L)
		{
			long chunk = Math.Min(count, pageSize);
			IntPtr sourceView = NativeMethods.MapViewOfFile(left.GetAddress(), MapProtection.Read, (uint)(leftPage >> 32), (uint)(leftPage & (long)4294967295u), (IntPtr)(leftShift + chunk));
			IntPtr targetView = NativeMethods.MapViewOfFile(right.GetAddress(), MapProtection.Write, (uint)(rightPage >> 32), (uint)(rightPage & (long)4294967295u), (IntPtr)(rightShift + chunk));
			NativeMethods.CopyMemory((IntPtr)((long)targetView + rightShift), (IntPtr)((long)sourceView + leftShift), (IntPtr)chunk);
			NativeMethods.UnmapViewOfFile(sourceView);
			NativeMethods.UnmapViewOfFile(targetView);
			leftPage += pageSize;
			rightPage += pageSize;
			count -= pageSize;
		}
	}
	public override BlockIndex<T> CreateAccessorForValueTypes<T>(int length)
	{
		if (this.fileHandle == null)
		{
			this.Allocate();
		}
		return new StructArrayMarshaler<T>(this, length, NativeStructure.Reference.Stride);
	}
	public override BlockIndex<T> CreateAccessorOf<T>(SerializationSurrogateRegistry registry, long length)
	{
		if (this.fileHandle == null)
		{
			this.Allocate();
		}
		return new SerializedStreamWriter<T>(this, registry, length, NativeStructure.Reference.Stride);
	}
	public override void SetSize(long size)
	{
		// Without a file, Allocate later uses the new size; with one, the old mapping is closed
		// and replaced by one of the new size.
		base.SetSize(size);
		if (this.fileHandle == null)
		{
			return;
		}
		NativeMethods.CloseHandle(this.GetAddress());
		this.SetAddress(CreateMapping(this.fileHandle, size));
	}
	protected override void ReleaseManagedResources()
	{
		// Exchanging the handle for null lets only one caller see it, so the mapping and the file
		// are closed at most once.
		SafeFileHandle safeFileHandle = Interlocked.Exchange<SafeFileHandle>(ref this.fileHandle, null);
		if (safeFileHandle != null)
		{
			NativeMethods.CloseHandle(this.GetAddress());
			this.SetAddress(IntPtr.Zero);
			safeFileHandle.Close();
		}
		base.ReleaseManagedResources();
	}
	protected override void Allocate()
	{
		this.fileHandle = NativeMethods.CreateFile(base.TempFilePath, FileDesiredAccess.GenericAll, 0u, IntPtr.Zero, FileCreationMode.CreateAlways, 0u, IntPtr.Zero);
		if (this.fileHandle.IsInvalid)
		{
			this.ThrowLastError();
		}
		this.SetAddress(CreateMapping(this.fileHandle, base.GetSize()));
	}
	private IntPtr CreateMapping(SafeFileHandle handle, long size)
	{
		IntPtr intPtr = NativeMethods.CreateFileMapping(handle, IntPtr.Zero, PageProtection.ReadWrite, (uint)(size >> 32), (uint)(size & (long)4294967295u), null);
		if (intPtr == IntPtr.Zero)
		{
			this.ThrowLastError();
		}
		return intPtr;
	}
	private void ThrowLastError()
	{
		int lastWin32Error = Marshal.GetLastWin32Error();
		// With no recorded error nothing is thrown and the caller carries on. Access denied and
		// disk full get messages naming the folder or volume, and other codes get a generic
		// FlatArrayException.
		if (lastWin32Error == 0)
		{
			return;
		}
		Exception innerException = new Win32Exception(lastWin32Error);
		switch (lastWin32Error)
		{
		case 5:
		{
			string directory = Path.GetDirectoryName(base.TempFilePath);
			throw new FlatArrayException(FlatArrayError.FileAccessError, string.Format("File system does not allow Read & Write access to the \\{0}. Please, try to change folder or use the other one file system.", directory), innerException);
		}
		case 112:
		{
			string pathRoot = Path.GetPathRoot(base.TempFilePath);
			string text = string.Format("Cannot create file with size {0}Gb because the volume \"{1}\" has only {2}Gb available. Please, try to change folder or use the other one file system.", FileSizeUtil.FormatSize(this.GetSize()), pathRoot, FileSizeUtil.FormatSize(FileSizeUtil.GetFreeSpace(pathRoot)));
			throw new FlatArrayException(FlatArrayError.DiskFull, text, innerException);
		}
		default:
			throw FlatArrayException.dnyc(innerException);
		}
	}
}
