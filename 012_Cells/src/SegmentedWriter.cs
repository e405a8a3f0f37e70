/*
 * Builds a record of kind 2152 whose payload is a 27-byte header, four 16-bit values per selected
 * range and a 4-byte tail. When a segment's 8224 bytes run out, the rest spills into dqr
 * continuation records. WriteSegments fills the segments through WriteValue, and Write emits the
 * first segment followed by each continuation.
 */
using System;
using System.Collections.Generic;
internal sealed class SegmentedWriter : PayloadRecord {
 byte[] firstPayload;
 int offset;
 int remaining;
 List<dqr> continuations;
 internal SegmentedWriter() {
  SetKind((short)2152);
 }
 internal void WriteSegments(SelectionState3 selection) {
  var rangeCount=selection.aobz.Count;
  // 31 fixed bytes plus 8 per range, so 3 ranges need 55 bytes. offset and continuations aren't
  // reset, so this runs once per instance.
  remaining=rangeCount*8+31;
  SetSize((short)Math.Min(this.remaining, 8224));
  if(GetSize()>8224) {
   SetSize((short)8224);
  }
  remaining-=GetSize();
  payload=new byte[(int)GetSize()];
  firstPayload=payload;
  payload[offset]=104;
  this.payload[offset+1]=8;
  offset+=12;
  payload[offset]=3;
  offset+=7;
  // Copies the count's two low bytes in machine byte order, so counts above 65535 are cut.
  Array.Copy(System.BitConverter.GetBytes(rangeCount), 0, this.payload, offset, 2);
  offset+=2;
  payload[offset]=4;
  offset+=6;
  for(var i=0;i<rangeCount;i++) {
   var range=(CellRange6)selection.aobz[i];
   WriteValue(range.bhlw);
   WriteValue(range.bhlx);
   WriteValue(range.bhly);
   WriteValue(range.bhlz);
  }
  Array.Copy(System.BitConverter.GetBytes(selection.aoca), 0, this.payload, offset, 2);
  offset+=4;
  // Restores the first buffer so base.Write sends the first segment; the tail may have landed in a
  // continuation.
  payload=firstPayload;
 }
 void WriteValue(int value) {
  dqr continuation;
  int size;
  if(offset+2>8224) {
   // With only one byte left at 8223, the value is split: the low byte goes here and the high byte
   // becomes the first data byte of the continuation.
   var split=offset==8223;
   if(split) {
    payload[offset]=(byte)value;
   }
   continuation=new dqr();
   if(continuations==null) {
    var list = new List<dqr>();
    continuations=list;
   }
   continuations.Add(continuation);
   remaining+=4;
   size=remaining;
   if(size>8224) {
    size=8224;
   }
   continuation.SetSize((short)size);
   remaining-=size;
   var buffer=new byte[size];
   continuation.SetPayload(buffer);
   payload=buffer;
   offset=0;
   payload[offset]=18;
   payload[offset+1]=8;
   offset+=4;
   if(split) {
    payload[offset]=(byte)(value>>8);
    offset++;
   }
   return;
  }
  payload[offset]=(byte)value;
  payload[offset+1]=(byte)(value>>8);
  offset+=2;
 }
 internal override void Write(ByteSink2 sink) {
  base.Write(sink);
  if(continuations!=null) {
   foreach (dqr continuation in continuations) {
    continuation.Write(sink);
   }
  }
 }
}
