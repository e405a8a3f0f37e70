/*
 * Reads a TrueType-style glyph offset table through the shared big-endian reader, then either
 * copies a subset of glyph records into new streams or decodes glyph outlines. RebuildGlyphs calls
 * ReadLocations, WriteGlyphs and WriteLocations in that order, because copying records fills
 * _newLocations and only then can the new offsets be serialised. The subset comes from a
 * FontOptions map of old to new glyph indices. Components that composite glyphs reference but the
 * map lacks are appended to the map and its inverse while the copy loop runs. Results stay in
 * three memory streams that the getters expose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed partial class GlyphLoader
{
private BigEndianReader4 _reader;
private bool _isShortFormat;
private int[] _locations;
private IndexList _newLocations;
private MemoryStream _locaStream;
private MemoryStream _glyfStream;
private MemoryStream _componentStream;
/// <summary>
/// Indices whose outline is being read; a composite that refers back to one of these is skipped
/// instead of recursing forever.
/// </summary>
private readonly HashSet<int> _glyphsInProgress = new HashSet<int>();
internal GlyphLoader(BigEndianReader4 reader, bool isShortFormat)
{
_reader = reader;
_isShortFormat = isShortFormat;
}
internal MemoryStream GetLocaStream()
{
return _locaStream;
}
internal MemoryStream GetGlyfStream()
{
return _glyfStream;
}
internal MemoryStream GetComponentStream()
{
return _componentStream;
}
internal int RebuildGlyphs(RecordHeader locaHeader, RecordHeader glyfHeader, EntryTable2 entries, FontOptions glyphMap)
{
ReadLocations(locaHeader);
WriteGlyphs(glyfHeader, entries, glyphMap);
WriteLocations();
// The list holds one trailing end offset after the last glyph, so for 3 copied glyphs it has 4
// entries and this returns 3.
return _newLocations.GetCount() - 1;
}
internal Hashtable LoadGlyphTable(RecordHeader locaHeader, RecordHeader glyfHeader, FontOptions glyphMap, Int32 unitsPerEm)
{
ReadLocations(locaHeader);
Hashtable glyphs = new Hashtable();
var inverted = InvertMap(glyphMap);
for (int i = 0; i < inverted.GetCount(); i++)
{
Glyph glyph = new Glyph(unitsPerEm);
// The inverted map is keyed by new index, so position i yields the old glyph index to read; the
// result is keyed by that position.
Int32 glyphIndex = (Int32)inverted.GetByIndex(i);
ReadGlyph(glyphIndex, glyfHeader, glyph);
glyphs[i] = glyph;
}
return glyphs;
}
private void ReadGlyph(Int32 glyphIndex, RecordHeader glyfHeader, Glyph glyph)
{
if (glyphIndex < 0 || glyphIndex >= _locations.Length)
{
throw new InvalidDataException("Glyph index is out of range.");
}
// HashSet.Add returns false for an index already in progress, which leaves the glyph as it is and
// stops the cycle.
if (!_glyphsInProgress.Add(glyphIndex))
{
return;
}
try
{
// Equal neighbouring offsets mean an empty glyph with no outline; the last index has no successor,
// so it is always read.
if (glyphIndex + 1 < _locations.Length && _locations[glyphIndex + 1] - _locations[glyphIndex] <= 0)
{
return;
}
_reader.GetBaseStream().Position = glyfHeader.GetSize() + _locations[glyphIndex];
Int16 contourCount = _reader.ReadInt16();
// Steps back over the contour count so each reader starts at the record start; the composite
// reader discards it and the simple reader uses it.
_reader.GetBaseStream().Position -= 2;
if (contourCount < 0)
{
// A negative contour count marks a composite glyph.
ReadCompositeGlyph(glyph, glyfHeader);
}
else
{
ReadSimpleGlyph(glyph);
}
}
finally
{
_glyphsInProgress.Remove(glyphIndex);
}
}
/// <summary>
/// Reads each component record and adds that component's points into the same Glyph by recursion.
/// Before each component it sets the outline offset from the component arguments, scaled by the
/// outline scale and rounded. Scale and matrix values are read only to step past them and are not
/// applied.
/// </summary>
private void ReadCompositeGlyph(Glyph glyph, RecordHeader glyfHeader)
{
_reader.ReadInt16();
glyph.SetXMin(_reader.ReadInt16());
glyph.SetYMin(_reader.ReadInt16());
glyph.SetXMax(_reader.ReadInt16());
glyph.SetYMax(_reader.ReadInt16());
GlyphFlags flags;
do
{
flags = (GlyphFlags)_reader.ReadUInt16();
Int32 componentIndex = _reader.ReadUInt16();
Int32 offsetX = 0;
Int32 offsetY = 0;
// Arguments are 16-bit or 8-bit, signed when ArgsAreXyValues is set and unsigned otherwise; the
// byte 0xFF gives -1 when signed and 255 when unsigned.
if ((flags & GlyphFlags.Arg1And2AreWords) != 0)
{
if ((flags & GlyphFlags.ArgsAreXyValues) != 0)
{
offsetX = _reader.ReadInt16();
offsetY = _reader.ReadInt16();
}
else
{
offsetX = _reader.ReadUInt16();
offsetY = _reader.ReadUInt16();
}
}
else if ((flags & GlyphFlags.ArgsAreXyValues) != 0)
{
offsetX = _reader.ReadSByte();
offsetY = _reader.ReadSByte();
}
else
{
offsetX = _reader.ReadByte();
offsetY = _reader.ReadByte();
}
glyph.GetOutline().SetOffsetX(MathHelper.Round(offsetX * glyph.GetOutline().GetScale()));
glyph.GetOutline().SetOffsetY(MathHelper.Round(offsetY * glyph.GetOutline().GetScale()));
if ((flags & GlyphFlags.WeHaveAScale) != 0)
{
ReadF2Dot14();
}
else if ((flags & GlyphFlags.WeHaveAnXAndYScale) != 0)
{
ReadF2Dot14();
ReadF2Dot14();
}
else if ((flags & GlyphFlags.WeHaveATwoByTwo) != 0)
{
ReadF2Dot14();
ReadF2Dot14();
ReadF2Dot14();
ReadF2Dot14();
}
// The recursive read moves the stream, so the position is saved and restored to continue with the
// next component record.
Int64 position = _reader.GetBaseStream().Position;
ReadGlyph(componentIndex, glyfHeader, glyph);
_reader.GetBaseStream().Position = position;
}
while ((flags & GlyphFlags.MoreComponents) != 0);
// Composite instructions are read and discarded.
if ((flags & GlyphFlags.WeHaveInstructions) != 0)
{
Int32 instructionLength = _reader.ReadUInt16();
_reader.ReadBytes(instructionLength);
}
}
private void ReadSimpleGlyph(Glyph glyph)
{
// The bounding box values after the contour count are skipped.
Int32 contourCount = _reader.ReadInt16();
_reader.ReadInt16();
_reader.ReadInt16();
_reader.ReadInt16();
_reader.ReadInt16();
Int32[] contourEnds = new Int32[contourCount];
for (int i = 0; i < contourCount; i++)
{
contourEnds[i] = _reader.ReadUInt16();
}
Int32 pointCount = 0;
// For increasing end indices this yields the last end plus one: ends 3 and 7 give 4 and then 8
// points.
for (Int32 i = 0; i < contourEnds.Length; i++)
{
pointCount = 1 + (pointCount < contourEnds[i] ? contourEnds[i] : pointCount);
}
int instructionLength = _reader.ReadUInt16();
_reader.ReadBytes(instructionLength);
byte[] pointFlags = new byte[pointCount];
for (Int32 i = 0; i < pointCount; i++)
{
byte flag = _reader.ReadByte();
pointFlags[i] = flag;
// When flag bit 3 (as returned by GetBits) is set, the next byte says how many following points
// reuse this flag. The loop stops at pointCount, so an oversized count cannot run past the array.
if (DataHelper.GetBits(pointFlags[i])[3])
{
Int32 repeatCount = _reader.ReadByte();
for (var r = 0; r < repeatCount && i + 1 < pointCount; r++)
{
i++;
pointFlags[i] = flag;
}
}
}
Int32[] xCoordinates = new Int32[pointCount];
for (Int32 i = 0; i < pointCount; i++)
{
bool[] bits = DataHelper.GetBits(pointFlags[i]);
// Bit 1 means a one-byte value whose sign comes from bit 4. Without bit 1, bit 4 keeps the array's
// default zero and otherwise a 16-bit value is read. Values are stored per point as read.
if (bits[1])
{
xCoordinates[i] = _reader.ReadByte() * (bits[4] ? 1 : -1);
}
else
{
xCoordinates[i] = bits[4] ? xCoordinates[i] : _reader.ReadInt16();
}
}
Int32[] yCoordinates = new Int32[pointCount];
for (Int32 i = 0; i < pointCount; i++)
{
bool[] bits = DataHelper.GetBits(pointFlags[i]);
if (bits[2])
{
yCoordinates[i] = _reader.ReadByte() * (bits[5] ? 1 : -1);
}
else
{
yCoordinates[i] = bits[5] ? yCoordinates[i] : _reader.ReadInt16();
}
}
Int32 contourIndex = 0;
for (Int32 i = 0; i < pointCount; i++)
{
bool[] bits = DataHelper.GetBits(pointFlags[i]);
// Marks the last point of each contour and moves on to the next end index; with no contours
// pointCount is zero and this loop does not run.
var isContourEnd = contourEnds[contourIndex] == i;
if (isContourEnd)
{
contourIndex++;
}
glyph.GetOutline().AddPoint(xCoordinates[i], yCoordinates[i], bits[0], isContourEnd);
}
}
/// <summary>
/// The arithmetic shift takes the signed top two bits as the integer part and the low 14 bits
/// divided by 16383 as the fraction: 0x6000 gives 1 + 8192/16383 ≈ 1.5, and 0xC000 gives -1.
/// </summary>
private float ReadF2Dot14()
{
Int16 value = _reader.ReadInt16();
Int32 integerPart = value >> 14;
float fraction = (value & 16383) / 16383f;
return integerPart + fraction;
}
private void ReadLocations(RecordHeader locaHeader)
{
// Offsets are read from the position given by the loca header's GetSize value.
_reader.GetBaseStream().Position = locaHeader.GetSize();
if (_isShortFormat)
{
var count = locaHeader.Length / 2;
_locations = new int[count];
for (int i = 0; i < count; i++)
{
// Short entries store half the byte offset, so a stored 0x0010 becomes offset 32.
_locations[i] = _reader.ReadUInt16() * 2;
}
}
else
{
var count = locaHeader.Length / 4;
_locations = new int[count];
for (int i = 0; i < count; i++)
{
_locations[i] = _reader.ReadInt32();
}
}
}
private void WriteLocations()
{
_locaStream = new MemoryStream();
EndianBinaryWriter writer = new EndianBinaryWriter(_locaStream);
if (_isShortFormat)
{
for (int i = 0; i < _newLocations.GetCount(); i++)
{
// Halving is exact because WriteGlyphs pads every record to an even length.
writer.WriteInt16(_newLocations[i] / 2);
}
}
else
{
for (int i = 0; i < _newLocations.GetCount(); i++)
{
writer.WriteInt32(_newLocations[i]);
}
}
}
/// <summary>
/// Each new glyph records its start offset. Simple glyphs are copied byte for byte. Composites are
/// rewritten with remapped component indices, and every record is padded to an even length. The
/// entry for the old index is written to the component stream for every glyph, empty ones included.
/// </summary>
private void WriteGlyphs(RecordHeader glyfHeader, EntryTable2 entries, FontOptions glyphMap)
{
var inverted = InvertMap(glyphMap);
_newLocations = new IndexList();
_glyfStream = new MemoryStream();
var glyfWriter = new EndianBinaryWriter(_glyfStream);
_componentStream = new MemoryStream();
var componentWriter = new EndianBinaryWriter(_componentStream);
// GetCount is evaluated on every pass, so components appended to the inverted map inside the loop
// are copied as well.
for (Int32 i = 0; i < inverted.GetCount(); i++)
{
_newLocations.Add((int)glyfWriter.GetBaseStream().Position);
Int32 glyphIndex = (Int32)inverted.GetByIndex(i);
// The following offset must exist to compute the record length, so the last location index is
// rejected here.
if (glyphIndex < 0 || glyphIndex + 1 >= _locations.Length)
{
throw new InvalidDataException("Glyph index is out of range.");
}
_reader.GetBaseStream().Position = glyfHeader.GetSize() + _locations[glyphIndex];
Int32 glyphLength = _locations[glyphIndex + 1] - _locations[glyphIndex];
if (glyphLength > 0)
{
Int16 contourCount = _reader.ReadInt16();
if (contourCount < 0)
{
// The negative contour count and the 8 bytes of bounds are copied unchanged.
glyfWriter.WriteInt16(contourCount);
byte[] bounds = _reader.ReadBytes(8);
glyfWriter.WriteBytes(bounds, 0, bounds.Length);
GlyphFlags flags;
do
{
flags = (GlyphFlags)_reader.ReadUInt16();
glyfWriter.WriteInt16((Int32)flags);
Int32 componentIndex = _reader.ReadUInt16();
var mapped = glyphMap[componentIndex];
Int32 newIndex;
if (mapped != null)
{
newIndex = (Int32)mapped;
}
else
{
// An unmapped component gets the key at the inverted map's last position plus one, and is added to
// both maps so that a later pass copies it.
newIndex = inverted.GetKey(inverted.GetCount() - 1) + 1;
glyphMap.Add(componentIndex, newIndex);
inverted.Add(newIndex, componentIndex);
}
// Argument and transform bytes are copied unchanged; only the component index is rewritten.
Byte[] arguments = _reader.ReadBytes(GetArgumentsSize(flags));
glyfWriter.WriteInt16(newIndex);
glyfWriter.WriteBytes(arguments, 0, arguments.Length);
}
while ((flags & GlyphFlags.MoreComponents) != 0);
if ((flags & GlyphFlags.WeHaveInstructions) != 0)
{
Int32 instructionLength = _reader.ReadUInt16();
byte[] instructions = _reader.ReadBytes(instructionLength);
glyfWriter.WriteInt16(instructionLength);
glyfWriter.WriteBytes(instructions, 0, instructions.Length);
}
}
else
{
// Rewinds over the contour count already read so that the whole record is copied.
_reader.GetBaseStream().Position -= 2;
Byte[] glyphData = _reader.ReadBytes(glyphLength);
glyfWriter.WriteBytes(glyphData, 0, glyphData.Length);
}
if (DataHelper.IsOdd(glyfWriter.GetBaseStream().Position))
{
glyfWriter.WriteByte(0);
}
}
entries.GetEntry(glyphIndex).WriteTo(componentWriter);
}
// A final end offset lets the last glyph's length be derived from the offset table.
_newLocations.Add((int)glyfWriter.GetBaseStream().Position);
}
/// <summary>
/// Two word arguments take 4 bytes and two byte arguments take 2. A single scale adds 2, an x and y
/// scale adds 4, and a 2x2 matrix adds 8, so word arguments with an x and y scale total 8 bytes.
/// </summary>
private static int GetArgumentsSize(GlyphFlags flags)
{
var size = 0;
if ((flags & GlyphFlags.Arg1And2AreWords) != 0)
{
size = 4;
}
else
{
size = 2;
}
if ((flags & GlyphFlags.WeHaveAScale) != 0)
{
size += 2;
}
else if ((flags & GlyphFlags.WeHaveAnXAndYScale) != 0)
{
size += 4;
}
else if ((flags & GlyphFlags.WeHaveATwoByTwo) != 0)
{
size += 8;
}
return size;
}
/// <summary>
/// Swaps keys and values, so the result maps new glyph indices back to old ones.
/// </summary>
private static FontOptions InvertMap(FontOptions map)
{
var inverted = new FontOptions();
for (int i = 0; i < map.GetCount(); i++)
{
int key = map.GetKey(i);
Int32 value = (Int32)map.GetByIndex(i);
inverted.Add(value, key);
}
return inverted;
}
}
