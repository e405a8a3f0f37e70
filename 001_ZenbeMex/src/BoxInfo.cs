/*
 * Mutable value record holding identity, range and placement fields for one item. Every field is
 * hidden from the debugger's variable view, so values show only through code or a raw memory view.
 */
using System.Diagnostics;

#nullable disable
internal struct BoxInfo
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Id;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public FileTimeValue Left;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public FileTimeValue Right;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Anchor Parent;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public Alignment3 Kind;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Depth;
  /// <summary>
  /// Start and End are unsigned, so a range can never go negative, and nothing here checks that End
  /// is not below Start.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint Start;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public uint End;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Order;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public short Tag;
}
