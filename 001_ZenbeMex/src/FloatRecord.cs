/*
 * Value type that groups four float fields, with a FloatSize value placed between the second and
 * third float. It has no methods.
 */
using System.Diagnostics;

internal struct FloatRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal float FirstValue;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal float SecondValue;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal FloatSize Size;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal float ThirdValue;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal float FourthValue;
}
