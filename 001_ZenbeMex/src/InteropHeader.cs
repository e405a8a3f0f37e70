/*
 * Describes a fixed header holding a version, two file times and a length. Its marshaled byte size
 * is computed once when the type is initialised, so adding or reordering fields changes Size.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

using ZenbeMex;

internal struct InteropHeader
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Version;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FileTimeValue CreationTime;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FileTimeValue LastWriteTime;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly int Size = Marshal.SizeOf(default(InteropHeader));
}
