/*
 * Holds an integer width and height as a plain value record.
 */
using System.Diagnostics;

#nullable disable
internal struct SizeInfo3
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Width;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Height;
}
