using System.Diagnostics;
using System.Runtime.InteropServices;

#nullable disable
/// <summary>
/// Explicit-layout value with a Reference at offset 0, three overlapping views at offset 4 and a
/// Count at offset 8.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct ValueUnion
{
  [FieldOffset(0)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ValueRef Reference;
  /// <summary>
  /// Level, Element and IntValue share bytes starting at offset 4, so writing IntValue changes what
  /// Level and Element read. If any of them is wider than four bytes, it also overlaps Count.
  /// </summary>
  [FieldOffset(4)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public LevelKind2 Level;
  [FieldOffset(4)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ElementRef Element;
  [FieldOffset(4)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int IntValue;
  [FieldOffset(8)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Count;
}
