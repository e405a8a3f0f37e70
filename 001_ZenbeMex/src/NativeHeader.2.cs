/*
 * Fixed-layout value type made of pointer-sized counters and handles, three inline blocks of
 * private pointer slots, three raw pointers and three trailing bytes. It declares no methods, so
 * readers and writers work on its fields directly. It is built only from IntPtr, pointers and
 * bytes, and a C# struct defaults to sequential layout, so its fields lie in declaration order and
 * each member has a fixed offset. Its pointer fields need an unsafe context.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

internal struct NativeHeader
{
	/// <summary>
	/// Four pointer slots, 16 bytes in a 32-bit process and 32 in a 64-bit one; the DefaultMember
	/// attribute affects only reflection and late binding, not the slot layout.
	/// </summary>
	[DefaultMember("Item")]
	internal struct CursorBlock
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot3;
	}

	/// <summary>
	/// Sixteen slots, 64 bytes in 32-bit and 128 in 64-bit; because the slots are private, code
	/// outside this block type cannot name a single slot.
	/// </summary>
	[DefaultMember("Item")]
	internal struct IndexBlock
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot3;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot4;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot5;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot6;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot7;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot8;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot9;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot10;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot11;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot12;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot13;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot14;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot15;
	}

	/// <summary>
	/// Thirty-two slots, 128 or 256 bytes depending on process bitness, which makes it the largest
	/// member of the header.
	/// </summary>
	[DefaultMember("Item")]
	internal struct TableBlock
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot0;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot1;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot2;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot3;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot4;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot5;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot6;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot7;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot8;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot9;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot10;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot11;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot12;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot13;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot14;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot15;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot16;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot17;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot18;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot19;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot20;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot21;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot22;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot23;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot24;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot25;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot26;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot27;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot28;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot29;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot30;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IntPtr Slot31;
	}

	/// <summary>
	/// In a 64-bit process Flags, Length, Capacity, Offset and Stride sit at offsets 0, 8, 16, 24
	/// and 32, so Index starts at 40.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Capacity;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Offset;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Stride;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHeader.IndexBlock Index;

	/// <summary>
	/// Trace for 64-bit: Index spans 40 to 168, Table 168 to 424, and Cursor 424 to 456; in 32-bit
	/// the same blocks span 20 to 84, 84 to 212 and 212 to 228.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHeader.TableBlock Table;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHeader.CursorBlock Cursor;

	/// <summary>
	/// The three raw pointers follow at 456, 464 and 472 on 64-bit; copying a header copies these
	/// addresses, not the memory they point to.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal unsafe MarkerHolder* RawPointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal unsafe FlagPair* RawHandle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal unsafe IntPtr* RawBuffer;

	/// <summary>
	/// Seed sits at 480 on 64-bit, and Mode, Kind and Tag at 488, 489 and 490; padding to 8-byte
	/// alignment brings the struct to 496 bytes, or 248 in a 32-bit process.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr Seed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte Tag;
}
