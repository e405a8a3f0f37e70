/*
 * Reads a variable-layout record driven by a flags word: each of the low eight bits says whether
 * one value is present, and present values are read in bit order. The first four land in plain
 * fields. The last four are offsets that are added to a base to locate GlyphOffset sub-tables,
 * which are then read. Before reading, reader.d() is set to tableLength if it differs. When
 * restorePosition is set, the reader.d() value from before the sub-tables is put back afterwards.
 */
using System;
internal sealed class CompositeGlyphData : BinaryTableEntry {
private ushort flags;
private long baseOffset;
private bool restorePosition;
private ushort lengthValue;
private ushort arg2;
private ushort scaleXy;
private ushort scaleYx;
private GlyphOffset part1;
private GlyphOffset part2;
private GlyphOffset part3;
private GlyphOffset part4;
internal CompositeGlyphData(ushort flags,long offset,long baseOffset,bool restorePosition)
:base(offset){
// A zero flags word would describe a record with no fields, so it is rejected.
if(flags==0){
throw new ArgumentException("flags = 0.");
}
this.flags=flags;
this.baseOffset=baseOffset;
this.restorePosition=restorePosition;
}
public ushort GetTableLength() {
return this.lengthValue;
}
public ushort Arg2() {
return this.arg2;
}
public ushort ScaleXy() {
return this.scaleXy;
}
public ushort ScaleYx() {
return this.scaleYx;
}
public GlyphOffset Part1() {
return this.part1;
}
public GlyphOffset Part2() {
return this.part2;
}
public GlyphOffset Part3() {
return this.part3;
}
public GlyphOffset Part4() {
return this.part4;
}
public ushort Flags() {
return this.flags;
}
internal override void ReadFrom(TableReader reader) {
if(reader.d()!=this.tableLength){
reader.d(this.tableLength);
}
if((this.flags&1)!=0){
this.lengthValue=reader.kcr();
}
if((this.flags&2)!=0){
this.arg2=reader.kcr();
}
if((this.flags&4)!=0){
this.scaleXy=reader.kcr();
}
if((this.flags&8)!=0){
this.scaleYx=reader.kcr();
}
int offset1=0;
int offset2=0;
int offset3=0;
int offset4=0;
if((this.flags&16)!=0){
offset1=reader.kcr();
}
if((this.flags&32)!=0){
offset2=reader.kcr();
}
if((this.flags&64)!=0){
offset3=reader.kcr();
}
if((this.flags&128)!=0){
offset4=reader.kcr();
}
// When restorePosition is false this is 0, which the check below treats as nothing to put back.
long savedPosition=(this.restorePosition)?reader.d():0L;
// An offset of 0 means that sub-table is absent; otherwise it is relative to baseOffset, so base
// 100 with offset1 20 reads a GlyphOffset at 120.
if(offset1!=0){
this.part1=BinaryTableEntry.ReadTable<GlyphOffset>(new GlyphOffset(this.baseOffset+(long)offset1),reader);
}
if(offset2!=0){
this.part2=BinaryTableEntry.ReadTable<GlyphOffset>(new GlyphOffset(this.baseOffset+(long)offset2),reader);
}
if(offset3!=0){
this.part3=BinaryTableEntry.ReadTable<GlyphOffset>(new GlyphOffset(this.baseOffset+(long)offset3),reader);
}
if(offset4!=0){
this.part4=BinaryTableEntry.ReadTable<GlyphOffset>(new GlyphOffset(this.baseOffset+(long)offset4),reader);
}
if(savedPosition!=0L){
reader.d(savedPosition);
}
}
}
