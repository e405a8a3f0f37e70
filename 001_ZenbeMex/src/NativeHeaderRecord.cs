/*
 * Fixed-shape struct with a uint size, ten ushort fields, three four-byte resolution and count
 * fields, and a 32-byte inline block at the end. There are no methods; the field order alone
 * defines the sequential layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal struct NativeHeaderRecord
{
	/// <summary>
	/// The nested struct declares a single sbyte, but StructLayout Size = 32 reserves 32 bytes.
	/// This gives an inline fixed-length block without using a fixed array.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[UnsafeValueType]
	public struct FixedBuffer32
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public sbyte Element;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public uint HeaderSize;

	/// <summary>
	/// Width, height, planes, bit count and compression each come as an A and B ushort pair, so
	/// each pair takes four bytes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderWidthA;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderWidthB;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderHeightA;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderHeightB;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderPlanesA;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderPlanesB;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderBitCountA;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderBitCountB;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderCompressionA;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort HeaderCompressionB;

	/// <summary>
	/// HeaderResolutionX is a signed int while the next two fields are uint. All three are four
	/// bytes, so the offsets are the same either way.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public int HeaderResolutionX;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public uint HeaderResolutionY;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public uint HeaderColorCount;

	/// <summary>
	/// Byte offsets under sequential layout are: HeaderSize at 0, the ten ushorts from 4 to 23,
	/// HeaderResolutionX at 24, HeaderResolutionY at 28, HeaderColorCount at 32, and this block at
	/// 36, for a total size of 68 bytes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public FixedBuffer32 HeaderPadding;
}
