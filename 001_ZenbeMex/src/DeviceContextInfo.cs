/*
 * Sequential layout keeps the fields in declared order for marshalling, so reordering or adding
 * fields changes the native layout.
 */
using System;

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
internal sealed class DeviceContextInfo
{
	public IntPtr Handle;

	public long Width;

	public IntPtr Buffer;

	public long Size;

	public int Flags;

	public int Kind;

	public int Count;

	public long Offset;

	public long Limit;

	public bool IsEnabled;

	public gib Owner;

	public long Stamp;

	public bool IsHidden;

	public IntPtr Pointer;

	public IntPtr Extra;
}
