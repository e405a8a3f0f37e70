/*
 * Collects several unrelated helpers. The largest is a zip writer that emits the central
 * directory, then an optional zip64 end record and locator, then the end-of-central-directory
 * record, in that order. The others are a cipher feedback mode that wraps a block transform, and a
 * snapshot that saves cell values under a block of tab-and-newline text so they can be put back.
 * Also here are a builder for capsule-shaped paths, a reference holding either a key or query
 * options, a two-level sort key, and small settings and fill-format holders that keep their data
 * in base-class fields.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
internal sealed class StyleNode : ValueHolderBase {
  private hju descriptor;
  [TrackedAttribute]
  private StyleNode parent;
  /// <summary>
  /// Starts at DataType value 6 until SetMode changes it; Clone carries it over.
  /// </summary>
  private DataType mode = (DataType)6;
  /// <summary>
  /// New nodes always start visible, unlocked, not read-only and with an empty caption, whatever
  /// the parent's state.
  /// </summary>
  internal StyleNode(StyleNode a, object b) {
    parent=a;
    currentValue=b;
    descriptor=new hju(this);
    isVisible=true;
    caption=string.Empty;
    SetLocked(false);
    SetReadOnly(false);
  }
  public override IItemList GetDescriptor() { return descriptor;
  }
  public ValueHolderBase GetParent2() { return parent;
  }
  public DataType GetMode() { return mode;
  }
  public void SetMode(DataType a) {
mode=a;
  }
  /// <summary>
  /// The copy shares the same parent and value object and copies visibility, caption, locked flag
  /// and mode; read-only is not copied, so the clone is left writable by the constructor.
  /// </summary>
  public StyleNode Clone() { StyleNode jbx=new StyleNode(parent,GetValue());jbx.SetVisible(GetVisible());jbx.SetCaption(GetCaption());jbx.SetLocked(GetLocked());jbx.SetMode(GetMode());return jbx;
  }
}
internal sealed class ZipArchiveWriter {
  /// <summary>Writes the central directory entries and the end records of a zip stream.</summary>
  /// <param name="baseStream">base stream</param>
  /// <param name="entries">zip entries</param>
  /// <param name="fileOffset">file offset</param>
  /// <param name="strategy">compression strategy</param>
  /// <param name="comment">the comment</param>
  /// <param name="configuration">the configuration</param>
  /// <returns>
  ///   <see langword="true"/> if zip64.</returns>
  public static bool WriteArchive(Stream baseStream, ICollection entries, uint fileOffset, CompressionLevel strategy, string comment, ghg configuration) {
    // The central directory is first written into memory so its byte length is known before the
    // end records, which must state that length, are built.
    long len=0;
    MemoryStream memoryStream=new MemoryStream();
    try {
      byte[] buffer=new byte[4096];
      IEnumerator e=entries.GetEnumerator();
      try {
        // Entries whose abun() is false are skipped here and also in CountEntries, so the count in
        // the end records matches the records written; all entries reuse one 4096-byte scratch
        // buffer.
        while (e.MoveNext()) { PackageEntry entry=(PackageEntry)e.Current;if (!entry.abun()) {continue;}entry.abtw(memoryStream,buffer); }
      } finally {
        IDisposable disposable=e as IDisposable;if (disposable!=null) { disposable.Dispose(); }
      }
      memoryStream.Flush();
      baseStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
      len=(int)memoryStream.Length;
    } finally {
      memoryStream.Dispose();
    }
    // After the directory bytes are written, the current position (or amif() for a dfu stream) is
    // the end of the central directory, which is also where a zip64 record would start.
    dfu zf=baseStream as dfu;
    long ofs=zf!=null?zf.amif() : baseStream.Position;
    // Backs up by the directory length to find where it began; for example, with a position of
    // 5000 after writing 300 bytes, the directory starts at 4700 and length comes back to 300.
    long cdStartOfs=ofs-len;
    long length=ofs-cdStartOfs;
    int count=CountEntries(entries);
    // Zip64 is needed when strategy is 2 or any value no longer fits the classic record: 65535 or
    // more entries, or a size or offset above 4 GB minus one.
    bool zip64=strategy==(CompressionLevel)2 || count>=0xffff || length>0xffffffff || cdStartOfs>0xffffffff;
    byte[] endRecord=null;
    if (zip64) {
      // Strategy 0 with a zip64 condition cannot be written, so it fails before anything else
      // reaches the stream.
      if ((int)strategy==0) { throw new jcp(StringPool.Lookup(-188246153)); }
      byte[] z64end=BuildZip64EndRecord(cdStartOfs,ofs,count,fileOffset);
      endRecord=BuildEndRecord(cdStartOfs,ofs,strategy,count,comment,configuration);
      // The zip64 record and locator must come before the end record, so readers find the locator
      // just ahead of the classic end record.
      baseStream.Write(z64end, 0, z64end.Length);
    } else {
      endRecord=BuildEndRecord(cdStartOfs,ofs,strategy,count,comment,configuration);
    }
    // then the ending record
    baseStream.Write(endRecord, 0, endRecord.Length);
    return zip64;
  }
  /// <summary>
  /// Kind 0 always uses beza() and kind 2 always uses beyz(); any other kind uses beza() only if
  /// the comment survives an encode-decode round trip unchanged, otherwise beyz(). A null comment
  /// falls back to beza().
  /// </summary>
  private static Encoding GetCommentEncoding(ghg configuration, string comment) {
    guu kind=configuration.bezb();
    if ((int)kind!=0) {
      if (kind==(guu)2) { return configuration.beyz(); }
    } else {
      return configuration.beza();
    }
    Encoding defaultEnc=configuration.beza();
    if (comment==null) return defaultEnc;
    byte[] bb=defaultEnc.GetBytes(comment);
    if (defaultEnc.GetString(bb,0,bb.Length).Equals(comment)) {return defaultEnc;}else return configuration.beyz();
  }
  /// <summary>
  /// Builds the fixed 22-byte classic end record plus the encoded comment bytes; fields that
  /// overflow are written as all 0xFF so readers switch to the zip64 record.
  /// </summary>
  private static byte[] BuildEndRecord(long cdStartOfs, long ofs, CompressionLevel strategy, int entries, string comment, ghg configuration) {
    Encoding enc=GetCommentEncoding(configuration, comment);
    int i=0;
    int length=22;
    byte[] commentbuf=null;
    short commentLen=0;
    if (comment!=null && comment.Length!=0) {
      commentbuf=enc.GetBytes(comment);
      commentLen=(short)commentbuf.Length;
    }
    byte[] buf=new byte[length+commentLen];
    int count=0;
    // SIG: End of Central Directory (EOCD), 0x06054b50
    ValueConverter.WriteInt32(buf,count,101010256);
    count+=4;
    // number of this disk
    buf[count++]=0;
    buf[count++]=0;
    // number of the disk with the start of the central directory
    buf[count++]=0;
    buf[count++]=0;
    // The 0xFFFF sentinel in both count fields sends readers to the zip64 record, which holds the
    // real count as 64 bits.
    if (entries>=0xffff || strategy==(CompressionLevel)2) {
      for (i=0;i<4;i++) { buf[count++]=byte.MaxValue; }
    } else {
      // number of entries on this disk
      buf[count++]=(byte)entries;
      buf[count++]=(byte)((entries&0xff00)>>8);
      // number of entries in total
      buf[count++]=(byte)entries;
      buf[count++]=(byte)((entries&0xff00)>>8);
    }
    long lendiff=ofs-cdStartOfs;
    // Both the size and the offset become 0xFFFFFFFF together if either one no longer fits in 32
    // bits.
    if (lendiff>=0xffffffff || cdStartOfs>=0xffffffff) {
      for (i=0;i<8;i++) { buf[count++]=byte.MaxValue; }
    } else {
      // size of the central directory
      buf[count++]=(byte)lendiff;
      buf[count++]=(byte)((lendiff&0xff00)>>8);
      buf[count++]=(byte)((lendiff&0xff0000)>>16);
      buf[count++]=(byte)((lendiff&0xff000000)>>24);
      // offset of the start of the central directory
      buf[count++]=(byte)cdStartOfs;
      buf[count++]=(byte)((cdStartOfs&0xff00)>>8);
      buf[count++]=(byte)((cdStartOfs&0xff0000)>>16);
      buf[count++]=(byte)((cdStartOfs&0xff000000)>>24);
    }
    // The comment length field is little-endian; the loop copies at most commentLen bytes and
    // never past the end of buf.
    if (comment==null || comment.Length==0) {
      // zip file comment length
      buf[count++]=0;
      buf[count++]=0;
    } else {
      if (commentLen+count+2>buf.Length) {
        commentLen=(short)(buf.Length-count-2);
      }
      buf[count++]=(byte)commentLen;
      buf[count++]=(byte)((commentLen&0xff00)>>8);
      if (commentLen!=0) {
        // write comment fit in buf
        for (i=0;i<commentLen&&count+i<buf.Length;++i) {
          buf[count+i]=commentbuf[i];
        }
        count+=i;
      }
    }
    return buf;
  }
  ///<param name="cdStartOfs">long</param>
  ///<param name="ofs">long</param>
  ///<param name="entries">int</param>
  ///<param name="fileOffset">uint</param>
  private static byte[] BuildZip64EndRecord(long cdStartOfs, long ofs, int entries, uint fileOffset) {
    // 76 bytes hold the 56-byte zip64 end record followed by the 20-byte zip64 locator, written
    // back to back.
    byte[] buf=new byte[76];
    int count=0;
    // zip64 end of central directory record signature
    Array.Copy(BitConverter.GetBytes(101075792u),0,buf,count,4);
    count+=4;
    // size of zip64 end of central directory record
    Array.Copy(BitConverter.GetBytes(44L),0,buf,count,8);
    count+=8;
    // version made by
    buf[count++]=45;
    buf[count++]=0;
    // version needed to extract
    buf[count++]=45;
    buf[count++]=0;
    // number of this disk and of the disk with the start of the central directory
    for (int i=0;i<8;i++) {
      buf[count++]=0;
    }
    // Widened to long so BitConverter writes the count as the 8 bytes the zip64 fields need.
    long ei=entries;
    // total number of entries in the central directory on this disk
    Array.Copy(BitConverter.GetBytes(ei),0,buf,count,8);
    count+=8;
    // total number of entries in the central directory
    Array.Copy(BitConverter.GetBytes(ei),0,buf,count,8);
    count+=8;
    // size of the central directory
    Array.Copy(BitConverter.GetBytes(ofs-cdStartOfs),0,buf,count,8);
    count+=8;
    // offset of start of central directory
    Array.Copy(BitConverter.GetBytes(cdStartOfs),0,buf,count,8);
    count+=8;
    // zip64 end of central directory locator signature
    Array.Copy(BitConverter.GetBytes(117853008u),0,buf,count,4);
    count+=4;
    // number of the disk with the start of the zip64 end of central directory
    Array.Copy(BitConverter.GetBytes(fileOffset==0?0u:fileOffset-1),0,buf,count,4);
    count+=4;
    // offset of the zip64 end of central directory record
    Array.Copy(BitConverter.GetBytes(ofs),0,buf,count,8);
    count+=8;
    // total number of disks
    Array.Copy(BitConverter.GetBytes(fileOffset),0,buf,count,4);
    count+=4;
    return buf;
  }

  ///<param name="entries">the zip entries</param>
  private static int CountEntries(ICollection entries) {
    int count=0;
    foreach (object o in entries) {
      if (((PackageEntry)o).abun()) { count++; }
    }
    return count;
  }
}
internal sealed class LabeledItem : SettingsBase {
  private string text;
  public string GetText() { return text;
  }
  public void SetText(string a) { text=a; }
  /// <summary>
  /// Kind 4 identifies this settings type to code that dispatches on Kind().
  /// </summary>
  public override byte Kind() { return 4; }
}
/// <summary>
/// Every setter writes into the ShapeData held in bhwz and then reports the changed property
/// through bhxb; GetFlagValue turns those property ids into single-bit flags.
/// </summary>
internal class LayoutSettings2 : ShapeElement3 {
  internal LayoutSettings2(CellData a) : base(a) {
    bhwz=new ShapeData();
    // Zoom starts at 100, while the other settings keep ShapeData's defaults.
    GetSettings().ydw=100;
  } internal ShapeData GetSettings() { return (ShapeData)bhwz;
  }
  internal override void Refresh() {
    // Runs only when bhww is set, and then takes width and the albx() value from it through
    // UnitConverter3.mtc and forces the alignment byte to 3.
    if (bhww!=null) {
      bhwy=2056;
      GetSettings().yed=3;
      bhwz.bgom=UnitConverter3.mtc(bhww.GetWidthPoints());
      bhwz.bgon=UnitConverter3.mtc(bhww.albx());
      bhwx=StatusCodes.axpc;
    }
  }
  public override ValueKind7 Category() { return (ValueKind7)5;
  }
  public int GetWidth() { return GetSettings().ydx;
  }
  public void SetWidth(int a) { GetSettings().ydx=a;bhxb((PropertyId)43);
  }
  public int GetZoom() { return GetSettings().ydw;
  }
  public void SetZoom(int a) { GetSettings().ydw=a;bhxb((PropertyId)44);
  }
  public int GetHeight() { return (int)GetSettings().ydy;
  }
  public void SetHeight(int a) { GetSettings().ydy=a;bhxb((PropertyId)45);
  }
  public int GetSpacing() { return (int)GetSettings().yeb;
  }
  public void SetSpacing(int a) { GetSettings().yeb=a;bhxb((PropertyId)48);
  }
  public fjm GetAlignment() { return (fjm)GetSettings().yed;
  }
  public void SetAlignment(fjm a) { GetSettings().yed=(byte)a;bhxb((PropertyId)50);
  }
  internal int GetSelectedIndex() { return GetSettings().yef;
  }
  internal void SetSelectedIndex(int a) { GetSettings().yef=a;bhxb((PropertyId)52);
  }
  internal bool IsVisible3() { return GetSettings().ydz==1;
  }
  internal void SetVisible(bool a) { GetSettings().ydz=(byte)(a?1:0);bhxb((PropertyId)46);
  }
  internal bool IsEnabled() { return GetSettings().yea==1;
  }
  internal void SetEnabled(bool a) { GetSettings().yea=(byte)(a?1:0);bhxb((PropertyId)47);
  }
  /// <summary>
  /// Maps each tracked property id to one bit; for example, PropertyId 44 (zoom) gives b=6 and
  /// returns 64. Bit 4 is never produced, and unlisted ids return 0, which means no flag.
  /// </summary>
  internal override int GetFlagValue(PropertyId a) { int b=0;
    switch (a) {
    case (PropertyId)3: {
        b=0;
      }
      break;
    case (PropertyId)4: {
        b=1;
      }
      break;
    case (PropertyId)14: {
        b=2;
      }
      break;
    case (PropertyId)8: {
        b=3;
      }
      break;
    case (PropertyId)43: {
        b=5;
      }
      break;
    case (PropertyId)44: {
        b=6;
      }
      break;
    case (PropertyId)45: {
        b=7;
      }
      break;
    case (PropertyId)46: {
        b=8;
      }
      break;
    case (PropertyId)47: {
        b=9;
      }
      break;
    case (PropertyId)48: {
        b=10;
      }
      break;
    case (PropertyId)50: {
        b=11;
      }
      break;
    case (PropertyId)52: {
        b=12;
      }
      break;
    case (PropertyId)15: {
        b=13;
      }
      break;
    case (PropertyId)5: {
        b=14;
      }
      break;
    default: {
        return 0;
      }
    }
    return 1 << b;
  }
}
/// <summary>
/// Builds a record of type 0x81d with a 13-byte body: bytes 0 to 3 stay zero, the two 32-bit values
/// sit at offsets 4 and 8 in BitConverter's machine byte order, and byte 12 holds flags.
/// </summary>
internal sealed class EntryAttributeBlock : RecordBase3 {
  internal EntryAttributeBlock(HeaderSource2 a) {
    typeCode=0x81d;
    bodyBytes=new byte[13];
    Array.Copy(BitConverter.GetBytes(a.bxxq),0,this.bodyBytes,4,4);
    Array.Copy(BitConverter.GetBytes(a.bxxp),0,this.bodyBytes,8,4);
    // Flag bits are combined with OR; for bxxt 0, checksum kind 2 and bxxu true, byte 12 becomes
    // 1|8|16 = 25. Other bxxt or checksum values leave their bits clear.
    if ((int)a.bxxt==0) { bodyBytes[12]|=1; } else if (a.bxxt==(Kind)1) { bodyBytes[12]|=2; }
    if (a.bxyg()==(ChecksumKind)2) {bodyBytes[12]|=8;}else if (a.bxyg()==(ChecksumKind)1) {bodyBytes[12]|=4;}
    if (a.bxxu) { bodyBytes[12]|=16; }
  }
}
/// <summary>
/// Saves the cell values that a block of text will cover, so End can write them back after Begin
/// has applied the text.
/// </summary>
internal sealed class CellTextSnapshot : WorksheetViewState {
  private Aspose.Cells.GridDesktop.Worksheet ahvz;
  private string ahwa;
  private Aspose.Cells.GridDesktop.CellLocation ahwb;
  private ArrayList ahwc=new ArrayList();
  private CellTextSnapshot(Aspose.Cells.GridDesktop.Worksheet a, Aspose.Cells.GridDesktop.CellLocation b, string e) {
    ahvz=a;
    ahwb=b;
    // A single trailing newline is dropped so it does not count as an extra empty row; the string
    // must not be empty, or indexing the last character throws.
    if (e[e.Length-1]=='\n') {
      e=e.Substring(0,e.Length-1);
    }
    ahwa=e;
    // Values are stored flat in row-major order, one per tab-separated field, so rows of different
    // widths still line up with the same split in End.
    string[] rows=e.Split('\n');
    for (int i=0;i<rows.Length;++i) {
      string[] cols=rows[i].Split('\t');
      for (int j=0;j<cols.Length;++j) {
        ahwc.Add(ahvz.Cells[b.Row+i,b.Column+j].Value);
      }
    }
    Capture(a.GridDesktop, a);
  }
  internal static CellTextSnapshot Create(Aspose.Cells.GridDesktop.Worksheet a, Aspose.Cells.GridDesktop.CellLocation b, string e) {
    if (a!=null) { return new CellTextSnapshot(a,b,e); }
    return null;
  }
  /// <summary>
  /// Applies the saved text again at the saved location through the grid, after Restore.
  /// </summary>
  internal override void Begin() {
    Restore();
    ahvz.GridDesktop.ccos(ahwb,ahwa);
    RefreshGrid();
  }
  /// <summary>
  /// Splits the stored text exactly as the constructor did, so index k walks the saved values in
  /// the same row-major order.
  /// </summary>
  internal override void End() {
    Restore();
    int i,j,k=0;
    string[] rows=ahwa.Split('\n');
    for (i=0; i< rows.Length; i++) {
      string[] cols=rows[i].Split('\t');
      for (j=0; j< cols.Length; j++) {
        ahvz.SetCellValue2(ahwb.Row+i,ahwb.Column+j,ahwc[k++]);
      }
    }
    RefreshGrid();
  }
  ///<param name="b">int</param>
  ///<param name="a">Aspose.Cells.GridDesktop.Worksheet</param>
  ///<param name="e">int</param>
  internal override bool TryBegin(Aspose.Cells.GridDesktop.Worksheet a, int b, int e) {
if (!(ahvz==a)) { return false; }
return b==-1 && e==-1;
  }
}
internal sealed class ArcEndsRenderer : ShapeBase2 {
  /// <summary>
  /// Traces a capsule: the right end arc spans the rightmost 30% of the width, the left one the
  /// leftmost 30%, and straight lines join them at 15% and 85%, the arc centres.
  /// </summary>
  internal override GraphicsPath kdu(RectangleF a) {
    float x=a.X;float y=a.Y;float wid=a.Width;float heg=a.Height;
    GraphicsPath path=new GraphicsPath();
    // Starts at the top (270 degrees) and sweeps 180 degrees down the right side to the bottom,
    // where the bottom line begins.
    path.AddArc(x+0.70f*wid,y,0.30f*wid,heg,270,180);
    path.AddLine(x+0.85f*wid,y+heg,x+0.15f*wid,y+heg);
    // Starts at the bottom (90 degrees) and sweeps up the left side, so the top line closes the
    // outline back to the first arc.
    path.AddArc(x,y,0.30f*wid,heg,90,180);
    path.AddLine(x+0.15f*wid,y,x+0.85f*wid,y);
    return path;
  }
  internal override void kdv(RectangleF a) {
    a=GetInnerBounds(a);
    base.kdv(a);
  }
  /// <summary>
  /// Measures the inset an ellipse needs within one 30%-wide end cap, then shrinks the full
  /// rectangle by that inset on each side.
  /// </summary>
  private RectangleF GetInnerBounds(RectangleF a) {
    float arcWid,arcW,offX,offY;
    RectangleF rc=ItemPainter.InsetForEllipse(new RectangleF(a.X,a.Y,a.Width*0.30f,a.Height));
arcWid=rc.X-a.X;
arcW=rc.Y-a.Y;
offX=rc.X;
offY=rc.Y;
    return new RectangleF(offX,offY,a.Width-2*arcWid,a.Height-2*arcW);
  }
}
/// <summary>
/// Holds exactly one of two forms, a key wrapper or query options; each public constructor rejects
/// null, so one field is always set and the other null.
/// </summary>
internal sealed class DualSourceReference : SerializableBase, IEncodable {
  private readonly KeyWrapper first;
  private readonly QueryOptions2 second;
  /// <summary>
  /// A Source with count 0 is read as a key wrapper and count 1 as query options; any other count
  /// throws with the count appended to the message.
  /// </summary>
  private DualSourceReference(Source a) {
    if (a.GetCount() == 0) { first = KeyWrapper.Wrap(a.GetInner()); return; }
    if (a.GetCount() == 1) { second = QueryOptions2.FromObject(a.GetInner()); return; }
    throw new ArgumentException(StringPool.Lookup(-188222331) + a.GetCount(), StringPool.Lookup(-188222319));
  }
  public DualSourceReference(KeyWrapper a) {
    if (a == null) {
      throw new ArgumentNullException(StringPool.Lookup(-188222310));
    }
    first = a;
  }
  public DualSourceReference(QueryOptions2 a) {
    if (a == null) {
      throw new ArgumentNullException(StringPool.Lookup(-188221585));
    }
    second = a;
  }
  public static DualSourceReference From(object a) {
    if (a is DualSourceReference) {
      return (DualSourceReference)a;
    } else if (a is Source) {
      return new DualSourceReference((Source)a);
    } else {
      throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188221584));
    }
  }
  public KeyWrapper GetFirst() { return first;
  }
  public QueryOptions2 GetSecond() { return second;
  }
  /// <summary>
  /// Tags the key form with context tag 0 and the options form with tag 1, so a reader can tell
  /// them apart.
  /// </summary>
  public override Asn1Object GetIdentity() { if (first!=null) {return new AsnContextTag(true,0,first);}return new AsnContextTag(true,1,second);
  }
}
/// <summary>
/// Orders items by the secondary key first and uses the primary key only to break ties.
/// </summary>
internal sealed class OrderedItemKey : IComparable {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [TrackedAttribute]
  private ElementSpec spec;
  internal OrderedItemKey(ElementSpec a) {
    spec=a;
  }
  internal ElementSpec GetSource() { return spec;
  }
  internal int GetPrimaryKey() { return spec.avun();
  }
  internal int GetSecondaryKey() { return spec.avxl();
  }
  /// <summary>
  /// For example, (secondary 2, primary 9) sorts before (secondary 3, primary 1); at equal
  /// secondary 3, primary 1 sorts before primary 9. A null argument returns -1.
  /// </summary>
  public int CompareTo(object a) {
    if (a == null) {
      return -1;
    }
    OrderedItemKey other = (OrderedItemKey)a;
    if ((GetSecondaryKey() == other.GetSecondaryKey())) {
      if ((GetPrimaryKey() == other.GetPrimaryKey())) {
        return 0;
      }
    }
    if ((GetSecondaryKey() > other.GetSecondaryKey())) {
      return 1;
    }
    if ((GetSecondaryKey() < other.GetSecondaryKey())) {
      return -1;
    }
    if ((GetPrimaryKey() > other.GetPrimaryKey())) {
      return 1;
    }
    return -1;
  }
}
/// <summary>
/// Copies the raw bytes of package entries whose names start with a fixed prefix into a workbook
/// collection keyed by entry name.
/// </summary>
internal sealed class PrefixedEntryCopier {
  [TrackedAttribute]
  private Package package;
  [TrackedAttribute]
  private Workbook workbook;
  public PrefixedEntryCopier(Package a, Workbook b) {
    package = a;
    workbook = b;
  }
  public void CopyMatchingEntries() {
    string prefix = StringPool.Lookup(-187938688);
    IEnumerator e = package.GetEnumerator();
    while (e.MoveNext()) {
      PackageEntry entry = (PackageEntry)e.Current;
      if (entry.abue().StartsWith(prefix)) {
        byte[] b = Compressor.nqy(package, entry);
        // Empty results are skipped, so only entries with content reach the workbook.
        if (b.Length != 0) {
          workbook.apne.bcbt.Add(entry.abue(), b);
        }
      }
    }
  }
}
/// <summary>
/// Turns a block transform into a stream transform: each call encrypts the feedback register and
/// XORs that output with blockSize bytes of input.
/// </summary>
internal sealed class CipherFeedbackMode : IStreamTransform {
  private byte[] iv;
  private byte[] feedback;
  private byte[] output;
  private readonly int blockSize;
  private readonly IStreamTransform cipher;
  public CipherFeedbackMode(IStreamTransform a, int b) {
    cipher = a;
    // The size is given in bits and kept in bytes; a value of 8 processes one byte per call.
    blockSize = b / 8;
    // The buffers are sized by the inner transform's GetPosition(), which this class itself uses
    // to report its block length.
    iv = new byte[a.GetPosition()];
    feedback = new byte[a.GetPosition()];
    output = new byte[a.GetPosition()];
  }
  public IStreamTransform GetCipher() { return cipher;
  }
  /// <summary>
  /// The direction flag is not used: the inner cipher is always set up for encryption, since only
  /// its output is XORed with the data.
  /// </summary>
  public void Initialize(bool a, CipherParameters b) {
    if (b is CascadeStream) {
      CascadeStream c = (CascadeStream)b;
      byte[] gen = c.atmi();
      // A short IV is right-aligned and zero-padded; an 8-byte IV in a 16-byte register fills
      // bytes 8 to 15 and bytes 0 to 7 become zero.
      if (gen.Length < iv.Length) {
        Array.Copy(gen, 0, iv, iv.Length - gen.Length, gen.Length);
        for (int pmo=0; pmo < iv.Length - gen.Length; pmo++) {
          iv[pmo] = 0;
        }
      } else {
        Array.Copy(gen, 0, iv, 0, iv.Length);
      }
      b = c.atmj();
    }
    Reset();
    if (b != null) {
      cipher.Initialize(true, b);
    }
  }
  public string GetText() { return cipher.GetText()+StringPool.Lookup(-188374840)+(blockSize*8).ToString();
  }
  public bool IsDone() { return true;
  }
  public int GetPosition() { return blockSize;
  }
  /// <summary>
  /// Both buffers must hold blockSize bytes from the given offsets, or the call throws before any
  /// state changes.
  /// </summary>
  public int TransformBlock(byte[] a, int b, byte[] e, int g) {
    if ((b + blockSize) > (a.Length)) {
      throw new CipherException2(StringPool.Lookup(-188386451));
    }
    if ((g + blockSize) > (e.Length)) {
      throw new CipherException2(StringPool.Lookup(-188389629));
    }
    cipher.TransformBlock(feedback, 0, output, 0);
    for (int i = 0; i < blockSize; i++) {
      e[g + i] = (byte)(output[i] ^ a[b + i]);
    }
    // Shifts the register left by blockSize and appends the first blockSize bytes of cipher
    // output. The register depends only on the IV and the cipher, never on the data.
    Array.Copy(feedback, blockSize, feedback, 0, feedback.Length - blockSize);
    Array.Copy(output, 0, feedback, feedback.Length - blockSize, blockSize);
    return blockSize;
  }
  /// <summary>
  /// Reloads the register from the IV so the next block starts the sequence again.
  /// </summary>
  public void Reset() {
    Array.Copy(iv, 0, feedback, 0, iv.Length);
    cipher.Reset();
  }
}
/// <summary>
/// A fill format that starts with both colors white and fill style 1, and owns a brush that is
/// disposed with it.
/// </summary>
internal sealed class ColorFillFormat : CellFormat5 {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [TrackedAttribute]
  private ChartContext context;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private bool disposed;
  internal ColorFillFormat(ChartContext a) {
    context=a;
    bcgb=Color.White;
    bcfz=Color.White;
    bcgc=(FillStyle4)1;
    bcga=new ValueSource(this);
  }
  internal ChartContext GetSource() { return context;
  }
  internal ValueSource GetBrush() { return bcga;
  }
  public override jsb Brush() { return bcga;
  }
  /// <summary>
  /// Changes the color only while the fill style is 1; other styles leave it unchanged.
  /// </summary>
  internal void SetColor(Color a) { if(bcgc==(FillStyle4)1){bcgl(a);}
  }
  /// <summary>
  /// When neither side has the bcgx() flag, the two match on bcgp(), bcgn() and bcgo(); otherwise
  /// both must share the flag and have brushes that mvx reports as equal.
  /// </summary>
  public bool IsSameAs(ColorFillFormat a) { if (!bcgx() && !a.bcgx()) {
      if (bcgp()!=a.bcgp())return false;
      if (!bcgn().Equals(a.bcgn()))return false;
      if (!bcgo().Equals(a.bcgo()))return false;
    } else {
      if (bcgx() != a.bcgx()) {
        return false;
      }
      if ((!GetBrush().mvx(a.GetBrush()))) {
        return false;
      }
      return true;
    }
    return true;
  }
  public override void Dispose() {
    DisposeCore(true);
    GC.SuppressFinalize(this);
  }

  ///<param name="a">true when disposing managed resources</param>
  protected void DisposeCore(bool a) {
    if (!(disposed)) {
      if (a && bcga!=null) bcga.Dispose();
      disposed=true;
    }
  }
}
