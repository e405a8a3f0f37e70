/// <summary>
/// Describes a 64-byte record whose fields sit at the hex offsets in their summaries. The offsets
/// follow from sequential value-type layout, because every field is two-byte aligned and none
/// leaves a gap. The record holds two signed codes, a flags word, a width and height, a 34-byte
/// inline buffer, and ten unsigned slots ending at 0x03E. Every field is hidden from the debugger's
/// variable views.
/// </summary>
internal struct FixedLayoutRecord {
		/// <summary>0x000</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public short FirstCode;
		/// <summary>0x002</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public short SecondCode;
		/// <summary>0x004</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Flags;
		/// <summary>0x006</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Width;
		/// <summary>0x008</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Height;
		/// <summary>0x00A</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private InlineBuffer Buffer;
		/// <summary>0x02C</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot1;
		/// <summary>0x02E</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot2;
		/// <summary>0x030</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot3;
		/// <summary>0x032</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot4;
		/// <summary>0x034</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot5;
		/// <summary>0x036</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot6;
		/// <summary>0x038</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot7;
		/// <summary>0x03A</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot8;
		/// <summary>0x03C</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot9;
		/// <summary>0x03E</summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public ushort Slot10;

	/// <summary>
	/// Size=34 reserves 34 bytes although only the two-byte Data field is declared. The remaining
	/// 32 bytes are reached only through a reference or pointer starting at Data. The size keeps
	/// the outer offsets in place: the buffer starts at 0x00A, and 0x00A + 34 = 0x02C, which is
	/// Slot1's offset. UnsafeValueType marks the struct as holding a fixed buffer for the runtime.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=34)]
	[System.Runtime.CompilerServices.UnsafeValueType]
	public struct InlineBuffer
	{
		/// <summary>0x000</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ushort Data;
	}
}
