/*
 * Overlays many record types on the same bytes, so one value can be read or written through
 * whichever view fits its content. Every field starts at offset zero, so writing one view changes
 * the bytes seen through all the others. The private storage buffer makes the whole struct at
 * least 128 bytes long.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Explicit layout is required for the FieldOffset attributes; it is what lets all the fields share
/// the same memory.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct NativeMessage
{
	/// <summary>
	/// TokenKind occupies the leading bytes of every other view.
	/// </summary>
	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public TokenKind2 TokenKind;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public NativeBuffer Buffer;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public TableRowRecord TableRow;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ShapeInfo Shape;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public GlyphInfo Glyph;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FrameRecord3 Frame;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public TableCellRecord TableCell;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public RangeHeader Range;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public DataBlock Data;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FrameHeader Marker;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public TextRunRecord TextRun;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public StreamEntry Stream;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SizedRecord Sized;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public NativeFileRecordB FileRecordB;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public NativeFileRecord FileRecord;

	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ArrayCursor Cursor;

	/// <summary>
	/// This field is never read. It is there to reserve 128 bytes, so the struct keeps that size
	/// even if each view is smaller.
	/// </summary>
	[FieldOffset(0)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NativeMessage.FixedBuffer storage;

	/// <summary>
	/// The Size setting pads this one-byte struct to 128 bytes. UnsafeValueType marks it as a
	/// fixed-size buffer that could be overrun.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 128)]
	[UnsafeValueType]
	public struct FixedBuffer
	{
		/// <summary>
		/// FirstByte is the only declared member; the remaining 127 bytes come from the Size
		/// setting.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public byte FirstByte;
	}
}
