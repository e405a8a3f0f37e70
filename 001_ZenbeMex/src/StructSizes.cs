/*
 * Caches the marshaled sizes of several interop structs once, in the static constructor, so
 * callers read fields instead of calling Marshal.SizeOf each time.
 */
using System.Runtime.InteropServices;

internal static class StructSizes
{
	internal static readonly short QqeSize;

	internal static readonly short UnitSize;

	internal static readonly int TaggedValueSize;

	internal static readonly int TypedHandleSize;

	internal static readonly int FieldTagSize;

	internal static readonly int PauRecordSize;

	internal static readonly int AwnRecordSize;

	internal static readonly int ValueBoxSize;

	internal static readonly int BoxInfoSize;

	static StructSizes()
	{
		FieldTagSize = Marshal.SizeOf(typeof(FieldTag));
		TaggedValueSize = Marshal.SizeOf(typeof(TaggedValue));
		ValueBoxSize = Marshal.SizeOf(typeof(ValueBox));
		TypedHandleSize = Marshal.SizeOf(typeof(TypedHandle));
		PauRecordSize = Marshal.SizeOf(typeof(PauRecord));
		AwnRecordSize = Marshal.SizeOf(typeof(AwnRecord));
		// Fixed at one rather than measured.
		UnitSize = 1;
		// Narrowed to short, which holds for sizes up to 32767 bytes.
		QqeSize = (short)Marshal.SizeOf(typeof(PixelFormatDescriptor));
		BoxInfoSize = Marshal.SizeOf(typeof(BoxInfo));
	}
}
