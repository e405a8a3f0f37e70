/*
 * Routes binary value and reference payloads to one of two encoders, depending on whether the
 * workbook reports legacy compatibility, and rebuilds byte streams whose matching reference
 * entries must be rewritten into a compact form. The other types are independent of that router.
 * One supplies fixed display strings from a pool, and another opens entries in an archive-backed
 * container. A PNG-style chunk walker keeps a running byte count while a subclass decides how each
 * chunk is handled. An arrow outline is drawn from adjustment values, and a table holds identifier
 * paths built by branching from earlier roots.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
/// <summary>
/// Almost every member asks the workbook for bcwg().IsLegacyCompatibility() on each call and
/// forwards its arguments unchanged: to BytecodeRelocator when it is true, to InstructionCodec
/// otherwise. Callers therefore need no knowledge of the mode, but a workbook whose flag changes
/// between paired calls would mix the two formats. ReadStringValue, ContainsMatchingEntry and
/// RewriteReferences parse bytes here directly, and the last two flag tests are mode-independent.
/// </summary>
internal sealed class PayloadRouter
{
internal static byte[] ToBytes(Workbook3 book, object value)
{
if(!book.bcwg().IsLegacyCompatibility())
{
return InstructionCodec.SerializeValue(value);
}
return BytecodeRelocator.EncodeConstant(value);
}
/// <summary>
/// Returns a string only when the payload holds exactly one item: btxy() must be true, the first
/// btya() value must be 23, and btxy() must be false after the string is read. Any other shape,
/// including an empty payload, yields null. The -1 passed to rqh is the same value
/// RewriteReferences treats as "whole buffer, with trailer".
/// </summary>
internal static string ReadStringValue(byte[] data,Workbook workbook)
{
BinaryReader2 reader=workbook.CreateWriteStrategy();
reader.rqh(data,0,-1);
if(!reader.btxy())
{
return null;
}
if(reader.btya()==23)
{
reader.btxu(1);
string text=reader.rqs(false);
if(!reader.btxy())
{
return text;
}
}
return null;
}
/// <summary>
/// A null buffer returns null before the workbook's mode is consulted, so this call does not touch
/// the workbook for missing data.
/// </summary>
internal static object DecodeValue(Workbook3 book,byte[] data,int offset)
{
if(data==null)
{
return null;
}
if(!book.bcwg().IsLegacyCompatibility())
{
return InstructionCodec.DeserializeValue(data,offset);
}
return BytecodeRelocator.DecodeConstant(data,offset);
}
/// <summary>
/// Read-only pre-scan used by RewriteReferences to avoid rebuilding the buffer when nothing would
/// change. An entry whose btya() is 24 is tested only when the byte after it is 25. Such entries
/// are skipped by 14 when they do not match, and other entries with tag 24 are skipped by 6.
/// </summary>
private static bool ContainsMatchingEntry(byte[] data,int start,int length,Workbook3 book,int firstKey,int secondKey)
{
BinaryReader2 reader=book.bcwg().CreateWriteStrategy();
reader.rqh(data,start,length);
while(reader.btxy())
{
if(reader.btya()==24)
{
if(data[reader.btxr()+1]==25)
{
if(SignatureCodec.IsMatchingEntry(data,reader.btxr(),book,firstKey,secondKey))
{
return true;
}
reader.btxu(14);
}
else
{
reader.btxu(6);
}
}
else if(!reader.btyc())
{
// For tags other than 24, a false btyc() ends the scan early and the method reports no match.
break;
}
}
return false;
}
/// <summary>
/// Copies the stream entry by entry into a new buffer, substituting a freshly encoded record for
/// each entry that SignatureCodec accepts. Entries ReadEntryRange reads relative to rowOrigin and
/// columnOrigin are re-encoded with absolute values. A length of -1 means the caller passed the
/// whole buffer, so a length prefix and the trailing bytes after the body are rebuilt as well.
/// </summary>
internal static byte[] RewriteReferences(byte[] data,int start,int length,Workbook3 book,int firstKey,int secondKey,int rowOrigin,int columnOrigin)
{
// When nothing matches, the input array itself is returned, not a copy, so callers must not assume
// they own a fresh buffer.
if(!ContainsMatchingEntry(data,start,length,book,firstKey,secondKey))
{
return data;
}
bool includeTrailer=length==-1;
bool legacy=book.bcwg().IsLegacyCompatibility();
ByteBuffer5 output=new ByteBuffer5(data.Length);
BinaryReader2 reader=book.bcwg().CreateWriteStrategy();
reader.rqh(data,start,length);
int position=0;
while(reader.btxy())
{
position=reader.btxr();
bool replaced=false;
// The same test as the pre-scan, applied at each entry start; the byte checks come first so the
// codec is only called on candidate entries.
if(data[position]==24&&data[position+1]==25&&SignatureCodec.IsMatchingEntry(data,position,book,firstKey,secondKey))
{
int[] entry=SignatureCodec.ReadEntryRange(book,data,position,rowOrigin,columnOrigin,false);
int fieldStart=3;
// Equal first and last values in both pairs mean a single-cell reference, which uses the shorter
// record and a tag one lower. For example, entry {7, 4, 2, 4, 2, f} is single, and {7, 4, 2, 9, 5,
// f} is a range.
bool singleCell=entry[1]==entry[3]&&entry[2]==entry[4];
byte[] record;
// Legacy records use 32-bit fields for entry[1] and entry[3] and 16-bit fields for entry[2] and
// entry[4]. The sizes are 3 + 4 + 2 = 9 bytes for one cell and 3 + 4 + 4 + 2 + 2 = 15 for a range.
// Bytes 0 to 2 are left for the tag and the two-byte entry[0].
if(book.bcwg().IsLegacyCompatibility())
{
if(singleCell)
{
record=new byte[9];
BinaryFieldCodec.WriteRelative32(record,fieldStart,entry[1],0,true,false);
BinaryFieldCodec.WriteRelativeShort(record,fieldStart+4,entry[2],0,true,false);
}
else
{
record=new byte[15];
BinaryFieldCodec.WriteRelative32(record,fieldStart,entry[1],0,true,false);
BinaryFieldCodec.WriteRelative32(record,fieldStart+4,entry[3],0,true,false);
BinaryFieldCodec.WriteRelativeShort(record,fieldStart+8,entry[2],0,true,false);
BinaryFieldCodec.WriteRelativeShort(record,fieldStart+10,entry[4],0,true,false);
}
}
else if(singleCell)
{
// Non-legacy records store each value in two bytes taken from BitConverter, which are the low two
// bytes on a little-endian machine. The sizes are 3 + 2 + 2 = 7 for one cell and 3 + 4 × 2 = 11
// for a range, with the entry[1] and entry[3] pair written before the entry[2] and entry[4] pair.
record=new byte[7];
Array.Copy(BitConverter.GetBytes(entry[1]),0,record,fieldStart,2);
Array.Copy(BitConverter.GetBytes(entry[2]),0,record,fieldStart+2,2);
}
else
{
record=new byte[11];
Array.Copy(BitConverter.GetBytes(entry[1]),0,record,fieldStart,2);
Array.Copy(BitConverter.GetBytes(entry[3]),0,record,fieldStart+2,2);
Array.Copy(BitConverter.GetBytes(entry[2]),0,record,fieldStart+4,2);
Array.Copy(BitConverter.GetBytes(entry[4]),0,record,fieldStart+6,2);
}
// Bits 0x0400 and 0x0800 of entry[5] choose the tag: 1024 gives 91, 2048 gives 123, and no bits or
// both bits (3072) give 59. For example, entry[5] = 0x0800 on a single cell gives 123 - 1 = 122.
switch(entry[5]&3072)
{
case 1024:
record[0]=91;
break;
case 2048:
record[0]=123;
break;
default:
record[0]=59;
break;
}
if(singleCell)
{
record[0]--;
}
// The low two bytes of entry[0] go into bytes 1 and 2 in both modes, between the tag and the value
// fields.
Array.Copy(BitConverter.GetBytes(entry[0]),0,record,1,2);
output.pwb(record,0,record.Length);
replaced=true;
}
// Advances the reader past the current entry. For a replaced entry, its original bytes are then
// never copied, because the replacement was already written.
if(!reader.btyc())
{
reader.btxn(reader.btxw());
}
// Unchanged entries are copied verbatim from their start up to wherever the reader now stands.
if(!replaced)
{
output.pwb(data,position,reader.btxr()-position);
}
}
// When a bounded slice was given, only the rebuilt body is returned, with no prefix or trailer.
if(!includeTrailer)
{
return output.pwb();
}
int bodyLength=output.pwc();
byte[] result;
int offset=0;
// Legacy layout is a 4-byte body length, the body, then the original 4-byte trailer length plus
// that many trailer bytes. For example, a 10-byte body with a 6-byte trailer gives 4 + 10 + 4 + 6
// = 24 bytes.
if(legacy)
{
int trailerLength=BitConverter.ToInt32(data,reader.btxr());
result=new byte[bodyLength+8+trailerLength];
Array.Copy(BitConverter.GetBytes(bodyLength),0,result,offset,4);
offset+=4;
Array.Copy(output.pvz,0,result,offset,bodyLength);
offset+=bodyLength;
Array.Copy(data,reader.btxr(),result,offset,trailerLength+4);
}
else
{
// Non-legacy layout is a 2-byte body length, the body, then every remaining input byte. For
// example, a 10-byte body followed by 5 bytes gives 2 + 10 + 5 = 17 bytes.
int trailerLength=data.Length-reader.btxr();
result=new byte[bodyLength+2+trailerLength];
Array.Copy(BitConverter.GetBytes(bodyLength),0,result,offset,2);
offset+=2;
Array.Copy(output.pvz,0,result,offset,bodyLength);
offset+=bodyLength;
Array.Copy(data,reader.btxr(),result,offset,trailerLength);
}
return result;
}
internal static byte[] DecodeRange(byte[] data,int offset,int length,Worksheet3 sheet)
{
if(!sheet.workbook.bcwg().IsLegacyCompatibility())
{
return InstructionCodec.CopyRemappedRecords(data,offset,length,sheet);
}
return BytecodeRelocator.InjectPatchSites(data,offset,length,sheet);
}
/// <summary>
/// The six integers, the slice and the CopyContext are passed through in the same order to
/// whichever codec matches the mode; the order must match both callees' signatures.
/// </summary>
internal static void WriteBlock(Workbook3 book,int first,int second,int third,int fourth,int fifth,int sixth,byte[] data,int offset,int length,CopyContext context)
{
if(book.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ShiftNestedOffsets(first,second,third,fourth,fifth,sixth,data,offset,length,context);
}
else
{
InstructionCodec.ApplyRangeDelta(first,second,third,fourth,fifth,sixth,data,offset,length,context);
}
}
internal static void WriteRecord(Worksheet3 sheet,bool flag,int first,int second,int third,int fourth,int fifth,int sixth,byte[] data)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.RelocateBranchTargets(sheet,flag,first,second,third,fourth,fifth,sixth,data);
}
else
{
InstructionCodec.AdjustOperandsInPlace(sheet,flag,first,second,third,fourth,fifth,sixth,data);
}
}
/// <summary>
/// Passes the buffer by reference to the codec, so the callee may reallocate the array it works on.
/// </summary>
internal static void WriteRecordRef(Worksheet3 sheet,bool flag,int first,int second,int third,int fourth,int fifth,int sixth,int seventh,int eighth,int ninth,int tenth,byte[] data)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.RelocateBranchTargetsWithRanges(sheet,flag,first,second,third,fourth,fifth,sixth,seventh,eighth,ninth,tenth,ref data);
}
else
{
InstructionCodec.RelocateRecordsInto(sheet,flag,first,second,third,fourth,fifth,sixth,seventh,eighth,ninth,tenth,ref data);
}
}
internal static void WriteRecordAlt(Worksheet3 sheet,bool flag,int first,int second,int third,int fourth,int fifth,int sixth,byte[] data)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.RestoreBranchTargets(sheet,flag,first,second,third,fourth,fifth,sixth,data);
}
else
{
InstructionCodec.ShiftByteOperands(sheet,flag,first,second,third,fourth,fifth,sixth,data);
}
}
/// <summary>
/// Reads the mode through sheet.aihd().bcwg(), unlike the Worksheet3 overloads, which go through
/// sheet.workbook.
/// </summary>
internal static bool ProcessEntry(int first,int second,byte[] data,int offset,int length,int third,int fourth,int fifth,Worksheet2 sheet,bool flag,System.Collections.Hashtable table)
{
if(!sheet.aihd().bcwg().IsLegacyCompatibility())
{
return InstructionCodec.ContainsMarkedTarget(first,second,data,offset,length,third,fourth,fifth,sheet,flag,table);
}
return BytecodeRelocator.TargetsLocation(first,second,data,offset,length,third,fourth,fifth,sheet,flag,table);
}
internal static bool ValidateTables(byte[] data,int offset,int length,Workbook3 book,System.Collections.Hashtable firstTable,System.Collections.Hashtable secondTable)
{
if(!book.bcwg().IsLegacyCompatibility())
{
return InstructionCodec.ReferencesFlaggedLabel(data,offset,length,book,firstTable,secondTable);
}
return BytecodeRelocator.HasLiveReference(data,offset,length,book,firstTable,secondTable);
}
internal static void WriteTable(byte[] data,int offset,int length,System.Collections.Hashtable table,Workbook3 book)
{
if(book.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.MarkReferencedLabels(data,offset,length,table,book);
}
else
{
InstructionCodec.FlagReferencedLabels(data,offset,length,table,book);
}
}
internal static void WriteTableAlt(byte[] data,int offset,int length,System.Collections.Hashtable table,Workbook3 book)
{
if(book.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.RemapLabelIndices(data,offset,length,table,book);
}
else
{
InstructionCodec.ShiftFlaggedLabels(data,offset,length,table,book);
}
}
internal static void WriteSegment(byte[] data,int offset,int length,int first,int second,Workbook3 book)
{
if(book.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ClearShortFormFlags(data,offset,length,first,second);
}
else
{
InstructionCodec.ShiftRowOffsets(data,offset,length,first,second);
}
}
/// <summary>
/// Maps each shift kind to one wrapper: Contract to WriteHeaderRecordAlt, Shrink to
/// WriteRecordDeferred, Clamp to WriteRecordWithRange and Expand to WriteHeaderRecord. None and any
/// unlisted value do nothing. Only Clamp uses the four trailing integers.
/// </summary>
internal static void DispatchByKind(CellRange6 range,int index,ShiftKind kind,Worksheet3 sheet,bool flag,byte[] data,int offset,int length,int first,int second,int third,int fourth)
{
switch(kind)
{
default:
return;
case ShiftKind.Contract:
WriteHeaderRecordAlt(range,index,sheet,flag,data,offset,length);
return;
case ShiftKind.Shrink:
WriteRecordDeferred(range,index,sheet,flag,data,offset,length);
return;
case ShiftKind.Clamp:
WriteRecordWithRange(range,index,sheet,flag,data,offset,length,first,second,third,fourth);
return;
case ShiftKind.Expand:
WriteHeaderRecord(range,index,sheet,flag,data,offset,length);
return;
case ShiftKind.None:
return;
}
}
internal static void WriteHeaderRecord(CellRange6 range,int index,Worksheet3 sheet,bool flag,byte[] data,int offset,int length)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ShiftRangeStarts(range,index,sheet,flag,data,offset,length);
}
else
{
InstructionCodec.ExpandRangeOperands(range,index,sheet,flag,data,offset,length);
}
}
internal static void WriteHeaderRecordAlt(CellRange6 range,int index,Worksheet3 sheet,bool flag,byte[] data,int offset,int length)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ShiftRangeEnds(range,index,sheet,flag,data,offset,length);
}
else
{
InstructionCodec.ContractRangeOperands(range,index,sheet,flag,data,offset,length);
}
}
internal static void WriteRecordWithRange(CellRange6 range,int index,Worksheet3 sheet,bool flag,byte[] data,int offset,int length,int first,int second,int third,int fourth)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.bxwu(range,index,sheet,flag,data,offset,length,first,second,third,fourth);
}
else
{
InstructionCodec.ClampRangeOperands(range,index,sheet,flag,data,offset,length,first,second,third,fourth);
}
}
internal static void WriteRecordDeferred(CellRange6 range,int index,Worksheet3 sheet,bool flag,byte[] data,int offset,int length)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ShiftRangeEndsByDelta(range,index,sheet,flag,data,offset,length);
}
else
{
InstructionCodec.ShrinkRangeOperands(range,index,sheet,flag,data,offset,length);
}
}
/// <summary>
/// Not reached from DispatchByKind; it is the only wrapper here that forwards a count alongside the
/// range and index.
/// </summary>
internal static void WriteRecordSimple(CellRange6 range,int index,int count,Worksheet3 sheet,bool flag,byte[] data,int offset,int length)
{
if(sheet.workbook.bcwg().IsLegacyCompatibility())
{
BytecodeRelocator.ShiftEnclosingRanges(range,index,count,sheet,flag,data,offset,length);
}
else
{
InstructionCodec.RebaseRangeRecords(range,index,count,sheet,flag,data,offset,length);
}
}
internal static byte[] EncodeRecord(Worksheet3 sheet,bool flag,int first,int second,bool secondFlag,int third,bool thirdFlag,int fourth,int fifth,int sixth,byte[] data)
{
if(!sheet.workbook.bcwg().IsLegacyCompatibility())
{
return InstructionCodec.InsertPaddingRecords(sheet,flag,first,second,secondFlag,third,thirdFlag,fourth,fifth,sixth,data);
}
return BytecodeRelocator.RewriteMethodBody(sheet,flag,first,second,secondFlag,third,thirdFlag,fourth,fifth,sixth,data);
}
/// <summary>
/// Tests bit 7 (0x80). HasSecondFlag tests bit 6 (0x40), so 0xC0 sets both and 0x40 sets only the
/// second.
/// </summary>
internal static bool HasHighFlag(byte value)
{
return (value&0x80)!=0;
}
internal static bool HasSecondFlag(byte value)
{
return (value&0x40)!=0;
}
}
/// <summary>
/// Each override returns the pooled string stored under its own fixed key, so the text lives in
/// StringPool and not in this class.
/// </summary>
internal sealed class ContentNameOverrides : Constants2
{
[System.Runtime.CompilerServices.SpecialName]
internal override string TitleText()
{
return StringPool.Lookup(-188086631);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string SubtitleText()
{
return StringPool.Lookup(-188081830);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string CaptionText()
{
return StringPool.Lookup(-188081893);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string FooterText()
{
return StringPool.Lookup(-188081702);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string HeaderText()
{
return StringPool.Lookup(-188081768);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string LabelText()
{
return StringPool.Lookup(-188082092);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string HintText()
{
return StringPool.Lookup(-188082172);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string TooltipText()
{
return StringPool.Lookup(-188081926);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string ErrorText()
{
return StringPool.Lookup(-188081995);
}
[System.Runtime.CompilerServices.SpecialName]
internal override string SummaryText()
{
return StringPool.Lookup(-188081297);
}
}
/// <summary>
/// Pairs a container reader with an ArchiveStore. Root creation and entry bytes are both served
/// from the store.
/// </summary>
internal sealed class ArchiveEntryReader : EntryReaderBase
{
private readonly ArchiveStore store;
/// <summary>
/// The certificate supplies both parts of the ContainerReader. It is then passed to axfi twice,
/// once itself and once as its bvdc() value, which the byte-array constructor does not do.
/// </summary>
public ArchiveEntryReader(CertificateData certificate,ArchiveStore archiveStore):base(new ContainerReader(certificate.bvcm(),new Header(certificate.bvcl())))
{
store=archiveStore;
axfi(certificate);
axfi(certificate.bvdc());
}
public ArchiveEntryReader(byte[] data,ArchiveStore archiveStore):base(data)
{
store=archiveStore;
}
/// <summary>
/// The store's mcg() result is cast to Algorithm, so an object of another type fails here with an
/// InvalidCastException.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
protected override Algorithm CreateRoot()
{
return (Algorithm)store.mcg();
}
/// <summary>
/// Looks up the entry in the store by the key's bytes and returns that entry's aogi() data.
/// </summary>
protected override byte[] LoadEntryBytes(KeyBytes key)
{
return store.mch(key.GetKey()).aogi();
}
}
/// <summary>
/// Walks a PNG-style stream: it checks the eight-byte PNG signature, then reads one eight-byte
/// chunk header at a time and lets the subclass handle each chunk. The running total of bytes
/// covered is exposed through GetConsumedLength.
/// </summary>
internal abstract class PngChunkReader
{
protected System.IO.Stream BaseStream;
/// <summary>
/// Counts the signature as 8 and each chunk as 8 + length + 4. For example, a chunk whose length
/// field is 13 adds 25.
/// </summary>
private int consumedLength;
/// <summary>
/// Called once per chunk header, while HeaderBuffer holds that header. The loop reads the next
/// header from wherever the override leaves the stream, so the override must consume or skip the
/// chunk's data and the four bytes after it, for example with SkipChunkData.
/// </summary>
[ToggleAttribute(true)]
protected abstract bool HasMoreChunks();
/// <summary>
/// Reused for both the signature and every chunk header. Bytes 0 to 3 are the big-endian length and
/// bytes 4 to 7 the chunk type.
/// </summary>
protected byte[] HeaderBuffer=new byte[8];
public PngChunkReader()
{
}
[ToggleAttribute(true)]
public virtual void ReadChunks(System.IO.Stream stream)
{
BaseStream=stream;
int read=0;
read=BaseStream.Read(HeaderBuffer,0,HeaderBuffer.Length);
// A stream shorter than the signature, or one that fails the byte comparison, returns silently
// with nothing consumed and no chunk handled.
if(read<8)
{
return;
}
if(HeaderBuffer[0]!=137||HeaderBuffer[1]!=80||HeaderBuffer[2]!=78||HeaderBuffer[3]!=71||HeaderBuffer[4]!=13||HeaderBuffer[5]!=10||HeaderBuffer[6]!=26||HeaderBuffer[7]!=10)
{
return;
}
consumedLength+=8;
bool more;
do
{
// A short read ends the walk quietly, so a truncated header is never passed to HasMoreChunks.
read=BaseStream.Read(HeaderBuffer,0,HeaderBuffer.Length);
if(read<=0)
{
return;
}
if(read<8)
{
return;
}
// The length is added only after HasMoreChunks returns, so while the override runs,
// GetConsumedLength still excludes the current chunk.
int chunkLength=8+ReadChunkLength()+4;
more=HasMoreChunks();
consumedLength+=chunkLength;
}
while(more);
}
protected int GetConsumedLength()
{
return consumedLength;
}
protected string GetChunkType()
{
System.Text.Encoding encoding=System.Text.Encoding.ASCII;
return encoding.GetString(HeaderBuffer,4,4);
}
/// <summary>
/// Builds the length from bytes 0 to 3, most significant first. For example, bytes 0, 0, 1, 2 give
/// 256 + 2 = 258. A first byte of 128 or more gives a negative int, because the shift lands in the
/// sign bit.
/// </summary>
protected int ReadChunkLength()
{
int length=0;
int index=0;
while(index<4)
{
// Subtraction binds tighter than the shift, so the shifts are 24, 16, 8 and 0 for index 0 to 3.
length+=(HeaderBuffer[index]&255)<<24-index*8;
index++;
}
return length;
}
/// <summary>
/// Skips the chunk's data plus the four bytes that follow it, leaving the stream at the next chunk
/// header.
/// </summary>
protected void SkipChunkData()
{
int length=ReadChunkLength()+4;
SkipBytes(length);
}
/// <summary>
/// Seeks forward from the current position, subtracts the position Seek returns from the remaining
/// count, and stops if Seek returns zero or less.
/// </summary>
protected void SkipBytes(long count)
{
long position;
while(count>0L)
{
position=BaseStream.Seek(count,System.IO.SeekOrigin.Current);
if(position<=0L)
{
return;
}
count-=position;
}
}
}
/// <summary>
/// Builds a block-arrow outline inside bounds, offset by birj and birk. The shaft width and length
/// come from shape adjustments expressed in units of 21600, or from fixed fractions when an
/// adjustment is absent.
/// </summary>
internal sealed class ArrowShapeGeometry2 : ShapeBase2
{
internal override System.Drawing.Drawing2D.GraphicsPath BuildPath(RectangleF bounds)
{
float shaftWidth=1f;
float shaftLength=1f;
PointF[] points=new PointF[7];
System.Drawing.Drawing2D.GraphicsPath path=new System.Drawing.Drawing2D.GraphicsPath();
// The adjustment count selects how sizes are computed: one value, two values, or none or more than
// two, which falls back to fixed fractions.
int selector=RenderContext.rkv.amgj.Count;
if(selector==1)
{
// With one adjustment, an aygn() of 327 makes its value set the shaft length and leaves the width
// at its fixed fraction. Any other aygn() makes the value set the width instead.
if(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn()==327)
{
// The value is a fraction of 21600 measured off the height. For example, a value of 5400 with a
// height of 200 gives 200 - 0.25 × 200 = 150.
shaftLength=bounds.Height-System.Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm())/21600f*bounds.Height;
shaftWidth=bounds.Width-2f*(bounds.Width*.24685185f);
}
else
{
// The value is removed from both sides of the width. For example, a value of 5400 with a width of
// 100 gives 100 - 2 × 0.25 × 100 = 50.
shaftWidth=bounds.Width-2f*(System.Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm())/21600f)*bounds.Width;
shaftLength=bounds.Height-bounds.Height*.24615741f;
}
}
else if(selector==2)
{
// With two adjustments, the second sets the shaft width and the first sets the shaft length, using
// the same formulas as the one-value case.
shaftWidth=bounds.Width-2f*(System.Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm())/21600f)*bounds.Width;
shaftLength=bounds.Height-System.Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm())/21600f*bounds.Height;
}
else
{
shaftLength=bounds.Height-bounds.Height*.24615741f;
shaftWidth=bounds.Width-2f*(bounds.Width*.24685185f);
}
// A shaft with no width that spans the full height becomes an open three-segment figure: across
// the top edge and down the centre line to the bottom.
if(shaftWidth<=0f&&shaftLength==bounds.Height)
{
points[0]=new PointF(birj,birk);
points[1]=new PointF((birj+bounds.Width/2f),birk);
points[2]=new PointF((birj+bounds.Width),birk);
points[3]=new PointF((birj+bounds.Width/2f),(bounds.Height+birk));
path.AddLine(points[0],points[1]);
path.AddLine(points[1],points[2]);
path.AddLine(points[1],points[3]);
return path;
}
// With no shaft width and no shaft length left, only a closed triangle is drawn, with its apex at
// the top centre and its base along the bottom edge.
if(shaftWidth<=0f&&shaftLength<=0f)
{
points[0]=new PointF((birj+bounds.Width/2f),birk);
points[1]=new PointF((birj+bounds.Width),(bounds.Height+birk));
points[2]=new PointF(birj,(bounds.Height+birk));
path.AddLine(points[0],points[1]);
path.AddLine(points[1],points[2]);
path.AddLine(points[2],points[0]);
return path;
}
// The selector is reused for direction. Cases 1 and 4 produce the same outline, and so do cases 2
// and 3. Any other value leaves all seven points at the origin, so the path collapses to a point.
selector=RenderContext.rki;
switch(selector)
{
// The head sits at the top, with its tip at the top centre and its base at height minus shaft
// length. The shaft is centred horizontally and runs to the bottom edge.
case 1:
points[0]=new PointF(birj,(bounds.Height-shaftLength+birk));
points[1]=new PointF((bounds.Width/2f+birj),birk);
points[2]=new PointF((bounds.Width+birj),(bounds.Height-shaftLength+birk));
points[3]=new PointF(((bounds.Width-shaftWidth)/2f+shaftWidth+birj),(bounds.Height-shaftLength+birk));
points[4]=new PointF(((bounds.Width-shaftWidth)/2f+shaftWidth+birj),(bounds.Height+birk));
points[5]=new PointF(((bounds.Width-shaftWidth)/2f+birj),(bounds.Height+birk));
points[6]=new PointF(((bounds.Width-shaftWidth)/2f+birj),(bounds.Height-shaftLength+birk));
break;
// The shaft starts at the top edge and runs down to the shaft length. The head then widens to the
// full width and ends at a tip at the bottom centre.
case 2:
points[0]=new PointF((birj+(bounds.Width-shaftWidth)/2f),birk);
points[1]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),birk);
points[2]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),(shaftLength+birk));
points[3]=new PointF((birj+bounds.Width),(shaftLength+birk));
points[4]=new PointF((birj+bounds.Width/2f),(bounds.Height+birk));
points[5]=new PointF(birj,(shaftLength+birk));
points[6]=new PointF((birj+(bounds.Width-shaftWidth)/2f),(shaftLength+birk));
break;
case 3:
points[0]=new PointF((birj+(bounds.Width-shaftWidth)/2f),birk);
points[1]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),birk);
points[2]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),(shaftLength+birk));
points[3]=new PointF((birj+bounds.Width),(shaftLength+birk));
points[4]=new PointF((birj+bounds.Width/2f),(bounds.Height+birk));
points[5]=new PointF(birj,(shaftLength+birk));
points[6]=new PointF((birj+(bounds.Width-shaftWidth)/2f),(shaftLength+birk));
break;
case 4:
points[0]=new PointF(birj,(bounds.Height-shaftLength+birk));
points[1]=new PointF((birj+bounds.Width/2f),birk);
points[2]=new PointF((birj+bounds.Width),(bounds.Height-shaftLength+birk));
points[3]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),(bounds.Height-shaftLength+birk));
points[4]=new PointF((birj+(bounds.Width-shaftWidth)/2f+shaftWidth),(bounds.Height+birk));
points[5]=new PointF((birj+(bounds.Width-shaftWidth)/2f),(bounds.Height+birk));
points[6]=new PointF((birj+(bounds.Width-shaftWidth)/2f),(bounds.Height-shaftLength+birk));
break;
}
// The seven points are joined in order and closed, giving the three head vertices and four shaft
// corners as one polygon.
path.AddLine(points[0],points[1]);
path.AddLine(points[1],points[2]);
path.AddLine(points[2],points[3]);
path.AddLine(points[3],points[4]);
path.AddLine(points[4],points[5]);
path.AddLine(points[5],points[6]);
path.AddLine(points[6],points[0]);
path.CloseFigure();
path.CloseFigure();
return path;
}
}
/// <summary>
/// Fixed identifier paths built at type load. Each child is created by Branch on an earlier field,
/// and the same pooled segment can occur under several parents.
/// </summary>
internal abstract class PropertyPathTable
{
/// <summary>
/// C# runs static field initializers in the order they appear. Every Branch call must therefore
/// reference a field declared above it, or it would find null.
/// </summary>
public static readonly ObjectIdentifier PathRoot=new ObjectIdentifier(StringPool.Lookup(-188312585));
public static readonly ObjectIdentifier PathRootOne=PathRoot.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootOneOne=PathRootOne.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootOneTwo=PathRootOne.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier PathRootOneTwoOne=PathRootOneTwo.Branch(StringPool.Lookup(-187814053));
public static readonly ObjectIdentifier PathRootOneTwoTwo=PathRootOneTwo.Branch(StringPool.Lookup(-188312637));
public static readonly ObjectIdentifier PathRootOneTwoThree=PathRootOneTwo.Branch(StringPool.Lookup(-188312619));
public static readonly ObjectIdentifier PathRootTwo=PathRoot.Branch(StringPool.Lookup(-187771486));
public static readonly ObjectIdentifier PathRootTwoOne=PathRootTwo.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootThree=PathRoot.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier PathRootThreeOne=PathRootThree.Branch(StringPool.Lookup(-187720485));
/// <summary>
/// Declared after PathRootThree but branched from PathRootTwo. Only declaration order matters for
/// initialization, not the numbering in the names.
/// </summary>
public static readonly ObjectIdentifier PathRootTwoTwo=PathRootTwo.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier PathRootTwoTwoOne=PathRootTwoTwo.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootTwoTwoTwo=PathRootTwoTwo.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier PathRootTwoTwoThree=PathRootTwoTwo.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier PathRootTwoTwoFour=PathRootTwoTwo.Branch(StringPool.Lookup(-187771486));
public static readonly ObjectIdentifier PathRootFour=PathRoot.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier PathRootFourOne=PathRootFour.Branch(StringPool.Lookup(-187721598));
public static readonly ObjectIdentifier PathRootFourOneOne=PathRootFourOne.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootFourOneTwo=PathRootFourOne.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier PathRootFourOneThree=PathRootFourOne.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier PathRootFourOneFour=PathRootFourOne.Branch(StringPool.Lookup(-187771486));
public static readonly ObjectIdentifier PathRootFourOneFive=PathRootFourOne.Branch(StringPool.Lookup(-187771478));
public static readonly ObjectIdentifier PathRootFourOneSix=PathRootFourOne.Branch(StringPool.Lookup(-187769318));
public static readonly ObjectIdentifier PathRootFourOneSeven=PathRootFourOne.Branch(StringPool.Lookup(-187771470));
public static readonly ObjectIdentifier PathRootFourOneEight=PathRootFourOne.Branch(StringPool.Lookup(-187769118));
public static readonly ObjectIdentifier PathRootFourOneNine=PathRootFourOne.Branch(StringPool.Lookup(-187769110));
public static readonly ObjectIdentifier PathRootFourOneTen=PathRootFourOne.Branch(StringPool.Lookup(-187769102));
public static readonly ObjectIdentifier PathRootFourOneEleven=PathRootFourOne.Branch(StringPool.Lookup(-187771462));
public static readonly ObjectIdentifier PathRootFourOneTwelve=PathRootFourOne.Branch(StringPool.Lookup(-187769147));
public static readonly ObjectIdentifier PathRootFourOneThirteen=PathRootFourOne.Branch(StringPool.Lookup(-187944129));
public static readonly ObjectIdentifier PathRootFourOneFourteen=PathRootFourOne.Branch(StringPool.Lookup(-187769140));
public static readonly ObjectIdentifier PathRootFourOneFifteen=PathRootFourOne.Branch(StringPool.Lookup(-188350104));
public static readonly ObjectIdentifier PathRootFourOneSixteen=PathRootFourOne.Branch(StringPool.Lookup(-187769129));
public static readonly ObjectIdentifier PathRootFourOneSeventeen=PathRootFourOne.Branch(StringPool.Lookup(-188350093));
public static readonly ObjectIdentifier PathRootFourOneEighteen=PathRootFourOne.Branch(StringPool.Lookup(-187769122));
public static readonly ObjectIdentifier PathRootFourOneNineteen=PathRootFourOne.Branch(StringPool.Lookup(-188341715));
public static readonly ObjectIdentifier PathRootFourOneTwenty=PathRootFourOne.Branch(StringPool.Lookup(-187769183));
public static readonly ObjectIdentifier PathRootFourTwo=PathRootFour.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootFourTwoOne=PathRootFourTwo.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier PathRootFourTwoTwo=PathRootFourTwo.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier PathRootFourTwoThree=PathRootFourTwo.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier PathRootFourTwoFour=PathRootFourTwo.Branch(StringPool.Lookup(-187771486));
public static readonly ObjectIdentifier PathRootFourTwoFive=PathRootFourTwo.Branch(StringPool.Lookup(-187771478));
public static readonly ObjectIdentifier PathRootFourTwoSix=PathRootFourTwo.Branch(StringPool.Lookup(-187769318));
public static readonly ObjectIdentifier PathRootFourTwoSeven=PathRootFourTwo.Branch(StringPool.Lookup(-187771470));
/// <summary>
/// The second, third, fourth and fifth roots are independent paths built from their own pooled
/// strings, not branches of PathRoot.
/// </summary>
public static readonly ObjectIdentifier SecondPathRoot=new ObjectIdentifier(StringPool.Lookup(-188312609));
public static readonly ObjectIdentifier ThirdPathRoot=new ObjectIdentifier(StringPool.Lookup(-188312649));
public static readonly ObjectIdentifier FourthPathRoot=new ObjectIdentifier(StringPool.Lookup(-188312689));
public static readonly ObjectIdentifier FourthPathRootOne=FourthPathRoot.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier FourthPathRootTwo=FourthPathRoot.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier FourthPathRootThree=FourthPathRoot.Branch(StringPool.Lookup(-187769129));
public static readonly ObjectIdentifier FifthPathRoot=new ObjectIdentifier(StringPool.Lookup(-188312991));
public static readonly ObjectIdentifier FifthPathRootOne=FifthPathRoot.Branch(StringPool.Lookup(-188222003));
public static readonly ObjectIdentifier FifthPathRootTwo=FifthPathRoot.Branch(StringPool.Lookup(-188221991));
public static readonly ObjectIdentifier FifthPathRootTwoOne=FifthPathRootTwo.Branch(StringPool.Lookup(-187720485));
public static readonly ObjectIdentifier FifthPathRootTwoTwo=FifthPathRootTwo.Branch(StringPool.Lookup(-187711090));
public static readonly ObjectIdentifier FifthPathRootTwoThree=FifthPathRootTwo.Branch(StringPool.Lookup(-187771430));
public static readonly ObjectIdentifier FifthPathRootTwoFour=FifthPathRootTwo.Branch(StringPool.Lookup(-187771486));
public static readonly ObjectIdentifier FifthPathRootTwoFive=FifthPathRootTwo.Branch(StringPool.Lookup(-187771478));
public static readonly ObjectIdentifier FifthPathRootTwoSix=FifthPathRootTwo.Branch(StringPool.Lookup(-187769318));
public static readonly ObjectIdentifier FifthPathRootTwoSeven=FifthPathRootTwo.Branch(StringPool.Lookup(-187771470));
public static readonly ObjectIdentifier FifthPathRootTwoEight=FifthPathRootTwo.Branch(StringPool.Lookup(-187769118));
}
