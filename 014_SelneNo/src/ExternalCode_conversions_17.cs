/*
 * Holds pieces of several image-format readers and writers that share no state with each other.
 * The JPEG 2000 box factory is the busiest path. A superbox parser reads each child's length and
 * type with ReadBoxHeader, asks the factory for a matching handler and calls that handler's reader
 * delegate on the payload. Bit flags in the image info's stride make the signature box come first
 * and let superboxes parse only once bit 0x2 is set. DngDocument keeps its decode callback
 * serializable by mirroring it as an enum that Json.NET writes and reads back. The resource reader
 * walks a big-endian, length-prefixed block of records padded to four bytes, and the palette
 * converter packs one bit per pixel, most significant bit first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Abstract. Represents the page descriptor in the Djvu file
/// </summary>
[global::Newtonsoft.Json.JsonObject(global::Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class DjvuPageHolder
    {
/// <summary>
/// Serialization here is opt-in, so this page reference is the only state Json.NET writes for the
/// holder.
/// </summary>
[global::Newtonsoft.Json.JsonProperty] private global::SelneNo.FileFormats.Djvu.DjvuPage page;
public DjvuPageHolder(global::SelneNo.FileFormats.Djvu.DjvuPage page)
{
this.page = page;
}
/// <summary>
/// Gets the source page.
/// </summary>
public global::SelneNo.FileFormats.Djvu.DjvuPage GetPage() {
return this.page;
}

/// <summary>
/// Sets the source page.
/// </summary>
private void SetPage(global::SelneNo.FileFormats.Djvu.DjvuPage value)
{
if (this.GetPage() != value)
this.page = value;
}
}

/// <summary>
/// Holds the decoded raw image data, the decode callback and the TIFF IFD info
/// </summary>
[global::Newtonsoft.Json.JsonObject(global::Newtonsoft.Json.MemberSerialization.OptIn)]
sealed class DngDocument
    {
/// <summary>
/// The callback in the next field carries no JsonProperty, so it is not written directly; it
/// travels as the enum exposed by LoadRawSerializable.
/// </summary>
[global::Newtonsoft.Json.JsonProperty] private global::SelneNo.FileFormats.Dng.Decoder.RawData imgdata;
private RawDataDecodeCallback activeCallback;
private enum HandlerKind
            {
                UnpackBitPackedRows, UnsupportedDecodeB, ReadRawRows, RebuildBayerQuadrants, ValidateSampleRange, UnsupportedDecodeC, DecodeStripTiles, DecodeXorPixelPairs, BuildToneCurveTable, RejectUnsupportedDng
            }
/// <summary>
/// Kept in step with activeCallback by UpdateHandlerKind; before any callback is set it holds the
/// first enum member, UnpackBitPackedRows.
/// </summary>
private HandlerKind handlerKind;
/// <summary>
/// Ten slots, each filled by the constructor so no element starts null; SetTiffIfds replaces the
/// whole array and gives no such guarantee.
/// </summary>
[global::Newtonsoft.Json.JsonProperty] private ImageInfo2[] tiffIfd = new ImageInfo2[10];
[global::Newtonsoft.Json.JsonProperty] private DrawingState2 tls = new DrawingState2();
/// <summary>
/// Json.NET calls this constructor and then fills the opt-in members, so deserialized values
/// overwrite the defaults built here.
/// </summary>
[global::Newtonsoft.Json.JsonConstructor] public DngDocument()
        {
// Raw Image data
this.imgdata = new global::SelneNo.FileFormats.Dng.Decoder.RawData();
for (var i = 0; i < this.tiffIfd.Length; i++)
this.tiffIfd[i] = new ImageInfo2();
}
/// <summary>
/// Gets LibRaw image decode outputs
/// </summary>
public global::SelneNo.FileFormats.Dng.Decoder.RawData GetRawImageData() {
return this.imgdata;
}

public void SetRawImageData(global::SelneNo.FileFormats.Dng.Decoder.RawData value)
{
this.imgdata = value;
}

/// <summary>
/// Gets the RawData decode callback
/// </summary>
public RawDataDecodeCallback GetActiveCallback() {
return this.activeCallback;
}

/// <summary>
/// Sets the RawData decode callback
/// </summary>
public void SetActiveCallback(RawDataDecodeCallback value)
{
this.activeCallback = value;
// Setting the callback also recomputes handlerKind, so the serialized enum always describes the
// current callback.
this.UpdateHandlerKind(value);
}

/// <summary>
/// Getter writes the enum; the setter goes through ApplyHandlerKind, then SetActiveCallback, then
/// UpdateHandlerKind, so on load both the callback and the enum are rebuilt from one value.
/// Example: a stored DecodeStripTiles restores the cached DecodeStripTiles delegate.
/// </summary>
[global::Newtonsoft.Json.JsonProperty]
private DngDocument.HandlerKind LoadRawSerializable
        {
get
            {
return this.handlerKind;
}
set
            {
this.ApplyHandlerKind(value);
}
        }
public ImageInfo2[] GetTiffIfds() {
return this.tiffIfd;
}

public void SetTiffIfds(ImageInfo2[] value)
{
this.tiffIfd = value;
}

public DrawingState2 GetLookupTable() {
return this.tls;
}

public void SetLookupTable(DrawingState2 value)
{
this.tls = value;
}

/// <summary>
/// One delegate per routine, shared by every DngDocument; each is created on first use by the `??`
/// assignment and then reused by both mapping methods.
/// </summary>
private static class HandlerCache
        {
public static RawDataDecodeCallback DefaultHandler;
public static RawDataDecodeCallback SecondHandler;
public static RawDataDecodeCallback ThirdHandler;
public static RawDataDecodeCallback FourthHandler;
public static RawDataDecodeCallback FifthHandler;
public static RawDataDecodeCallback SixthHandler;
public static RawDataDecodeCallback SeventhHandler;
public static RawDataDecodeCallback EighthHandler;
public static RawDataDecodeCallback NinthHandler;
public static RawDataDecodeCallback TenthHandler;
}
// Determines the handler kind that corresponds to the given callback.
private void UpdateHandlerKind(RawDataDecodeCallback fn)
        {
// Delegate equality compares method and target, so an equivalent callback built elsewhere still
// matches. A callback matching none of the ten, including null, falls to the final else. Example:
// after SetActiveCallback(null) the kind is UnpackBitPackedRows, and a JSON round trip then yields
// the UnpackBitPackedRows delegate instead of null.
if (fn == (DngDocument.HandlerCache.DefaultHandler ?? (DngDocument.HandlerCache.DefaultHandler = new RawDataDecodeCallback(DecoderRoutines.UnpackBitPackedRows))))
this.handlerKind = HandlerKind.UnpackBitPackedRows;
else if (fn == (DngDocument.HandlerCache.SecondHandler ?? (DngDocument.HandlerCache.SecondHandler = new RawDataDecodeCallback(DecoderRoutines.UnsupportedDecodeB))))
this.handlerKind = HandlerKind.UnsupportedDecodeB;
else if (fn == (DngDocument.HandlerCache.ThirdHandler ?? (DngDocument.HandlerCache.ThirdHandler = new RawDataDecodeCallback(DecoderRoutines.ReadRawRows))))
this.handlerKind = HandlerKind.ReadRawRows;
else if (fn == (DngDocument.HandlerCache.FourthHandler ?? (DngDocument.HandlerCache.FourthHandler = new RawDataDecodeCallback(DecoderRoutines.RebuildBayerQuadrants))))
this.handlerKind = HandlerKind.RebuildBayerQuadrants;
else if (fn == (DngDocument.HandlerCache.FifthHandler ?? (DngDocument.HandlerCache.FifthHandler = new RawDataDecodeCallback(DecoderRoutines.ValidateSampleRange))))
this.handlerKind = HandlerKind.ValidateSampleRange;
else if (fn == (DngDocument.HandlerCache.SixthHandler ?? (DngDocument.HandlerCache.SixthHandler = new RawDataDecodeCallback(DecoderRoutines.UnsupportedDecodeC))))
this.handlerKind = HandlerKind.UnsupportedDecodeC;
else if (fn == (DngDocument.HandlerCache.SeventhHandler ?? (DngDocument.HandlerCache.SeventhHandler = new RawDataDecodeCallback(DecoderRoutines.DecodeStripTiles))))
this.handlerKind = HandlerKind.DecodeStripTiles;
else if (fn == (DngDocument.HandlerCache.EighthHandler ?? (DngDocument.HandlerCache.EighthHandler = new RawDataDecodeCallback(DecoderRoutines.DecodeXorPixelPairs))))
this.handlerKind = HandlerKind.DecodeXorPixelPairs;
else if (fn == (DngDocument.HandlerCache.NinthHandler ?? (DngDocument.HandlerCache.NinthHandler = new RawDataDecodeCallback(DecoderRoutines.BuildToneCurveTable))))
this.handlerKind = HandlerKind.BuildToneCurveTable;
else if (fn == (DngDocument.HandlerCache.TenthHandler ?? (DngDocument.HandlerCache.TenthHandler = new RawDataDecodeCallback(DecoderRoutines.RejectUnsupportedDng))))
this.handlerKind = HandlerKind.RejectUnsupportedDng;
else
this.handlerKind = HandlerKind.UnpackBitPackedRows;
}
        /// <summary>
        /// Inverse of UpdateHandlerKind; an enum value outside the ten cases matches nothing and
        /// leaves the callback as it was.
        /// </summary>
        private void ApplyHandlerKind(HandlerKind value)
        {
switch (value)
            {
case HandlerKind.UnpackBitPackedRows:
this.SetActiveCallback(DngDocument.HandlerCache.DefaultHandler ?? (DngDocument.HandlerCache.DefaultHandler = new RawDataDecodeCallback(DecoderRoutines.UnpackBitPackedRows)));
break;
case HandlerKind.UnsupportedDecodeB:
this.SetActiveCallback(DngDocument.HandlerCache.SecondHandler ?? (DngDocument.HandlerCache.SecondHandler = new RawDataDecodeCallback(DecoderRoutines.UnsupportedDecodeB)));
break;
case HandlerKind.ReadRawRows:
this.SetActiveCallback(DngDocument.HandlerCache.ThirdHandler ?? (DngDocument.HandlerCache.ThirdHandler = new RawDataDecodeCallback(DecoderRoutines.ReadRawRows)));
break;
case HandlerKind.RebuildBayerQuadrants:
this.SetActiveCallback(DngDocument.HandlerCache.FourthHandler ?? (DngDocument.HandlerCache.FourthHandler = new RawDataDecodeCallback(DecoderRoutines.RebuildBayerQuadrants)));
break;
case HandlerKind.ValidateSampleRange:
this.SetActiveCallback(DngDocument.HandlerCache.FifthHandler ?? (DngDocument.HandlerCache.FifthHandler = new RawDataDecodeCallback(DecoderRoutines.ValidateSampleRange)));
break;
case HandlerKind.UnsupportedDecodeC:
this.SetActiveCallback(DngDocument.HandlerCache.SixthHandler ?? (DngDocument.HandlerCache.SixthHandler = new RawDataDecodeCallback(DecoderRoutines.UnsupportedDecodeC)));
break;
case HandlerKind.DecodeStripTiles:
this.SetActiveCallback(DngDocument.HandlerCache.SeventhHandler ?? (DngDocument.HandlerCache.SeventhHandler = new RawDataDecodeCallback(DecoderRoutines.DecodeStripTiles)));
break;
case HandlerKind.DecodeXorPixelPairs:
this.SetActiveCallback(DngDocument.HandlerCache.EighthHandler ?? (DngDocument.HandlerCache.EighthHandler = new RawDataDecodeCallback(DecoderRoutines.DecodeXorPixelPairs)));
break;
case HandlerKind.BuildToneCurveTable:
this.SetActiveCallback(DngDocument.HandlerCache.NinthHandler ?? (DngDocument.HandlerCache.NinthHandler = new RawDataDecodeCallback(DecoderRoutines.BuildToneCurveTable)));
break;
case HandlerKind.RejectUnsupportedDng:
this.SetActiveCallback(DngDocument.HandlerCache.TenthHandler ?? (DngDocument.HandlerCache.TenthHandler = new RawDataDecodeCallback(DecoderRoutines.RejectUnsupportedDng)));
break;
            }
}
    }

internal sealed class OpenDocumentPostProcessor : OdObjectVisitor
    {
    protected override void VisitObject(VectorRasterizationContext context, global::SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
// The context is flagged dirty before bpmp runs on its rasterizer, for every object visited.
context.SetDirty(true);
context.GetRasterizer().bpmp();
}
}

/// <summary>
/// Specifies an image properties.
/// </summary>
internal sealed class ImageHeaderInfo3
    {
/// <summary>
/// Plain value holder: no setter validates or relates these fields, and the array setters keep the
/// caller's array reference, so later changes to that array show through the getters.
/// </summary>
private uint startOffset;
private uint endOffset;
private uint dataSize;
private uint recordCount;
private uint checksum;
private uint stride;
private uint height;
private uint width;
private uint flags;
private int mode;
private uint[] samples;
private uint[] weights;
private uint[] offsets;
private uint[] lengths;
public uint GetStartOffset() {
return this.startOffset;
}

public void SetStartOffset(uint value)
{
this.startOffset = value;
}

public uint GetEndOffset() {
return this.endOffset;
}

public void SetEndOffset(uint value)
{
this.endOffset = value;
}

public uint GetDataSize() {
return this.dataSize;
}

public void SetDataSize(uint value)
{
this.dataSize = value;
}

public uint GetRecordCount() {
return this.recordCount;
}

public void SetRecordCount(uint value)
{
this.recordCount = value;
}

public uint GetChecksum() {
return this.checksum;
}

public void SetChecksum(uint value)
{
this.checksum = value;
}

public uint GetStride() {
return this.stride;
}

public void SetStride(uint value)
{
this.stride = value;
}

public uint GetHeight() {
return this.height;
}

public void SetHeight(uint value)
{
this.height = value;
}

public uint GetWidth() {
return this.width;
}

public void SetWidth(uint value)
{
this.width = value;
}

public uint[] GetSamples() {
return this.samples;
}

public void SetSamples(uint[] value)
{
this.samples = value;
}

public uint[] GetWeights() {
return this.weights;
}

public void SetWeights(uint[] value)
{
this.weights = value;
}

public uint GetFlags() {
return this.flags;
}

public void SetFlags(uint value)
{
this.flags = value;
}

public int GetMode() {
return this.mode;
}

public void SetMode(int value)
{
this.mode = value;
}

public uint[] GetOffsets() {
return this.offsets;
}

public void SetOffsets(uint[] value)
{
this.offsets = value;
}

public uint[] GetLengths() {
return this.lengths;
}

public void SetLengths(uint[] value)
{
this.lengths = value;
}
}

/// <summary>
/// Creates handlers for the JPEG 2000 header boxes and parses their binary data
/// </summary>
internal sealed partial class ChunkHandlerFactory
    {
private static ChunkHandlerFactory instance;
/// <summary>
/// Created lazily on the first call and reused after that; the factory has no instance state.
/// </summary>
public static ChunkHandlerFactory GetInstance() {
// use a single shared instance of this class
if (instance == null)
instance = new ChunkHandlerFactory();
return instance;
}

/// <summary>
/// Pairs a top-level box kind with its parser delegate in a new holder on each call; any other kind
/// gives null.
/// </summary>
public PrimaryAndSecondaryHolder CreateBoxHandler(BoxKind value)
{
switch (value)
            {
case BoxKind.FileType:
var fileTypeHandler = new PrimaryAndSecondaryHolder();
fileTypeHandler.SetPrimary(value);
fileTypeHandler.SetSecondary(new ChunkReader(ParseFileTypeBox));
return fileTypeHandler;
case BoxKind.Signature:
var signatureHandler = new PrimaryAndSecondaryHolder();
signatureHandler.SetPrimary(value);
signatureHandler.SetSecondary(new ChunkReader(ParseSignatureBox));
return signatureHandler;
case BoxKind.Jp2Header:
var headerHandler = new PrimaryAndSecondaryHolder();
headerHandler.SetPrimary(value);
headerHandler.SetSecondary(new ChunkReader(ParseHeaderBox));
return headerHandler;
}
return null;
}
/// <summary>
/// Dispatch table for children of the header superbox; ParseHeaderBox treats a null result as an
/// unknown child rather than an error.
/// </summary>
public ContextHolder5 CreateBlockHandler(BlockKind value)
{
switch (value)
            {
case BlockKind.ImageHeader:
var imageHeaderHandler = new ContextHolder5();
imageHeaderHandler.SetPrimaryTarget(BlockKind.ImageHeader);
imageHeaderHandler.SetSecondaryTarget(new ChunkReader(ParseImageHeaderBox));
return imageHeaderHandler;
case BlockKind.ComponentMapping:
var componentMappingHandler = new ContextHolder5();
componentMappingHandler.SetPrimaryTarget(BlockKind.ComponentMapping);
componentMappingHandler.SetSecondaryTarget(new ChunkReader(ParseComponentMappingBox));
return componentMappingHandler;
case BlockKind.Palette:
var paletteHandler = new ContextHolder5();
paletteHandler.SetPrimaryTarget(BlockKind.Palette);
paletteHandler.SetSecondaryTarget(new ChunkReader(ParsePaletteBox));
return paletteHandler;
case BlockKind.Resolution:
var resolutionHandler = new ContextHolder5();
resolutionHandler.SetPrimaryTarget(BlockKind.Resolution);
resolutionHandler.SetSecondaryTarget(new ChunkReader(ParseResolutionBox));
return resolutionHandler;
case BlockKind.BitsPerComponent:
var bitsPerComponentHandler = new ContextHolder5();
bitsPerComponentHandler.SetPrimaryTarget(BlockKind.BitsPerComponent);
bitsPerComponentHandler.SetSecondaryTarget(new ChunkReader(ParseBitsPerComponentBox));
return bitsPerComponentHandler;
case BlockKind.ColourSpecification:
var colourHandler = new ContextHolder5();
colourHandler.SetPrimaryTarget(BlockKind.ColourSpecification);
colourHandler.SetSecondaryTarget(new ChunkReader(ParseColourSpecificationBox));
return colourHandler;
case BlockKind.ChannelDefinition:
var channelDefinitionHandler = new ContextHolder5();
channelDefinitionHandler.SetPrimaryTarget(BlockKind.ChannelDefinition);
channelDefinitionHandler.SetSecondaryTarget(new ChunkReader(ParseChannelDefinitionBox));
return channelDefinitionHandler;
default:
return null;
}
}
/// <summary>
/// Dispatch table for children of the resolution superbox, covering only the capture and display
/// kinds.
/// </summary>
public ComponentHolder CreateTagHandler(Style value)
{
switch (value)
            {
case Style.CaptureResolution:
var captureHandler = new ComponentHolder();
captureHandler.SetPrimary(Style.CaptureResolution);
captureHandler.SetSecondary(new ChunkReader(this.ParseCaptureResolutionBox));
return captureHandler;
case Style.DisplayResolution:
var displayHandler = new ComponentHolder();
displayHandler.SetPrimary(Style.DisplayResolution);
displayHandler.SetSecondary(new ChunkReader(ParseDisplayResolutionBox));
return displayHandler;
}
return null;
}
/// <summary>
/// Reads four 2-byte fields and then two 1-byte fields, moving srcOffset past each one, for 10
/// bytes in all, which is why both callers require size of at least 0xA. targetOffset is only
/// scratch space and is narrowed to each field's width.
/// </summary>
private static DeviceResolution ReadResolution(byte[] src, uint srcOffset)
{
uint targetOffset = default;
var result = new DeviceResolution();
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 2);
srcOffset += 2;
result.SetXNumerator((ushort)targetOffset);
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 2);
srcOffset += 2;
result.SetXDenominator((ushort)targetOffset);
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 2);
srcOffset += 2;
result.SetYNumerator((ushort)targetOffset);
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 2);
srcOffset += 2;
result.SetYDenominator((ushort)targetOffset);
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 1);
srcOffset += 1;
result.SetXExponent((byte)targetOffset);
BinaryReadHelpers.ReadUInt32(src, srcOffset, ref targetOffset, 1);
srcOffset += 1;
result.SetYExponent((byte)targetOffset);
return result;
}
// Parse display resolution box
private bool ParseDisplayResolutionBox(TiffImageInfo info, byte[] data, uint offset, uint size)
{
// 10 bytes = 4 × 2 + 2 × 1; a shorter payload is rejected, and bytes past the tenth are ignored.
if (size < 0xA)
return false;
var resolution = ReadResolution(data, offset);
// The display box's values are stored through SetVerticalResolution.
info.SetVerticalResolution(resolution);
return true;
}
// Parse capture resolution box
private bool ParseCaptureResolutionBox(TiffImageInfo info, byte[] data, uint offset, uint size)
{
if (size < 0xA)
return false;
var resolution = ReadResolution(data, offset);
// The capture box's values are stored through SetHorizontalResolution.
info.SetHorizontalResolution(resolution);
return true;
}
// Parse bits per component box
private bool ParseBitsPerComponentBox(TiffImageInfo info, byte[] data, uint offset, uint size)
{
// One byte per component, so the payload must equal the column count exactly. Example: 3 columns
// need size 3; size 4 returns false.
if (size != info.GetColumns())
return false;
for (var i = 0; i < info.GetColumns(); i++)
                {
// Missing entries are created so each read has an object to store into.
if (info.GetEntries()[i] == null)
                        {
info.GetEntries()[i] = new IndexHolder();
}
var maskIndex = (uint)info.GetEntries()[i].GetFirstValue();
BinaryReadHelpers.ReadUInt32(data, offset, ref maskIndex, 1);
offset++;
info.GetEntries()[i].SetFirstValue((int)maskIndex);
}
return true;
}
// Parse resolution superbox
private bool ParseResolutionBox(TiffImageInfo info, byte[] data, uint offset, uint size)
{
var tagIndex = 0x0u;
var record = new ScanLineMetrics();
// Requires bit 0x2 in the stride flags to be set before this superbox can be parsed.
if ((info.GetStride() & 0x2u) != 0x2u)
return false;
// Cleared first so the unknown-child mask below reflects only children of this superbox.
info.SetDataLength(0x0);
info.SetHasResolution(true);
// Each pass consumes one child box. Example: size 30 and a child of total length 22 with an 8-byte
// header give a 14-byte payload; offset moves 8 and then 14, and size drops to 8 for the next
// child.
while (size > 0)
                {
if (!this.ReadBoxHeader(record, data, offset, ref tagIndex, size))
{
return false;
}
// A child claiming more bytes than remain in the parent is rejected.
if (record.GetFirstValue() > size)
{
return false;
}
var childHandler = this.CreateTagHandler((Style)record.GetSecondValue());
// Payload length is the box's total length minus the 8- or 16-byte header that ReadBoxHeader
// reported in tagIndex.
var tag_value_count = (uint)record.GetFirstValue() - tagIndex;
offset += tagIndex;
if (childHandler != null)
                    {
if (!childHandler.GetSecondary()(info, data, offset, tag_value_count))
                            return false;
}
else
                    {
// An unknown child is not an error: the mask is ORed into the data length and its payload is
// skipped.
info.SetDataLength(info.GetDataLength() | 0x7FFFFFFFu);
}
offset += tag_value_count;
size -= (uint)record.GetFirstValue();
}
// Bit 0x4 is set only after every child has been consumed without failure.
info.SetStride(info.GetStride() | 0x4u);
return true;
}
// Parse header superbox
private bool ParseHeaderBox(TiffImageInfo info, byte[] data, uint offset, uint size)
{
var tagIndex = 0x0u;
var record = new ScanLineMetrics();
// Same gating and loop as ParseResolutionBox, but children are dispatched through
// CreateBlockHandler.
if ((info.GetStride() & 0x2u) != 0x2u)
return false;
info.SetDataLength(0x0);
while (size > 0)
                {
if (!this.ReadBoxHeader(record, data, offset, ref tagIndex, size))
{
return false;
}
if (record.GetFirstValue() > size)
{
return false;
}
var childHandler = this.CreateBlockHandler((BlockKind)record.GetSecondValue());
var tag_value_count = (uint)record.GetFirstValue() - tagIndex;
// offset is calculated
offset += tagIndex;
if (childHandler != null)
                    {
// A failing child aborts the whole superbox with false, though changes earlier children made to
// info stay in place.
if (!childHandler.GetSecondaryTarget()(info, data, offset, tag_value_count))
                            return false;
}
else
                    {
// no handler matches the child box
info.SetDataLength(info.GetDataLength() | 0x7FFFFFFFu);
}
// next sub box
offset += tag_value_count;
size -= (uint)record.GetFirstValue();
}
info.SetStride(info.GetStride() | 0x4u);
return true;
}
// Tries to parse box header from the record stream
private bool ReadBoxHeader(ScanLineMetrics record, byte[] source, uint sourceOffset, ref uint tagIndex, uint dataSize)
{
uint type = 0u;
// A header needs at least 8 bytes: a 4-byte length followed by a 4-byte type.
if (dataSize < 0x8)
return false;
BinaryReadHelpers.ReadUInt32(source, sourceOffset, ref type, 4);
sourceOffset += 4;
record.SetFirstValue((int)type);
BinaryReadHelpers.ReadUInt32(source, sourceOffset, ref type, 4);
sourceOffset += 4;
record.SetSecondValue((int)type);
tagIndex = 0x8;
// A length of 1 marks the extended form, which needs 16 bytes and takes its real length from a
// further 8-byte field.
if (record.GetFirstValue() == 1)
{
var iscompressed = 0u;
if (dataSize < 0x10)
                        return false;
BinaryReadHelpers.ReadUInt32(source, sourceOffset, ref iscompressed, 4);
sourceOffset += 4;
tagIndex += 0x4;
// The first word of the extended length (iscompressed) must be zero, so only lengths that fit in
// 32 bits are accepted.
if (iscompressed != 0)
                        return false;
BinaryReadHelpers.ReadUInt32(source, sourceOffset, ref type, 4);
sourceOffset += 4;
tagIndex += 0x4;
// Example: words 1, type, 0 and 40 give a length of 40 and tagIndex 16, leaving a 24-byte payload.
record.SetFirstValue((int)type);
if (record.GetFirstValue() == 0)
                        return false;
}
else
                {
// A zero length is rejected in the plain form just as in the extended form.
if (record.GetFirstValue() == 0)
return false;
}
return true;
}
// Signature box must hold the fixed signature and come first
private bool ParseSignatureBox(TiffImageInfo braker, byte[] data, uint dataOffset, uint dataSize)
{
uint value32 = 0x0;
// A nonzero stride means some earlier box already set a flag, so the signature box is accepted
// only as the first box.
if (braker.GetStride() != 0)
                return false;
// The payload must be exactly 4 bytes and equal the fixed constant checked below.
if (dataSize != 4)
                return false;
BinaryReadHelpers.ReadUInt32(data, dataOffset, ref value32, 4);
if (value32 != 0x0D0A870A)
                return false;
// Bit 0x1 records that the signature was seen.
braker.SetStride(braker.GetStride() | 0x1u);
return true;
}
}

/// <summary>
/// Reads a filter effects resource block
/// </summary>
internal sealed class ResourceFileReader : IStreamProbe
    {
public bool IsValidHeader(global::SelneNo.StreamContainer a, int b)
{
// Reads 8 bytes from the current position and leaves the stream advanced; a short read returns
// false.
bool result = false;
var flagbytes = new byte[0x8];
if (a.Read(flagbytes) == 0x8)
{
var infrontFlag = ByteOrderConverter.ReadInt32BigEndian(flagbytes, 0);
var backFlag = ByteOrderConverter.ReadInt32BigEndian(flagbytes, 0x4);
// The first big-endian word must match one constant, and the second may match either of two.
result = infrontFlag == 0x3842494D && (0x46456964 == backFlag || 0x46586964 == backFlag);
}
return result;
}
public ResourceBase ReadHeader(global::SelneNo.StreamContainer a, int b)
{
// Seeks to byte 4 whatever the current position is, so version is the second word that
// IsValidHeader tested.
a.Seek(0x4, global::SelneNo.SeekOrigin.Begin);
var tmp = PsdIoHelpers.ReadBytes(a, 0x4);
var version = ByteOrderConverter.ReadInt32BigEndian(tmp, 0);
tmp = PsdIoHelpers.ReadBytes(a, 0x4);
var totalLen = ByteOrderConverter.ReadInt32BigEndian(tmp, 0); // read how many bytes to end of block
// start is taken after the length field, so totalLen counts the bytes that follow it, subVersion
// included.
var start = a.Position;
var subVersion = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var chuncks = new System.Collections.Generic.List<PsdLayerRecord>();
// Reads records until the position reaches start + totalLen; a record that runs past that point
// simply ends the loop.
while (a.Position < totalLen + start)
                {
var chunk = ReadRecord(a);
chuncks.Add(chunk);
                    // align chunk to a 4 byte boundary
var fillBytes = chunk.Length % 4;
fillBytes = fillBytes != 0 ? 4 - fillBytes : 0; // uneven?
a.Seek(a.Position + fillBytes, global::SelneNo.SeekOrigin.Begin); // move to next chunk
}
return new FilterEffectMaskBlock(version, subVersion, chuncks.ToArray());
}
private static PsdLayerRecord ReadRecord(global::SelneNo.StreamContainer a)
            {
// Fields in order: an 8-byte value, a padded Pascal string, one byte, another 8-byte value, then
// four 4-byte rectangle edges.
var db = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(a, 0x8), 0);
var ftag = PsdIoHelpers.ReadPaddedPascalString(a);
var lenmod2 = PsdIoHelpers.ReadBytes(a, 0x1)[0];
var length = 0;
var tmp = PsdIoHelpers.ReadBytes(a, 0x8);
var dc = ByteOrderConverter.ReadInt64BigEndian(tmp, 0);
length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var xres = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var yres = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var bound = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
// The edges are read as top, left, bottom, right. Example: 10, 20, 110, 220 give Rectangle(20, 10,
// 200, 100).
var rectangle = new global::SelneNo.Rectangle(xres, length, bound - xres, yres - length);
int alength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var save = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
var channels = new System.Collections.Generic.List<PsdChannelInfo>();
// Each channel is preceded by a 4-byte flag equal to 1, and any other value ends the list; a
// channel's id is its index in the list.
bool haveMask = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0) == 1;
while (haveMask)
                {
var mask = ReadChannel(a, (short)channels.Count);
channels.Add(mask);
haveMask = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0) == 1;
}
// Skips the slots that save declares beyond the channels actually read. Example: save 4 with 3
// channels skips 4 bytes; if more channels were read than save, the negative count throws in
// EnsureAvailable.
var missing = save * 4 - channels.Count * 4;
EnsureAvailable(a, missing);
PsdIoHelpers.ReadBytes(a, missing);
PsdChannelInfo maskChannel = null;
// A second flag of 1 means one optional mask channel follows, read with id 0.
haveMask = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0) == 1;
if (haveMask)
{
maskChannel = ReadChannel(a, 0);
}
var eofFlag = PsdIoHelpers.ReadBytes(a, 0x1)[0];
length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
xres = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
yres = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
bound = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(a, 0x4), 0);
// A second rectangle with the same top, left, bottom, right layout.
var bbox = new global::SelneNo.Rectangle(xres, length, bound - xres, yres - length);
// A final channel is always read, with id 0.
var lastChannel = ReadChannel(a, 0);
return new PsdLayerRecord(ftag, rectangle, alength, save, channels.ToArray(), maskChannel, bbox, lastChannel);
            }
private static PsdChannelInfo ReadChannel(global::SelneNo.StreamContainer a, short b)
            {
// The stored length includes the 2 compression bytes. Example: a length of 2 yields an empty data
// array.
var dbtmp = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(a, 0x8), 0);
var compression = (global::SelneNo.FileFormats.Psd.CompressionMethod)ByteOrderConverter.ReadInt16BigEndian(PsdIoHelpers.ReadBytes(a, 0x2), 0);
// The range 2 to int.MaxValue keeps length − 2 non-negative and makes the cast to int below exact.
if (dbtmp < 0x2 || dbtmp > int.MaxValue)
throw new global::System.IO.InvalidDataException("Channel data length is out of range.");
EnsureAvailable(a, dbtmp - 0x2);
var data = PsdIoHelpers.ReadBytes(a, dbtmp - 0x2);
var tmp4 = new PsdChannelInfo();
tmp4.SetChannelId(b);
tmp4.SetLength((int)dbtmp);
tmp4.SetCompressionMethod(compression);
tmp4.SetData(data);
return tmp4;
            }
private static void EnsureAvailable(global::SelneNo.StreamContainer a, long count)
            {
// Throws before any read when count is negative or exceeds the bytes left in the stream.
if (count < 0 || count > a.Length - a.Position)
throw new global::System.IO.InvalidDataException("Block length exceeds the remaining stream data.");
            }
    }

/// <summary>
/// Packs palette indices into rows of one bit per pixel
/// </summary>
internal sealed class IndexedPixelConverter2 : PackedPaletteCodec
    {
protected override void PackRow(byte[] array, int[] bpp, global::SelneNo.Rectangle srcRect, PixelHeader dstData)
{
int row, scol, dbit, width;
byte dstByte;
int sbit, sval, height = srcRect.Height, sw = srcRect.Width;
for (row = 0; row < height; row++)
            {                
// Source pixels are contiguous with sw values per row, so there is no source stride.
scol = sw *  row;
// The destination byte comes from dje_zJQ6AD9KNLLRCB9Q_ejd times the row, and every row starts at
// bit dje_zVAMH5CB2HEUMKXQ_ejd.
dbit = dstData.dje_zJQ6AD9KNLLRCB9Q_ejd * row;
sbit = dstData.dje_zVAMH5CB2HEUMKXQ_ejd;
width = sw;
while (width > 0)
                {
// Fills at most the bits left in the current byte. Example: sbit 5 and width 10 write 3 bits into
// the first byte, then 7 into the next byte starting at bit 0.
var wcnt = System.Math.Min(width, 0x8 - sbit);
// New bits are ORed into the existing destination byte, so bits already set there stay set.
dstByte = array[dbit];
for (var i = 0; i < wcnt; i++)
                        {
sval = cynm().GetNearestColorIndex(bpp[scol++]);
// Only the lowest bit of the nearest palette index is kept, placed at bit 7 − sbit, so the first
// pixel in a byte lands in the most significant bit.
sval = (sval & 0x1) << (0x7 - sbit);
dstByte |= (byte)sval;                                
sbit++;
}
width -= wcnt;
array[dbit++] = dstByte;
// Every byte after the first partial one starts at bit 0.
sbit = 0;
}
}
}
    }
