/*
 * Holds helpers for a CAD binary format: a static registry of names fetched by integer key, a
 * codec for variable-length integers stored in 16-bit words, and small handler classes that
 * override read and write hooks of their base classes. On the write side, values go through
 * BitWriter5. On the read side, they come from bit buffers and stream readers, in a fixed field
 * order that the stream layout dictates. Several handlers wrap the base step with a preparation
 * call before it and a finishing call after it, so the order of those calls is part of the format.
 */
using System;
using System.Collections.Generic;

internal sealed class NameRegistry3 {
private static List<string> reservedNames;
private static List<string> supportedNames;
private static Dictionary<string, string> displayNames;
/// <summary>
/// Runs once, before first use, and fills all three collections. The lists are not the same set:
/// some keys appear only in the supported list. Every supported entry has a matching displayNames
/// key, so the lookup in JoinSupportedNames finds each one.
/// </summary>
static NameRegistry3()
{
reservedNames = new List<string>();
supportedNames = new List<string>();
displayNames = new Dictionary<string, string>();
reservedNames.Add(ResourceStrings2.GetString(-923298417));
reservedNames.Add(ResourceStrings2.GetString(-923298413));
reservedNames.Add(ResourceStrings2.GetString(-923298457));
reservedNames.Add(ResourceStrings2.GetString(-923298454));
reservedNames.Add(ResourceStrings2.GetString(-923298435));
reservedNames.Add(ResourceStrings2.GetString(-923298496));
reservedNames.Add(ResourceStrings2.GetString(-923298477));
reservedNames.Add(ResourceStrings2.GetString(-923298522));
reservedNames.Add(ResourceStrings2.GetString(-923298519));
reservedNames.Add(ResourceStrings2.GetString(-923298500));
reservedNames.Add(ResourceStrings2.GetString(-923298545));
reservedNames.Add(ResourceStrings2.GetString(-923298542));
reservedNames.Add(ResourceStrings2.GetString(-923302077));
reservedNames.Add(ResourceStrings2.GetString(-923302077));
reservedNames.Add(ResourceStrings2.GetString(-923302609));
reservedNames.Add(ResourceStrings2.GetString(-923298372));
reservedNames.Add(ResourceStrings2.GetString(-923302588));
reservedNames.Add(ResourceStrings2.GetString(-923302297));
reservedNames.Add(ResourceStrings2.GetString(-923302294));
reservedNames.Add(ResourceStrings2.GetString(-923302275));
reservedNames.Add(ResourceStrings2.GetString(-923302336));
reservedNames.Add(ResourceStrings2.GetString(-923302317));
reservedNames.Add(ResourceStrings2.GetString(-923302362));
supportedNames.Add(ResourceStrings2.GetString(-923302077));
supportedNames.Add(ResourceStrings2.GetString(-923302058));
supportedNames.Add(ResourceStrings2.GetString(-923302055));
supportedNames.Add(ResourceStrings2.GetString(-923302609));
supportedNames.Add(ResourceStrings2.GetString(-923298372));
supportedNames.Add(ResourceStrings2.GetString(-923302588));
supportedNames.Add(ResourceStrings2.GetString(-923302297));
supportedNames.Add(ResourceStrings2.GetString(-923302294));
supportedNames.Add(ResourceStrings2.GetString(-923302275));
supportedNames.Add(ResourceStrings2.GetString(-923302336));
supportedNames.Add(ResourceStrings2.GetString(-923302317));
supportedNames.Add(ResourceStrings2.GetString(-923302362));
displayNames.Add(ResourceStrings2.GetString(-923302077), ResourceStrings2.GetString(-923298075));
displayNames.Add(ResourceStrings2.GetString(-923302058), ResourceStrings2.GetString(-923298057));
displayNames.Add(ResourceStrings2.GetString(-923302055), ResourceStrings2.GetString(-923298055));
displayNames.Add(ResourceStrings2.GetString(-923302609), ResourceStrings2.GetString(-923298101));
displayNames.Add(ResourceStrings2.GetString(-923298372), ResourceStrings2.GetString(-923298095));
displayNames.Add(ResourceStrings2.GetString(-923302588), ResourceStrings2.GetString(-923298139));
displayNames.Add(ResourceStrings2.GetString(-923302297), ResourceStrings2.GetString(-923298133));
displayNames.Add(ResourceStrings2.GetString(-923302294), ResourceStrings2.GetString(-923298113));
displayNames.Add(ResourceStrings2.GetString(-923302275), ResourceStrings2.GetString(-923298173));
displayNames.Add(ResourceStrings2.GetString(-923302336), ResourceStrings2.GetString(-923298153));
displayNames.Add(ResourceStrings2.GetString(-923302317), ResourceStrings2.GetString(-923298149));
displayNames.Add(ResourceStrings2.GetString(-923302362), ResourceStrings2.GetString(-923298189));
}
/// <summary>
/// Uses a plain List.Contains, so a repeated entry in reservedNames changes nothing.
/// </summary>
public static bool IsReserved(string a)
{
return reservedNames.Contains(a);
}
public static bool IsSupported(string a)
{
return supportedNames.Contains(a);
}
/// <summary>
/// Builds one string from the display name of each supported entry, in list order, with the
/// separator string appended after each one.
/// </summary>
public static string JoinSupportedNames()
{
string a = string.Empty;
for (int b = 0; b < supportedNames.Count; b++)
{
a += displayNames[supportedNames[b]] + ResourceStrings2.GetString(-923309299);
}
// Removes a single trailing character, which is the last separator only if that string is one
// character long. The list always holds twelve entries here, so the string is never empty when
// Remove runs.
return a.Remove(a.Length - 1, 1);
}
}
/// <summary>
/// Reads and writes integers stored as little-endian 16-bit words. In each word, the top bit says
/// another word follows and the other 15 bits carry payload.
/// </summary>
internal sealed class BitCodec {
private readonly BitBuffer buffer;
private long offset;
private int value;
protected BitWriter5 BitWriter;
/// <summary>
/// Reading needs this constructor: b is the bit offset where the encoded value starts in buffer a.
/// </summary>
public BitCodec(BitBuffer a, long b)
{
offset = b;
buffer = a;
BitWriter = new BitWriter5();
}
/// <summary>
/// Builds a write-only codec: buffer stays null and offset stays 0, so only WriteValue can be used.
/// </summary>
public BitCodec(BitWriter5 a)
{
BitWriter = a;
}
public long GetOffset()
{
return offset;
}
public int GetValue()
{
return value;
}
/// <summary>
/// Finds the end of the encoded value, then repacks the 15-bit payloads, highest word first, into
/// one big-endian bit field and sums it back as 16-bit little-endian chunks. For two words with
/// payloads p0 and p1, the result is p1*32768 + p0. Afterwards, offset sits just past the value and
/// GetValue returns the same number.
/// </summary>
public int ReadValue()
{
int a = 0;
long b = FindEnd();
long c = (b - offset) / 8L;
// FindEnd always advances in 16-bit steps, so the byte count is even. The check guards the
// word-pair split below.
if (c % 2 != 0)
{
throw new Exception(ResourceStrings2.GetString(-923297427));
}
byte[] d = ByteConverter.ReadBytesFromBits(buffer, offset, (int) c);
// Reversing the byte order puts the last (most significant) word first and makes each word
// big-endian for ReadUInt16BigEndian.
Array.Reverse(d);
int e = (int) c / 2;
BitBuffer f = new BitBuffer(c * 8, false);
// The first e bits stay zero: e words times 15 payload bits plus e padding bits fill the c*8-bit
// buffer exactly.
for (int g = 0; g < e; g++)
{
f[g] = false;
}
for (int h = 0; h < e; h++)
{
ushort i = ByteConverter.ReadUInt16BigEndian(d, h * 2);
// Copies bits 14 down to 0 and drops bit 15, which is the continuation flag.
for (int j = 14, k = 0; j >= 0; j--, k++)
{
f[e + h * 15 + k] = ((i >> j) & 1) == 1;
}
}
byte[] l = ByteConverter.ReadBytesFromBits(f, 0, (int) c);
Array.Reverse(l);
for (int m = 0; m < e; m++)
{
a += ByteConverter.ReadUInt16At(l, m * 2) * ((int) Math.Pow(65536, m));
}
offset = b;
value = a;
return a;
}
/// <summary>
/// Splits the trimmed bits of a into 15-bit groups, each preceded by a flag bit. The flag is true
/// after every full group and false before the final group. Worked example: a=1 gives [false,1],
/// which is padded to 16 bits and emitted as bytes 0x01 0x00. ReadValue decodes that pair back to
/// 1.
/// </summary>
public void WriteValue(int a)
{
BitBuffer b = ToBits(a);
List<bool> c;
int d = -1;
c = new List<bool>();
for (long e = b.GetBitLength() - 1; e >= 0; e--)
{
c.Insert(0, b[e]);
d++;
if (d == 14)
{
c.Insert(0, true);
d = -1;
}
if (e == 0)
{
c.Insert(0, false);
}
}
int f = (int) Math.Ceiling((decimal) c.Count / 8);
// The empty loop only raises f to a minimum of 2 bytes, so every value takes at least one full
// word.
for (; f < 2; f++)
{
}
int g = f * 8;
if (g > c.Count)
{
int h = g - c.Count;
for (int i = 0; i < h; i++)
{
c.Insert(0, false);
}
}
List<bool> j = new List<bool>();
// Inserting each 8-bit slice at the front reverses the byte order, so the least significant byte
// comes out first.
for (int k = 0; k < f; k++)
{
j.InsertRange(0, c.GetRange(k * 8, 8));
}
// Pads with one zero byte when the byte count is odd, so the output keeps whole 16-bit words.
if (f % 2 != 0)
{
int l = (f % 2) * 8;
for (int m = 0; m < l; m++)
{
j.Add(false);
}
}
BitWriter.bdkz(j.ToArray());
}
/// <summary>
/// Drops every bit above the highest set bit; zero still keeps one bit. It then returns the
/// remaining bits in reverse order, which is the order WriteValue walks from the end.
/// </summary>
protected BitBuffer ToBits(int a)
{
BitBuffer b = new BitBuffer(BitConverter.GetBytes(a), false);
int c = 0;
for (int d = 0; d < b.GetBitLength(); d++)
{
if (b[d])
{
c = d;
}
}
BitBuffer e = new BitBuffer(c + 1, false);
for (long f = 0; f < e.GetBitLength(); f++)
{
e[f] = b[f];
}
b = new BitBuffer(e.GetBitLength(), false);
long g = b.GetBitLength() - 1;
long h = 0;
while (g >= 0)
{
b[h] = e[g];
g--;
h++;
}
return b;
}
/// <summary>
/// Checks bit offset+8, which is the high bit of the first little-endian word. While that bit is
/// set, it jumps 16 bits to the next word's flag. The first clear flag ends the value. Worked
/// example: one word with a clear flag returns offset+16, and two words return offset+32.
/// </summary>
private long FindEnd()
{
long a = offset + 8;
while (true)
{
if (buffer[a] && offset < buffer.GetBitLength())
{
a += 16;
continue;
}
a += 8;
break;
}
return a;
}
}
internal class AttDefEntity : EntityHandlerBase {
protected readonly ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef attDef;
public AttDefEntity(BitWriter5 a, ZenviNor.FileFormats.Cad.CadObjects.AttEntities.CadAttDef b, DimensionData c) : base(a, b, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ATTDEF, c) {
attDef = b;
}
/// <summary>
/// The hooks run in a fixed order: prefix, middle, suffix, attributes, suffix again, then the
/// prompt string. Moving a call shifts every later field in the output. The hooks are empty here,
/// so only the attribute fields and the prompt are written unless a subclass fills them.
/// </summary>
protected override bool HasExtraData()
{
this.WritePrefix();
this.WriteMiddle();
this.WriteSuffix();
this.WriteAttributes();
this.WriteSuffix();
WriteString(attDef.PromptString);
return true;
}
protected virtual void WriteAttributes()
{
WriteString(attDef.Id);
WriteSmallInt(attDef.FieldLength);
// The cast keeps only the low 8 bits of Flags.
WriteByte((byte) attDef.Flags);
WriteFlags();
}
protected virtual void WritePrefix()
{
}
protected virtual void WriteMiddle()
{
}
protected virtual void WriteFlags()
{
}
protected virtual void WriteSuffix()
{
}
public override void WriteString(string value)
{
WriteStringField(value);
}
}
internal sealed class VportTableWriter2 : VportTableRecord {
public VportTableWriter2(BitWriter5 a, ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject b, DimensionData c) : base(a, b, c)
{
SetViewport(b);
hasFlag = true;
}
/// <summary>
/// The data list is built before the base Close runs, and context state is synced only after it.
/// </summary>
public override void Close()
{
InitializeDataList();
base.Close();
SyncContextState();
}
/// <summary>
/// Adds a code-4 soft-owner entry only when the owner resolves to a VportControl and no code-4
/// entry with that handle exists yet. It then always appends five more entries in a fixed order, so
/// a second call adds another five.
/// </summary>
public override void CollectReferences(ItemCollection12 a)
{
if (!string.IsNullOrEmpty(GetViewport().SoftOwner))
{
// Handle strings are parsed as hexadecimal: "1F" becomes 31. A non-hex string makes
// Convert.ToInt64 throw.
long softOwnerHandle = System.Convert.ToInt64(GetViewport().SoftOwner, 16);
VportControl control = a.Find(softOwnerHandle) as VportControl;
HandleEntry vPortCtrlRec = GetReactors().Find(delegate(HandleEntry entry)
{
if (entry.GetCode() != 4)
return false;
return entry.GetHandle() == softOwnerHandle;
});
if (control != null && vPortCtrlRec == null)
{
vPortCtrlRec = new HandleEntry();
vPortCtrlRec.SetCode(4);
vPortCtrlRec.SetIndex(CountSignificantBytes(softOwnerHandle));
vPortCtrlRec.SetHandle(softOwnerHandle);
GetReactors().Add(vPortCtrlRec);
}
}
// This entry always carries code 5, index 0 and handle 0.
HandleEntry emptyEntry = new HandleEntry();
emptyEntry.SetCode(5);
emptyEntry.SetIndex(0);
emptyEntry.SetHandle(0L);
GetReactors().Add(emptyEntry);
// An empty or null handle string becomes handle 0, with its index taken from
// CountSignificantBytes(0).
long background;
if (!string.IsNullOrEmpty(GetViewport().BackgroundHandle))
{
background = System.Convert.ToInt64(GetViewport().BackgroundHandle, 16);
}
else
{
background = 0L;
}
HandleEntry backHandle = new HandleEntry();
backHandle.SetCode(4);
backHandle.SetIndex(CountSignificantBytes(background));
backHandle.SetHandle(background);
GetReactors().Add(backHandle);
long visualStyle;
if (!string.IsNullOrEmpty(GetViewport().VisualStyleHandle))
{
visualStyle = System.Convert.ToInt64(GetViewport().VisualStyleHandle, 16);
}
else
{
visualStyle = 0L;
}
HandleEntry visualHandle = new HandleEntry();
visualHandle.SetCode(5);
visualHandle.SetIndex(CountSignificantBytes(visualStyle));
visualHandle.SetHandle(visualStyle);
GetReactors().Add(visualHandle);
long shade;
if (!string.IsNullOrEmpty(GetViewport().ShadeHandle))
{
shade = System.Convert.ToInt64(GetViewport().ShadeHandle, 16);
}
else
{
shade = 0L;
}
HandleEntry shadeHandle = new HandleEntry();
shadeHandle.SetCode(3);
shadeHandle.SetIndex(CountSignificantBytes(shade));
shadeHandle.SetHandle(shade);
GetReactors().Add(shadeHandle);
long ucs;
if (!string.IsNullOrEmpty(GetViewport().UcsHandle))
{
ucs = System.Convert.ToInt64(GetViewport().UcsHandle, 16);
}
else
{
ucs = 0L;
}
HandleEntry ucsHandle = new HandleEntry();
ucsHandle.SetCode(5);
ucsHandle.SetIndex(CountSignificantBytes(ucs));
ucsHandle.SetHandle(ucs);
GetReactors().Add(ucsHandle);
long ucsBase;
if (!string.IsNullOrEmpty(GetViewport().UcsBaseHandle))
{
ucsBase = System.Convert.ToInt64(GetViewport().UcsBaseHandle, 16);
}
else
{
ucsBase = 0L;
}
HandleEntry ucsBaseHandle = new HandleEntry();
ucsBaseHandle.SetCode(5);
ucsBaseHandle.SetIndex(CountSignificantBytes(ucsBase));
ucsBaseHandle.SetHandle(ucsBase);
GetReactors().Add(ucsBaseHandle);
}
public override void WriteString(string value)
{
AddStringValue(value);
}
/// <summary>
/// OnUpdate must run before the base initialization.
/// </summary>
protected override void OnInitialize()
{
OnUpdate();
base.OnInitialize();
}
/// <summary>
/// Deliberately writes nothing, so the flags argument is dropped for this record type.
/// </summary>
protected override void WriteShort2(short flags)
{
}
protected override void WriteReservedB()
{
WriteFlag(GetViewport().DefaultLights);
// The light type is cast to byte, keeping only its low 8 bits.
WriteByte((byte) GetViewport().DefaultLightType);
WriteDouble(GetViewport().TableBrightness);
WriteDouble(GetViewport().TableContrast);
WriteColor(GetViewport().AmbientColor1);
}
protected override void WriteReservedD()
{
WriteSmallInt(GetViewport().Flags);
WriteSmallInt(GetViewport().MajorGridLines);
}
}
internal sealed class StringPropertyObject : MaterialDataReader {
/// <summary>
/// The buffer is cleared before the base body reads, so no earlier content carries into this
/// object.
/// </summary>
public override void ReadBody()
{
ClearBuffer();
base.ReadBody();
}
internal override string ReadText()
{
return ReadString();
}
protected override void ReadTail()
{
// Moves to the owner handle before the base tail reads.
SeekToOwnerHandle();
base.ReadTail();
}
}
internal sealed class StringPropertyEntry : RotatedDimensionHandler {
public override void ReadBody()
{
ClearBuffer();
base.ReadBody();
}
/// <summary>
/// The base processing runs inside its own buffer, which is committed only after base.Process
/// returns.
/// </summary>
public override void Process(BitWriter5 writer)
{
StartNewBuffer();
base.Process(writer);
CommitBuffer();
}
internal override string ReadText()
{
return ReadString();
}
internal override void WriteText(string a)
{
WriteString(a);
}
protected override void ReadTail()
{
SeekToOwnerHandle();
base.ReadTail();
}
protected override void WriteFields(BitWriter5 writer)
{
// The handle base is reset before the base class writes the fields.
ResetHandleBase();
base.WriteFields(writer);
}
}
internal sealed class DimensionSync2 : AlignedDimensionHandler2, IEventRegistrar {
/// <summary>
/// Reads nothing; field values come in through Subscribe instead.
/// </summary>
public override void ReadBody()
{
}
public override void Process(BitWriter5 writer)
{
}
/// <summary>
/// Copies the geometry and text from a CadPolylineEntity into ezri and the dimension's two
/// definition points. Any other entity type is ignored.
/// </summary>
public void Subscribe(CadEntityHandler2 evaluatedEntity)
{
CadPolylineEntity dimDiametricEntity = evaluatedEntity as CadPolylineEntity;
if (dimDiametricEntity != null)
{
ezri.DefinitionPoint = dimDiametricEntity.GetStartPoint();
ezri.MiddleTextLocation = dimDiametricEntity.GetEndPoint();
ezri.DimensionType = dimDiametricEntity.GetFlags8();
ezri.BlockTranslationVector = dimDiametricEntity.GetThirdPoint();
ezri.Text = dimDiametricEntity.GetText();
ezri.HorizontalDirection = dimDiametricEntity.GetThickness();
ezri.TextRotationAngle = dimDiametricEntity.GetWidth();
GetDimension().DefinitionPoint1 = dimDiametricEntity.GetCenterPoint();
GetDimension().DefinitionPoint2 = dimDiametricEntity.GetAxisPoint();
}
}
/// <summary>
/// Reverses Subscribe by writing the same values back to the entity. A null HorizontalDirection is
/// written as thickness 0, and DimensionType is cut to a byte.
/// </summary>
public void Unsubscribe(CadEntityHandler2 evaluatedEntity)
{
CadPolylineEntity dimDiametricEntity = evaluatedEntity as CadPolylineEntity;
if (dimDiametricEntity != null)
{
dimDiametricEntity.SetStartPoint(ezri.DefinitionPoint);
dimDiametricEntity.SetEndPoint(ezri.MiddleTextLocation);
dimDiametricEntity.SetFlags5((byte) ezri.DimensionType);
dimDiametricEntity.SetThirdPoint(ezri.BlockTranslationVector);
dimDiametricEntity.SetText(ezri.Text);
dimDiametricEntity.SetThickness(ezri.HorizontalDirection.GetValueOrDefault());
dimDiametricEntity.SetWidth(ezri.TextRotationAngle);
dimDiametricEntity.SetCenterPoint(GetDimension().DefinitionPoint1);
dimDiametricEntity.SetAxisPoint(GetDimension().DefinitionPoint2);
}
}
}
internal sealed class IndexedStringCursor : DisableOverlayState {
public override void WriteProperties()
{
// The string buffer has to be loaded before the base writes properties, because GetName reads from
// it.
LoadStrings();
base.WriteProperties();
}
public override void WriteDocument(BitWriter5 writer)
{
StartNewBuffer();
base.WriteDocument(writer);
CommitBuffer();
}
/// <summary>
/// Returns the string at the current index and advances the index, so calls consume strings
/// strictly in order.
/// </summary>
internal override string GetName()
{
string name = GetColor()[GetColorIndex()];
SetColorIndex(GetColorIndex() + 1);
return name;
}
internal override void SetName(string a)
{
WriteString(a);
}
protected override void WriteTrailer()
{
SeekToOwnerHandle();
base.WriteTrailer();
}
protected override void WriteHeader(BitWriter5 writer)
{
ResetHandleBase();
base.WriteHeader(writer);
}
/// <summary>
/// Starts an empty buffer at index 0. Strings are read only when the stream bit just before the
/// owner handle is set; otherwise the buffer stays empty.
/// </summary>
private void LoadStrings()
{
SetColor(new CompressedDataBuffer());
SetColorIndex(0);
long stringsEnd = GetOwnerHandle() - 1L;
if (GetStream()[stringsEnd])
{
GetColor().Open(GetStream(), stringsEnd, GetEncoding());
GetColor().ReadStrings();
}
}
}
internal sealed class ImageHeaderReader3 : RasterImageDefinition2 {
/// <summary>
/// Fields are read strictly in stream order. Values not stored are still read so that the position
/// advances past them, and removing any read misaligns everything after it.
/// </summary>
public override bool HasExtendedData()
{
GetRasterImage().FileName = ReadText();
GetRasterImage().FileType = ReadText();
ReadLong();
ReadCount();
ReadCount();
ReadCount();
ReadCount();
ReadCount();
ReadCount();
ReadCount();
ReadCount();
ReadInt();
ReadInt();
ReadByteField();
ReadByteValue();
ReadByteValue();
ReadByteValue();
ReadByteValue();
GetRasterImage().ResolutionUnits = ReadCount();
ReadDouble();
ReadDouble();
GetRasterImage().XResolution = ReadDouble();
ReadDouble();
ReadDouble();
ReadDouble();
ReadCount();
ReadBit();
GetRasterImage().ImageSizeU = ReadCount();
GetRasterImage().ImageSizeV = ReadCount();
ReadCount();
ReadCount();
GetRasterImage().Resolution = ReadCount();
// Converts the bits left before the data end to whole bytes, then subtracts one. Worked example:
// 800 bits gives 100 bytes, of which 99 are read.
int imageLength = (int) (GetColor().GetDataEnd() - position) / 8 - 1;
GetRasterImage().ImageData = ByteConverter.ReadBytesFromBits(GetStream(), position, imageLength);
return true;
}
}
internal sealed class PointArrayEntity : CadEntityData {
public byte Kind;
public int Flags;
public short Weight;
public int Revision;
public int PointCount;
public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint[] ControlPoints;
public bool HasExtras;
public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint FirstPoint;
public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint SecondPoint;
public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint ThirdPoint;
public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint FourthPoint;
public double Scale;
public bool IsFlagged;
public bool IsSecondary;
public bool IsTertiary;
public PointArrayEntity(BitStreamReader a)
{
ReadContent(a);
}
/// <summary>
/// Reads the header fields, then PointCount points. A count of zero or less yields an empty array.
/// </summary>
private void ReadContent(BitStreamReader reader)
{
Kind = reader.ReadByteValue();
Flags = reader.ReadInt();
Weight = reader.ReadShort();
Revision = reader.ReadInt();
PointCount = reader.ReadInt();
List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> points = new List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint>();
for (int i = 0; i < PointCount; i++)
{
ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
reader.Read3DPointInto(point);
points.Add(point);
}
ControlPoints = points.ToArray();
// The assignment stores the bit read. The four extra points, the scale and the three flags are
// read only when it is set; otherwise they keep their defaults, and the points stay null.
if (HasExtras = reader.ReadBit())
{
reader.Read3DPointInto(FirstPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
reader.Read3DPointInto(SecondPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
reader.Read3DPointInto(ThirdPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
reader.Read3DPointInto(FourthPoint = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint());
Scale = reader.ReadDoubleField();
IsFlagged = reader.ReadBit();
IsSecondary = reader.ReadBit();
IsTertiary = reader.ReadBit();
}
}
}
internal sealed class LoftedSurfaceFactory : ICadEntityProvider {
/// <summary>
/// Returns a new CadLoftedSurface on each call.
/// </summary>
public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
{
return new ZenviNor.FileFormats.Cad.CadObjects.CadLoftedSurface();
}
}
[StringValueAttribute]
internal abstract class ColoredObjectBase : BinaryBlockRecord
{
private int transparency;
private bool visible;
public abstract short LineWeight();
internal abstract void SetLineWeight(short value);
public abstract ZenviNor.Color EntityColor();
public abstract void SetEntityColor(ZenviNor.Color value);
/// <summary>
/// New instances start visible with transparency set to 100.
/// </summary>
protected ColoredObjectBase()
{
SetVisible(true);
SetTransparency(100);
}
public int GetTransparency()
{
return transparency;
}
public void SetTransparency(int value)
{
transparency = value;
}
public bool IsVisible()
{
return visible;
}
public void SetVisible(bool value)
{
visible = value;
}
public override int GetSize()
{
return 1885890156;
}
public override int GetFlags()
{
return 4;
}
}
[StringValueAttribute]
internal abstract class ColorModeImage : IRasterFactory, IResourceProvider2 {
private readonly ColorKey colorKey;
private readonly IDrawingLoader loader;
protected abstract IPixelWriter CreatePalette(ZenviNor.IColorPalette palette);
protected ColorModeImage(ZenviNor.FileFormats.Psd.ColorModes mode, int channelLength, IDrawingLoader loader)
{
colorKey = new ColorKey(mode, loader.__nf21d6f97a2c1bffe6f9af0d6(), channelLength);
this.loader = loader;
}
public ColorKey GetColorKey()
{
return colorKey;
}
/// <summary>
/// Converts the palette with CreatePalette, lets the loader build the image, and rewinds it so the
/// caller reads from its start.
/// </summary>
public IStreamedImage LoadImage(ZenviNor.StreamContainer container, long dataStartOffset, PsdHeader header, ZenviNor.IColorPalette palette, ZenviNor.Sources.StreamSource streamSource, ZenviNor.Sources.StreamSource sourceToRelease, EntityAppearance appearance)
{
IStreamedImage image = this.loader.__n961d0898311be1efef0239a1(container, dataStartOffset, header, CreatePalette(palette), streamSource, sourceToRelease, appearance);
image.Rewind();
return image;
}
}
