/// <summary>
/// Holds a character-to-glyph mapping table laid out like the OpenType cmap table, with subtables
/// grouped by platform and encoding pair, alongside several smaller readers, writers and filters.
/// RecordTable2 fills its groups from three default pairs or by parsing a stream in OnLoad. Its
/// lookups call Load first, and it rebuilds its bytes in GetBytes once marked done.
/// RunLengthDecoder3 turns fax-style white and black run codes into runs against a shared bit
/// state. XmlSection writes values into an XML document through Attach calls and reads them back
/// through Dispatch calls, moving a current element between them. The other types read fixed
/// records, scale points, parse hex colours or clear a body.
/// </summary>
internal sealed class RecordTable2:StreamSegment
{
private NameRecordBase primary;
private string keyFormat=ResourceStrings2.GetString(-923324538);
/// <summary>
/// Maps a key built by MakeKey to an ArrayList of RecordEntry, so several entries can share one
/// platform/encoding pair.
/// </summary>
private System.Collections.Hashtable entries=new System.Collections.Hashtable();
internal RecordTable2(ReportContext a,DocumentSession b)
:base(a,b)
{
// The default pairs (0,3), (1,0) and (3,1) each get an entry whose record starts as a format 4
// subtable; Apply targets exactly these pairs.
Add12(0,3,4);
Add12(1,0,4);
Add12(3,1,4);
}
internal RecordTable2(SceneNode2 a,uint b,uint c,uint g)
:base(a,b,c,g)
{
}
/// <summary>
/// The third argument is stored in RecordEntry.order. Entries for an existing key are appended,
/// never replaced.
/// </summary>
public void Add12(int a,int b,int c)
{
RecordEntry g=new RecordEntry((ushort)a,(ushort)b,c,this);
string i=MakeKey((ushort)a,(ushort)b);
if(!entries.ContainsKey(i))
{
entries[i]=new System.Collections.ArrayList();
}
((System.Collections.ArrayList)entries[i]).Add(g);
}
public NameRecordBase[] Get(ushort a,ushort b)
{
// Load runs first so a lazily read stream is parsed before the lookup; an unknown pair yields an
// empty array rather than null.
Load();
string c=MakeKey(a,b);
if(!entries.ContainsKey(c))
{
return new NameRecordBase[0];
}
RecordEntry[] m=(RecordEntry[])((System.Collections.ArrayList)entries[c]).ToArray(typeof(RecordEntry));
System.Collections.ArrayList g=new System.Collections.ArrayList();
for(int j=0;j<m.Length;j++)
{
g.Add(m[j].record);
}
return(NameRecordBase[])g.ToArray(typeof(NameRecordBase));
}
public NameRecordBase GetPrimary()
{
Load();
// The first successful pick is cached in primary and returned on later calls without a new scan.
if(primary!=null)
{return primary;}
// Matches from platform 0 encoding 4 and platform 3 encodings 0 or 10 go to the front of the list,
// and other listed combinations go to the back; unlisted ones are left out. A platform 3 encoding
// 0 or 10 hit ends both loops at once, so nothing later can displace it. With only (3,1) and (2,x)
// present, the winner is whichever the Hashtable enumerates first.
NameRecordBase a;
System.Collections.ArrayList b=new System.Collections.ArrayList();
bool g=false;
foreach(string k in entries.Keys)
{
foreach(object n in(System.Collections.ArrayList)entries[k])
{
a=((RecordEntry)n).record;
switch(a.GetPlatformId())
{
case 0:
if(a.GetEncodingId()==4)
{
b.Insert(0,a);
}
else
{
b.Add(a);
}
break;
case 2:
b.Add(a);
break;
case 3:
if(a.GetEncodingId()==0)
{
b.Insert(0,a);
g=true;
}
else if(a.GetEncodingId()==1)
{
b.Add(a);
}
else if(a.GetEncodingId()==10)
{
b.Insert(0,a);
g=true;
}
else if(a.GetEncodingId()==4)
{
b.Add(a);
}
break;
}
if(g)
{
break;
}
}
if(g)
{
break;
}
}
// With no matching record primary stays null, and null is returned.
if(b.Count>0)
{
primary=(NameRecordBase)b[0];
}
return primary;
}
internal override void OnSave(BinaryStreamReader3 a)
{
base.OnSave(a);
}
internal override void OnLoad(BinaryStreamReader3 a)
{
base.OnLoad(a);
if(!IsDone())
{
// GetLength() is the base that every subtable offset below is added to; the first UInt16 read
// after it is skipped.
a.SetPosition(GetLength());
a.ReadUInt16();
NameRecordBase b;
ushort c,g;
int i;
ushort j;
string k;
RecordEntry m;
ushort n=a.ReadUInt16();
for(i=0;i<n;i++)
{
// Each encoding record holds platform, encoding and a 32-bit offset; q saves the position of the
// next record so the loop can return after reading the subtable.
c=a.ReadUInt16();g=a.ReadUInt16();uint p=a.ReadUInt32();
long q=a.GetPosition();
a.SetPosition(GetLength()+p);
j=a.ReadUInt16();
// Formats above 6 carry one more UInt16 before the subtable body, so it is read and dropped.
if(j>6)
{a.ReadUInt16();}
b=null;
switch(j)
{
case 0:
b=new CmapSubtableFormat0(c,g,this);
break;
case 2:
b=new GlyphClassLookup(c,g,this);
break;
case 4:
b=new CmapSubtableFormat4(c,g,this);
break;
case 6:
b=new CmapSubtableFormat6(c,g,this);
break;
case 8:
b=new RangeLookupTable(c,g,this);
break;
case 10:
b=new WordTableSegment(c,g,this);
break;
case 12:
b=new RangeCharacterMap(c,g,this);
break;
}
// Formats missing from the switch, such as 14, leave b null and are skipped, with the reader still
// restored to q.
if(b!=null)
{
b.ReadFrom(a);
// Here the third argument is the format number, and the constructor's default format 4 record is
// replaced by the parsed one.
m=new RecordEntry(c,g,j,this);
m.record=b;
k=MakeKey(c,g);
if(!entries.ContainsKey(k))
{
entries[k]=new System.Collections.ArrayList();
}
((System.Collections.ArrayList)entries[k]).Add(m);
}
a.SetPosition(q);
}
}
}
public void Apply(ushort a,ushort b)
{
foreach(string k in entries.Keys)
{
foreach(RecordEntry c in(System.Collections.ArrayList)entries[k])
{
if(c.Kind==0&&c.Index==3
||
(c.Kind==1&&c.Index==0
||
c.Kind==3&&c.Index==1))
{
c.record.SetIds(a,b);
}
}
}
}
internal override void GetBytes(out byte[]a,out uint b,out uint c)
{
if(IsDone())
{
using(System.IO.MemoryStream p=new System.IO.MemoryStream())
{
using(BinaryStreamWriter i=new BinaryStreamWriter((System.IO.Stream)p,true))
{
// Passing entries through a SortedList keyed by the pair key writes records in key string order.
System.Collections.ArrayList u=new System.Collections.ArrayList();
System.Collections.SortedList q=new System.Collections.SortedList();
foreach(string v in entries.Keys)
{
foreach(RecordEntry w in(System.Collections.ArrayList)entries[v])
{
q.Add(v,w);
}
}
foreach(string x in q.Keys)
{
u.Add((RecordEntry)q[x]);
}
RecordEntry[] g=(RecordEntry[])u.ToArray(typeof(RecordEntry));
// The header is a zero UInt16 followed by the record count.
i.WriteUInt16(0);
i.WriteUInt16((ushort)g.Length);
int s=0;
for(int m=0;m<g.Length;m++)
{
// Prepare must run before length is used, since it fills data and length from the record.
g[m].Prepare();
i.WriteUInt16(g[m].Kind);
i.WriteUInt16(g[m].Index);
// Offsets count from the start of the written block: 4 header bytes, 8 per record, then the
// lengths of earlier subtables. With two records and a first subtable of 262 bytes, the offsets
// are 20 and 282.
uint y=(uint)(4+g.Length*8+s);
i.WriteUInt32Raw(y);
s+=(int)g[m].length;
}
// Bodies are written in the same order as the headers, so each offset lands on its own data.
for(int n=0;n<g.Length;n++)
{
i.WriteBytes(g[n].data);
}
PadAndFinish(i,p,out a,out b,out c);
return;
}
}
}
base.GetBytes(out a,out b,out c);
}
private string MakeKey(ushort a,ushort b)
{
return string.Format(keyFormat,a,b);
}
public bool Remove(ushort a,ushort b)
{
string c=MakeKey(a,b);
if(!entries.ContainsKey(c))
{return false;}
// All entries for the pair go at once, and SetDone(true) makes the next GetBytes rebuild the
// table.
entries.Remove(c);
SetDone(true);
return true;
}
public RecordBase[] GetRecords()
{
System.Collections.Generic.List<RecordBase> g=new System.Collections.Generic.List<RecordBase>();
foreach(string k in entries.Keys)
{
foreach(RecordEntry j in(System.Collections.ArrayList)entries[k])
{
g.Add(j);
}
}
return g.ToArray();
}
public abstract class RecordBase
{
public ushort Kind;
public ushort Index;
public RecordBase(ushort a,ushort b)
{
Kind=a;Index=b;
}
}
/// <summary>
/// Pairs a platform/encoding with its record and, after Prepare, that record's serialized bytes and
/// length.
/// </summary>
private sealed class RecordEntry:RecordBase
{
public int order;
public byte[] data;
public uint length;
public NameRecordBase record;
public RecordEntry(ushort a,ushort b,int c,RecordTable2 g)
:base(a,b)
{
order=c;
record=new CmapSubtableFormat4(a,b,g);
}
public void Prepare()
{
record.ToBytes(out data,out length);
}
}
}
internal abstract class RunLengthDecoder3:RectangleCodec
{
private readonly int width;
/// <summary>
/// pendingRun holds make-up lengths until a terminating code arrives; position counts pixels done
/// on the current line and survives between calls.
/// </summary>
private int pendingRun;
private int position;
protected RunLengthDecoder3(int a,TiffStripReader2 b,IBitState c,EntityAppearance g,ZenviNor.Rectangle i)
:base(b,c,g,i)
{
width=a;
}
protected void DecodeRuns()
{
// position resets only when the bit state reports IsVisible; otherwise decoding resumes where the
// last call stopped.
if(GetBitState().IsVisible())
{position=0;}
SymbolEntry a;
ParsedEntry b;
bool c=true;
bool g=true;
int i=GetBitState().CurrentIndex();
int j;
int[]k;
int m,n;
while(position<width&c)
{
// Current index 0 selects the white table with a 12-bit lookahead; any other value selects the
// black table with 13 bits.
j=13;k=FaxCodeTables.GetBlackCodes();
if(i==0)
{
k=FaxCodeTables.GetWhiteCodes();j=12;
}
b=canvas.ReadBits(j,true);
// On an error the run is reported, position jumps to width to end the loop, and g=false skips the
// tail fill below.
if(b.Status==ChunkStatus.Error)
{
ReportError(b.Name);
position=width;g=false;
break;
}
if(b.Status==ChunkStatus.Success)
{
int p=b.Index;
a=SymbolEntry.FromTriplet(k,p);
}
else
{
// A read that is neither success nor error is treated as an end code.
a=SymbolEntry.CreateEnd();
}
canvas.Consume(a.GetFlags());
switch(a.GetKind())
{
case FaxCode.TermW:
case FaxCode.TermB:
// A terminating code adds pending make-ups: make-up 64 then terminating 5 gives a run of 69,
// removed with RemoveAt(69) before Advance moves to the next colour index.
m=pendingRun+a.GetCount();
position+=m;
pendingRun=0;
GetBitState().RemoveAt(m);
GetBitState().Advance();
i=GetBitState().CurrentIndex();
break;
case FaxCode.MakeUpW:
case FaxCode.MakeUpB:
case FaxCode.MakeUp:
pendingRun+=a.GetCount();
break;
case FaxCode.EndOfLine:
// EndOfLine stops the loop even if the line is short; the remainder is filled below.
c=false;break;
}
}
if(g)
{
// Leftover pixels become one final run: width 1728 with position 1700 removes 28.
n=width-position;
if(n>0)
{
GetBitState().RemoveAt(n);
}
}
}
}
internal struct Fingerprint
{
public byte[] Bytes;
public Fingerprint ReadFrom(System.IO.BinaryReader a)
{
// Reads a fixed 32 bytes; BinaryReader.ReadBytes returns fewer at end of stream.
Bytes=a.ReadBytes(32);
return this;
}
}
internal struct SectionList:RecordBase6
{
private FlaggedRecord header;
public ColorTable2[] Tables;
public FlaggedRecord GetPage()
{
return header;
}
private void SetHeader(FlaggedRecord a)
{
header=a;
}
public SectionList ReadFrom(System.IO.BinaryReader a)
{
FlaggedRecord b;
b=default(FlaggedRecord);
// The header must be read first, because RecordReader7 uses it to read the tables.
FlaggedRecord g=b.ReadFrom(a);
SetHeader(g);
Tables=RecordReader7.ReadRecords(a,GetPage(),false);
return this;
}
}
internal sealed class XmlSection:XmlSerializerBase,IAttachable,IEntityVisitor3,IVisitorDispatch,IVisitor2
{
private System.Xml.XmlElement element;
/// <summary>
/// key names the stream Dispatch loads; the constructor replaces it only when given a non-empty
/// name.
/// </summary>
private string key=ResourceStrings2.GetString(-923387012);
private string childName=ResourceStrings2.GetString(-923396490);
private string itemName=ResourceStrings2.GetString(-923396570);
private string text2Attribute=ResourceStrings2.GetString(-923396488);
private string textAttribute=ResourceStrings2.GetString(-923396536);
private string keyAttribute=ResourceStrings2.GetString(-923396553);
internal XmlSection(string a,IStreamStore b)
:base(ResourceStrings2.GetString(-923396399),string.Empty,ResourceStrings2.GetString(-923396439),b)
{
if(!string.IsNullOrEmpty(a))
{
key=a;
}
}
public string GetKey()
{
return key;
}
internal System.Xml.XmlElement GetElement()
{
return element;
}
private void SetElement(System.Xml.XmlElement a)
{
element=a;
}
public void Attach(IStylable a)
{
if(GetElement()==null)
{throw new System.Exception(ResourceStrings2.GetString(-923387054));}
// Attach(IContentHandler) must run first to create the root element, or this throws.
System.Xml.XmlElement b=GetDocument().CreateElement(GetPrefix(),childName,GetNamespaceUri());
GetElement().AppendChild(b);
SetCurrentElement(b);
}
public void Attach(IDrawingWriter a)
{
if(GetElement()==null)
{throw new System.Exception(ResourceStrings2.GetString(-923386653));}
System.Xml.XmlElement b=GetDocument().CreateElement(GetPrefix(),itemName,GetNamespaceUri());
GetElement().AppendChild(b);
SetCurrentElement(b);
}
public void Attach(ITextValue a)
{
if(GetCurrentElement()==null||a==null)
{
throw new System.Exception(ResourceStrings2.GetString(-923386701));
}
// Null or empty values write no attribute.
if(!string.IsNullOrEmpty(a.GetText2()))
{
GetCurrentElement().SetAttribute(text2Attribute,a.GetText2());
}
}
public void Attach(ITextHolder a)
{
if(GetCurrentElement()==null||a==null)
{
throw new System.Exception(ResourceStrings2.GetString(-923386701));
}
if(!string.IsNullOrEmpty(a.GetText()))
{
GetCurrentElement().SetAttribute(textAttribute,a.GetText());
}
}
public void Attach(IKeyHolder a)
{
if(GetCurrentElement()==null||a==null)
{
throw new System.Exception(ResourceStrings2.GetString(-923386701));
}
if(!string.IsNullOrEmpty(a.GetKey()))
{
GetCurrentElement().SetAttribute(keyAttribute,a.GetKey());
}
}
public void Attach(IContentHandler a)
{
if(a==null)
{throw new System.Exception(ResourceStrings2.GetString(-923386753));}
// Replaces any existing document with a new one whose root is also the current element.
SetDocument(new System.Xml.XmlDocument());
SetElement(GetDocument().CreateElement(GetPrefix(),GetName7(),GetNamespaceUri()));
SetCurrentElement(GetElement());
GetDocument().AppendChild(GetElement());
}
public void Attach(IRecordList a)
{
}
public void Attach(IItemList4 a)
{
}
public System.IO.Stream OpenStream()
{
if(GetDocument()==null)
{return null;}
// The returned stream is rewound to 0; null means nothing was attached or loaded.
System.IO.MemoryStream a=new System.IO.MemoryStream();
GetDocument().Save(a);
a.Flush();
a.Position=0L;
return a;
}
public bool Dispatch(IContentHandler a)
{
if(a==null)
{return false;}
if(GetContext()==null)
{return false;}
try
{
a.SetContentStream(GetContext().GetStream(key));
if(a.GetContentStream()==null)
{return false;}
System.Xml.XmlDocument c=new System.Xml.XmlDocument();
// A null XmlResolver stops Load from fetching external resources.
c.XmlResolver=null;
c.Load(a.GetContentStream());
SetElement(c.DocumentElement);
if(GetElement()==null)
{return false;}
// The root's prefix, name and namespace are copied so later writes use the same ones.
SetPrefix(GetElement().Prefix);
SetName(GetElement().LocalName);
SetNamespaceUri(GetElement().NamespaceURI);
SetCurrentElement(GetElement());
}
catch
{return false;}
return true;
}
public bool Dispatch(IRecordList a)
{
if(a==null)
{return false;}
if(GetElement()==null)
{return false;}
// Only direct children named childName are read. Each becomes current, and an object from Pop
// reads itself through this visitor; IsStyled true aborts with false. True is returned only if the
// list ends non-empty.
foreach(System.Xml.XmlElement k in GetElement().ChildNodes)
{
if(!(k.LocalName==childName))
{
continue;
}
SetCurrentElement(k);
IStylable c=a.Pop();
c.ApplyStyle((IVisitorDispatch)this);
if(c.IsStyled())
{return false;}
a.Add(c);
}
return a.Count>0;
}
public bool Dispatch(IItemList4 a)
{
if(a==null)
{return false;}
if(GetElement()==null)
{return false;}
foreach(System.Xml.XmlElement k in GetElement().ChildNodes)
{
// Items are matched on itemName, as Attach(IDrawingWriter) writes them as itemName elements.
if(!(k.LocalName==itemName))
{
continue;
}
SetCurrentElement(k);
IDrawingWriter c=a.GetItem();
c.Write((IVisitorDispatch)this);
if(c.IsReady())
{return false;}
a.Add(c);
}
return a.Count>0;
}
public bool Dispatch(ITextValue a)
{
if(GetCurrentElement()==null||a==null)
{
return false;
}
// The attribute value from GetAttributeValue is passed on as is, including when the attribute is
// absent.
a.SetText2(GetAttributeValue(GetCurrentElement(),text2Attribute));
return true;
}
public bool Dispatch(ITextHolder a)
{
if(GetCurrentElement()==null||a==null)
{
return false;
}
a.SetText(GetAttributeValue(GetCurrentElement(),textAttribute));
return true;
}
public bool Dispatch(IKeyHolder a)
{
if(GetCurrentElement()==null||a==null)
{
return false;
}
a.SetKey(GetAttributeValue(GetCurrentElement(),keyAttribute));
return true;
}
public override void Visit35(INamedElement a)
{
}
public override bool Visit(INamedElement a)
{
return true;
}
}
internal sealed class ScaleFilter:DoubleCharCodec
{
private double scale;
internal ScaleFilter(double a)
{
scale=a;
}
public override void ProcessPoint(Vector3D2 a,ref Vector3D2 b)
{
int c=(int)System.Math.Pow(10d,(double)3);
int g=(int)System.Math.Pow(10d,(double)5);
// Divisor = scale × 10^8, truncated to a whole number. Scale 1 gives 100000000; a scale below 1e-8 makes it
// zero, which gives infinite or NaN coordinates.
long i=(long)(scale*c*g);
// Each coordinate is divided by the same divisor: scale 0.5 gives 50000000, turning x = 100000000
// into 2.
Vector3D2 j=new Vector3D2(a.GetX()/i,a.GetY()/i,a.GetZ()/i);
base.ProcessPoint(j,ref b);
}
}
internal sealed class IndexTable:RecordBase6
{
private FlaggedRecord header;
public uint Count;
public ColorTable2[] Entries;
public FlaggedRecord GetPage()
{
return header;
}
private void SetHeader(FlaggedRecord a)
{
header=a;
}
public IndexTable ReadFrom(System.IO.BinaryReader a)
{
FlaggedRecord b;
b=default(FlaggedRecord);
FlaggedRecord g=b.ReadFrom(a);
SetHeader(g);
// Count sits between the header and the records, so it must be read at this point.
Count=a.ReadUInt32();
Entries=RecordReader7.ReadRecords(a,GetPage(),false);
return this;
}
}
internal sealed class FlaggedWhipObject:ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
{
private bool flag;
public bool GetFlag()
{
return flag;
}
private void SetFlag(bool a)
{
flag=a;
}
internal override void Read(WhipReader a,IWhipDataReader b)
{
base.Read(a,b);
// Any token kind other than ExtendedAscii throws before the flag is read.
if(a.GetTokenKind()!=ObjectKind.ExtendedAscii)
{
throw new System.Exception(ResourceStrings2.GetString(-923369019));
}
// The flag is true for any non-zero id; IsMaterialized is set only after WriteTo.
if(b.ReadId()!=0)
{
SetFlag(true);
}
else
{
SetFlag(false);
}
a.WriteTo(b);
IsMaterialized=true;
}
}
internal sealed class HexColorValue:StringValidator
{
private ArgbColor3 color;
internal ArgbColor3 GetTarget()
{
return color;
}
private void SetColor(ArgbColor3 a)
{
color=a;
}
internal override bool IsValidName(string a)
{
try
{
if(!base.IsValidName(a))
{
return false;
}
// Spaces and '#' are trimmed from both ends, so " #00FF00" becomes "00FF00"; six-digit values are
// reformatted with a resource pattern before parsing.
string c=GetValue().Trim(new char[]{' ','#'});
if(c.Length==6)
{
c=string.Format(ResourceStrings2.GetString(-923394731),(object)c);
}
int g;
// HexNumber parsing accepts up to eight hex digits; eight digits with the top bit set give a
// negative int.
if(!int.TryParse(c,System.Globalization.NumberStyles.HexNumber,System.Globalization.NumberFormatInfo.InvariantInfo,out g))
{
return false;
}
SetColor(ArgbColor3.FromNativeColor(Color2.FromArgb(g)));
}
catch(System.Exception)
{
// Any exception during validation or conversion is reported as false.
return false;
}
return true;
}
}
internal sealed class EmptyNode:NumericFormatBase
{
public override string GetName()
{
return ResourceStrings2.GetString(-922801341);
}
public override int IndexOf(string a)
{
// Every input maps to 0.
return 0;
}
public override void Accept(IDocumentState a)
{
a.GetBody().Clear();
}
public override string ToString()
{
return ResourceStrings2.GetString(-922801334);
}
}
