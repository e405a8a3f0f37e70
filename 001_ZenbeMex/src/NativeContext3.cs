/*
 * Holds an index and three raw pointers, and hands each pointer back cast to its native struct
 * type. The constructor reads Glyph from the first metrics block, so MetaPointer must point at
 * readable memory when the object is built. GetCount reads X from that same block.
 */
using System;

internal sealed class NativeContext3 {
 public int Index;
 public IntPtr HeaderPointer, MetaPointer, StylePointer;
 public NativeGlyphInfo Link;
 /// <summary>
 /// The parameters come in header, style, meta order, which differs from the field declaration
 /// order.
 /// </summary>
 public unsafe NativeContext3(int index, IntPtr headerPointer, IntPtr stylePointer, IntPtr metaPointer) {
  this.Index = index;
  this.HeaderPointer = headerPointer;
  this.StylePointer = stylePointer;
  this.MetaPointer = metaPointer;
  this.Link = this.GetMeta()[0].Glyph;
 }

 public unsafe NativeTableState* GetHeader() {
  return ((NativeTableState*)this.HeaderPointer);
 }

 public unsafe NativeMetricsBlock* GetMeta() {
  return ((NativeMetricsBlock*)this.MetaPointer);
 }

 public unsafe NativeIndexSet* GetStyle() {
  return ((NativeIndexSet*)this.StylePointer);
 }

 public unsafe int GetCount() {
  // Only MetaPointer is checked here; the fields are public, so it can be cleared after
  // construction.
  if (this.MetaPointer == IntPtr.Zero) {
   throw new InvalidOperationException();
  }
  return this.GetMeta()[0].X;
 }
}
