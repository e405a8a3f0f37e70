/*
 * Value record with a VersionNumber header, a BodyData body and a union of handle shapes. The
 * union places every variant at offset zero, so only one view is meaningful at a time, and which
 * one must be known from other fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

#nullable disable
internal struct ResultBlock
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public VersionNumber Header;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public BodyData Body;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public ResultBlock.ResultUnion Union;

  /// <summary>
  /// All six fields sit at FieldOffset(0), so the union is as large as its largest member, three
  /// pointers. Writing one view overwrites the bytes the others read. On 64-bit, TripleA spans 24
  /// bytes, and setting Single.Value changes only the first 8, leaving TripleA.Second and Third as
  /// they were.
  /// </summary>
  [StructLayout(LayoutKind.Explicit)]
  public struct ResultUnion
  {
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.PrimaryHandle Primary;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.PairHandle Pair;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.TripleHandleA TripleA;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.TripleHandleB TripleB;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.SingleHandle Single;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultBlock.ResultUnion.SecondaryHandle Secondary;

    /// <summary>
    /// SingleHandle, PrimaryHandle and SecondaryHandle share one one-pointer layout, so they alias
    /// exactly. The distinct types only name which view the caller means.
    /// </summary>
    public struct SingleHandle
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Value;
    }

    public struct PrimaryHandle
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Value;
    }

    public struct SecondaryHandle
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Value;
    }

    /// <summary>
    /// TripleHandleA and TripleHandleB have the same three-pointer layout, so reading one right
    /// after writing the other gives back the same values.
    /// </summary>
    public struct TripleHandleA
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr First;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Second;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Third;
    }

    public struct TripleHandleB
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr First;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Second;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Third;
    }

    /// <summary>
    /// PairHandle overlays the first two pointers of both triple views and of the single-pointer
    /// views.
    /// </summary>
    public struct PairHandle
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr First;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IntPtr Second;
    }
  }
}
