/*
 * Maps character codes to glyph IDs with the OpenType cmap format 2 layout: 256 keys chosen by the
 * first byte select a subheader, which covers a range of second bytes in one shared glyph ID
 * array. ReadTable must run before GetGlyph.
 */
using System;
using System.Collections;

internal sealed class SegmentedCmapSubtable:CmapSubtable {
  private SubHeader[] subHeaders;
  private ushort[] glyphIds;
  private long arrayStart;
  private int[] subHeaderKeys=new int[256];
  internal SegmentedCmapSubtable(ushort platformId, ushort encodingId, CmapHeader2 header):base(platformId, encodingId, header) {
  }
  internal override void ReadTable(DataReader reader) {
    reader.ihl();
    reader.ihl();
    // Only distinct key values are counted, and that count sizes the subheader array.
    Hashtable distinctKeys=new Hashtable();
    for (int key=0;key<256;key++) {
      subHeaderKeys[key]=reader.ihl();
      distinctKeys[subHeaderKeys[key]]=null;
    }
    subHeaders=new SubHeader[distinctKeys.Count];
    arrayStart=reader.v()-1L;
    long arrayEnd=0L;
    for (int i=0;i<subHeaders.Length;i++) {
      subHeaders[i]=default(SubHeader);
      subHeaders[i].FirstCode=reader.ihl();
      subHeaders[i].EntryCount=reader.ihl();
      subHeaders[i].IdDelta=reader.ihj();
      subHeaders[i].IdRangeOffset=reader.ihl();
      // IdRangeOffset counts from the start of its own word, two bytes back.
      subHeaders[i].Position=reader.d()-2L;
      // Every range's byte span widens arrayStart and arrayEnd, so glyphIds holds the union of all
      // ranges at two bytes per entry.
      long rangeStart=subHeaders[i].Position+subHeaders[i].IdRangeOffset;
      long rangeEnd=rangeStart+subHeaders[i].EntryCount*2;
      if (rangeStart<arrayStart)
        arrayStart=rangeStart;
      if (rangeEnd>arrayEnd)
        arrayEnd=rangeEnd;
    }
    glyphIds=new ushort[(int)((arrayEnd-arrayStart)/2L)];
    reader.d(arrayStart);
    for (long index=0L;index<glyphIds.Length;index++) {
      glyphIds[(int)index]=reader.ihl();
    }
    base.ReadTable(reader);
  }
  public override int GetGlyph(int code) {
    // Codes above 0xFF split into high and low bytes, so 0x8140 gives 0x81 and 0x40; when kov() is
    // false, d((char)code) supplies the bytes instead.
    byte[] bytes=code>0xFF ? new byte[] {(byte)(code>>8), (byte)code} : new byte[] {(byte)code, 0};
    if (!kov())
      bytes=d((char)code);
    byte first=bytes[0];
    int headerIndex;
    byte low;
    if (bytes.Length>1) {
      // Keys hold byte offsets of eight-byte subheaders, so key 16 selects subheader 2; subheader
      // 0 uses the first byte as the whole code.
      headerIndex=subHeaderKeys[first]/8;
      if (headerIndex==0) {
        low=first;
      } else {
        low=bytes[1];
      }
    } else {
      headerIndex=0;
      low=first;
    }
    if (headerIndex>=subHeaders.Length)
      return 0;
    SubHeader subHeader=subHeaders[headerIndex];
    if (subHeader.FirstCode<=low&&low<subHeader.FirstCode+subHeader.EntryCount) {
      // Turns the range's byte address into an index in glyphIds, then adds the low byte's
      // distance from FirstCode.
      long glyphIndex=(subHeader.Position+subHeader.IdRangeOffset-arrayStart)/2L+(low-subHeader.FirstCode);
      if (glyphIndex<0L||glyphIndex>=glyphIds.Length)
        return 0;
      int result=glyphIds[(int)glyphIndex];
      if (result!=0) {
        // A zero result is returned unchanged; others add IdDelta modulo 65536, so 65530 plus 10
        // gives 4.
        result+=subHeader.IdDelta;
        result%=65536;
      }
      return result;
    }
    return 0;
  }
  private struct SubHeader {
    public ushort FirstCode;
    public ushort EntryCount;
    public short IdDelta;
    public ushort IdRangeOffset;
    public long Position;
  }
}
