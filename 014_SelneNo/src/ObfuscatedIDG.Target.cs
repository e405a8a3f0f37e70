/*
 * Groups helpers for an imaging and document library: a forward-only stream wrapper that caps
 * reads and checksums traffic, a container writer, record parsers for several vector and raster
 * formats, and small data holders. The container writer has a required call order. Initialize
 * fills the state from a header, Save writes the leading blocks and reserves an 8-byte slot before
 * the codec writes its data, and Finish back-patches that slot with the final length, so the
 * output stream must allow seeking. The parsers read fields in a fixed sequence and skip fixed
 * byte counts, so each position depends on every earlier read.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Wraps a stream, optionally limits the number of bytes read and keeps a checksum of the transferred bytes.
/// </summary>
[Configuration(FormatKind.Standard)]
internal sealed class LimitedStream : System.IO.Stream
{
/// <summary>
/// When true, Close closes only this wrapper and leaves the wrapped stream to its owner; the public
/// constructors without a keepOpen argument set it to true.
/// </summary>
[Serialized]
private bool leaveOpen;
/// <summary>
/// Counts and checksums every byte that passes through Read or Write; its byte count doubles as
/// Position, so reads and writes share one counter.
/// </summary>
[Serialized]
private Crc32 crc;
[Serialized]
private System.IO.Stream stream;

public LimitedStream(System.IO.Stream underlyingStream)
:this(true, UnlimitedLength, underlyingStream)
{
}

public LimitedStream(System.IO.Stream underlyingStream, bool keepOpen)
:this(keepOpen, UnlimitedLength, underlyingStream)
{
}

/// <summary>
/// Rejects negative sizes so a caller cannot pass the internal unlimited marker -99; the check runs
/// after the chained constructor has already stored the value.
/// </summary>
public LimitedStream(System.IO.Stream underlyingStream, long streamSize)
:this(true, streamSize, underlyingStream)
{
if (streamSize < 0)
{
throw new System.ArgumentException(StringTable.GetString(1522895048));
}
}

/// <summary>
/// Same negative-size check as the two-argument form, with the keep-open choice passed through.
/// </summary>
public LimitedStream(System.IO.Stream underlyingStream, long streamSize, bool keepOpen)
:this(keepOpen, streamSize, underlyingStream)
{
if (streamSize < 0)
{
throw new System.ArgumentException(StringTable.GetString(1522895048));
}
}

/// <summary>
/// -99 marks no limit; this initializer gives the serialization constructor an unlimited stream,
/// while the private constructor overwrites it.
/// </summary>
private readonly long maxLength = -99L;

[DefaultConstructor]
private protected LimitedStream() {}
/// <summary>
/// Initializes a new instance of the <see cref="LimitedStream"/> class.
/// </summary>
/// <param name="keepUnderlyingStreamOpen">if set to <c>true</c> [keep underlying stream open].</param>
/// <param name="streamSize">Size of the stream.</param>
/// <param name="underlyingStream">The underlying stream.</param>
private LimitedStream(bool keepUnderlyingStreamOpen, long streamSize, System.IO.Stream underlyingStream)
{
stream = underlyingStream;
// Each instance starts a fresh checksum, so Position begins at zero wherever the wrapped stream
// currently is.
crc = new Crc32();
maxLength = streamSize;
leaveOpen = keepUnderlyingStreamOpen;
}

private static readonly long UnlimitedLength = -99L;

/// <summary>
/// Gets a value indicating whether the current stream supports reading.
/// </summary>
public override bool CanRead
{
get
{
return stream.CanRead;
}
}

/// <summary>
/// Gets a value indicating whether the current stream supports seeking.
/// </summary>
public override bool CanSeek
{
get
{
// Seeking is refused; Position is derived from the checksum's byte count, which only grows.
return false;
}
}

/// <summary>
/// Gets a value indicating whether the current stream supports writing.
/// </summary>
public override bool CanWrite
{
get
{
return stream.CanWrite;
}
}

/// <summary>
/// Returns the running checksum of all bytes read and written so far, not a byte count; GetPosition
/// gives the count.
/// </summary>
public int GetCount()
{
return crc.GetChecksum();
}

/// <summary>
/// Gets the value indicating whether the underlying stream stays open when this stream is closed.
/// </summary>
/// <returns></returns>
public bool GetLeaveOpen()
{
return leaveOpen;
}

/// <summary>
/// Sets the value indicating whether the underlying stream stays open when this stream is closed.
/// </summary>
/// <param name="value">if set to <c>true</c> [value].</param>
public void SetLeaveOpen(bool value)
{
leaveOpen = value;
}

/// <summary>
/// Gets the length in bytes of the stream.
/// </summary>
public override long Length
{
get
{
// Without a limit the wrapped stream's own length is reported, which a non-seekable stream may
// refuse; with a limit the cap is reported even if fewer bytes remain.
if (maxLength == UnlimitedLength)
{
return stream.Length;
}

return maxLength;
}
}

/// <summary>
/// Gets the position within the current stream.
/// </summary>
public override long Position
{
get
{
// Bytes read plus bytes written, as counted by the checksum.
return crc.GetByteCount();
}

set
{
throw new System.NotSupportedException();
}
}

/// <summary>
/// Gets the position.
/// </summary>
/// <returns></returns>
public long GetPosition()
{
return crc.GetByteCount();
}

/// <summary>
/// Gets or sets the data.
/// </summary>
/// <value>The data.</value>
[Serialized]
private protected byte[] Bytes
{
get
{
if (stream == null)
{
return null;
}

var data = new Byte[stream.Length];
long position = stream.Position;
stream.Position = 0;
StreamHelpers2.ReadFully(stream, data, 0, (Int32)stream.Length);
stream.Position = position;
return data;
}

set
{
// A null value leaves the current wrapped stream in place; otherwise the data goes into a new
// temporary file stream, whose position ends after the written bytes.
if (value != null)
{
stream = new TempFileStream();
stream.Write(value, 0, value.Length);
}
}
}

/// <summary>
/// Closes the current stream and, unless it is kept open, the underlying stream.
/// </summary>
public override void Close()
{
// The base Close runs first; the wrapped stream is closed only when this wrapper owns it.
base.Close();
if (!leaveOpen)
{
stream.Close();
}
}

/// <summary>
/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
/// </summary>
public override void Flush()
{
stream.Flush();
}

/// <summary>
/// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
/// </summary>
/// <param name="buffer">An array of bytes.</param>
/// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing the data read from the current stream.</param>
/// <param name="count">The maximum number of bytes to be read from the current stream.</param>
/// <returns>
/// The total number of bytes read into the buffer.
/// </returns>
public override int Read(byte[] buffer, int offset, int count)
{
// With a limit, the request is shortened to the bytes remaining. For a limit of 100 with 90
// already counted, a request of 20 becomes 10, and once 100 are counted every call returns 0
// without touching the wrapped stream.
int toRead = count;
if (maxLength != UnlimitedLength)
{
if (crc.GetByteCount() >= maxLength)
{
return 0;
}
long num = maxLength - crc.GetByteCount();
if (num < count)
{
// num lies between 1 and count here, so the cast to int cannot lose value.
toRead = (int) (uint) num;
}
}
int num2 = stream.Read(buffer, offset, toRead);
// Only bytes actually delivered are checksummed, so a short read advances Position by exactly its
// return value.
if (num2 > 0)
{
crc.UpdateChecksum(buffer, offset, num2);
}
return num2;
}

public override long Seek(long offset, System.IO.SeekOrigin origin)
{
throw new System.NotSupportedException();
}

public override void SetLength(long value)
{
throw new System.NotSupportedException();
}

/// <summary>
/// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
/// </summary>
/// <param name="buffer">An array of bytes.</param>
/// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
/// <param name="count">The number of bytes to be written to the current stream.</param>
public override void Write(byte[] buffer, int offset, int count)
{
// Writes are not capped by the limit; the checksum is updated before the wrapped write, so the
// bytes count toward Position even if that write throws.
if (count > 0)
{
crc.UpdateChecksum(buffer, offset, count);
}
stream.Write(buffer, offset, count);
}
}
[Label]
internal sealed class Marker
{
public Marker() {}
}
/// <summary>
/// Stack of render contexts whose top is the last list element. It starts with one context, so
/// GetCurrentContext works on a fresh instance, while the other getters index the last element of
/// inner lists and throw ArgumentOutOfRangeException when those lists are empty.
/// </summary>
internal sealed class ContextStack2
{
public readonly System.Collections.Generic.List<RenderState10> contexts = new System.Collections.Generic.List<RenderState10>{new RenderState10()};
public ContextStack2() {}
internal RenderState10 GetCurrentContext()
{
return contexts[contexts.Count - 1];
}
internal ElementCollector GetCurrentEntry()
{
return GetCurrentContext().Elements[GetCurrentContext().Elements.Count - 1];
}
internal BlockFrame GetCurrentBlock()
{
return GetCurrentContext().Transforms[GetCurrentContext().Transforms.Count - 1];
}
/// <summary>
/// Goes through the current entry, so it fails the same way when that entry's lists are empty.
/// </summary>
internal GroupNode2 GetCurrentScope()
{
return GetCurrentEntry().GetRootContent();
}
internal RevisionMarker GetCurrentLayer()
{
return GetCurrentContext().Options;
}
internal LayerChannelState GetCurrentFrame()
{
return GetCurrentEntry().elements[GetCurrentEntry().elements.Count - 1];
}
}
/// <summary>
/// Value pair of an index array and its bounding rectangle; copies of the struct still share the
/// same index array reference.
/// </summary>
internal struct BoundedIndices
{
private int[] indices;
private SelneNo.Rectangle bounds;
public int[] GetIndices()
{
return indices;
}
public void SetIndices(int[] value)
{
indices = value;
}
public SelneNo.Rectangle GetBounds()
{
return bounds;
}
public void SetBounds(SelneNo.Rectangle value)
{
bounds = value;
}
}
/// <summary>
/// Mutable region record whose IRegion accessors map Tag to Index, X to Start, Y to End, Width to
/// Padding and Height to Level.
/// </summary>
internal sealed class TextRecord: IRegion
{
private IGridIndex link;
protected internal string Name;
protected internal int Index;
protected internal int Start;
protected internal int End;
protected internal int Padding;
protected internal int Level;
public TextRecord(int index)
{
Index = index;
}
/// <summary>
/// Copies name, tag, X, Y and width from another region; height (Level) is not copied and stays 0.
/// </summary>
public TextRecord(IRegion region)
{
Name = region.GetName();
Index = region.GetTag();
Start = region.GetX();
End = region.GetY();
Padding = region.GetWidth();
}
public TextRecord(int index, string name)
{
Index = index;
Name = name;
}
public TextRecord(int index, string name, int padding)
{
Index = index;
Name = name;
Padding = padding;
}
public int GetTag()
{
return Index;
}
public void SetTag(int value)
{
Index = value;
}
public int GetX()
{
return Start;
}
public void SetX(int value)
{
Start = value;
}
public int GetY()
{
return End;
}
public void SetY(int value)
{
End = value;
}
public int GetWidth()
{
return Padding;
}
public void SetWidth(int value)
{
Padding = value;
}
public int GetHeight()
{
return Level;
}
public void SetHeight(int value)
{
Level = value;
}
public String GetName()
{
return Name;
}
public void SetName(String value)
{
Name = value;
}
public IGridIndex GetLink()
{
return null;
}
public void SetLink(IGridIndex value)
{
link = value;
}
public override String ToString()
{
var suffix = String.Empty;
// A suffix is added only for positive padding, so zero or negative padding leaves it out.
if (Padding > 0)
{
suffix = StringTable.GetString(1522929975) + Padding;
}
var name = GetName();
// Three text replacements are applied to the name before formatting, and a null name is swapped
// for a fixed text from the string table.
if (name != null)
{
name = name.Replace(StringTable.GetString(1522931367), StringTable.GetString(1522931375));
name = name.Replace(StringTable.GetString(1522931345), StringTable.GetString(1522931353));
name = name.Replace(StringTable.GetString(1522931331), StringTable.GetString(1522931339));
}
else
{
name = StringTable.GetString(1522929959);
}
// Fields appear in the order height, name, index, padding suffix, start and Y, separated by
// string-table fragments.
return StringTable.GetString(1522929943) + GetHeight() + StringTable.GetString(1522929950) + name + StringTable.GetString(1522929921) + Index + StringTable.GetString(1522931391) + suffix + StringTable.GetString(1522929999) + Start + StringTable.GetString(1522931419) + GetY() + StringTable.GetString(1522929931);
}
}
/// <summary>
/// String-keyed collection of ItemEntry2 values; enumeration yields the values in dictionary order,
/// which is not a sorting.
/// </summary>
internal sealed class NamedItems: IEnumerable<ItemEntry2>
{
private Dictionary<String, ItemEntry2> items;

/// <summary>
/// Initializes a new instance of the <see cref="NamedItems"/> class.
/// </summary>
internal NamedItems()
{
items = new Dictionary<String, ItemEntry2>();
}

/// <summary>
/// Adds the specified item.
/// </summary>
/// <param name="item">The item.</param>
internal void Add(String item)
{
Add(item, 0);
}

/// <summary>
/// Adds the specified item.
/// </summary>
/// <param name="item">The item.</param>
/// <param name="update">The update.</param>
internal void Add(String item, int update)
{
// Dictionary.Add throws ArgumentException on a duplicate key, so callers that may repeat a name
// should use GetOrAdd.
items.Add(item, new ItemEntry2(item, update));
}

/// <summary>
/// Determines whether [contains] [the specified item].
/// </summary>
/// <param name="item">The item.</param>
/// <returns>
///   <c>true</c> if [contains] [the specified key]; otherwise, <c>false</c>.
/// </returns>
public bool Contains(String item)
{
return items.ContainsKey(item);
}

/// <summary>
/// Gets the element with the specified key.
/// </summary>
/// <value></value>
public ItemEntry2 this[String item]
{
get
{
// Throws KeyNotFoundException for a missing name.
return items[item];
}
}

/// <summary>
/// Gets the specified item, adding it first when it is missing.
/// </summary>
/// <param name="item">The item.</param>
/// <returns>requested item</returns>
internal ItemEntry2 GetOrAdd(String item)
{
// A missing name is added with update 0 and then looked up, so the returned entry is always the
// one stored in the collection.
if (!Contains(item))
{
Add(item);
}

return this[item];
}

/// <summary>
/// Clones this instance.
/// </summary>
/// <returns>copy of collection</returns>
internal NamedItems Clone()
{
var copy = new NamedItems();
copy.items = new Dictionary<String, ItemEntry2>();
foreach (ItemEntry2 item in items.Values)
{
// The copy is keyed by each entry's ckhn() and stores ckhr() as the value, so whether entries are
// shared or duplicated depends on those methods.
copy.items.Add(item.ckhn(), item.ckhr());
}

return copy;
}

/// <summary>
/// Returns an enumerator that iterates through the collection.
/// </summary>
/// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
public IEnumerator<ItemEntry2> GetEnumerator()
{
return items.Values.GetEnumerator();
}

/// <summary>
/// Returns an enumerator that iterates through a collection.
/// </summary>
/// <returns>
/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
/// </returns>
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
{
return GetEnumerator();
}
}
/// <summary>
/// Holds what the container writer needs between Initialize, Save and Finish, including the stream
/// position of the reserved length slot.
/// </summary>
internal sealed class WriterState
{
/// <summary>
/// Stream position of the 8-byte placeholder written by ReserveCodestreamHeader; Finish seeks back
/// here to fill it in.
/// </summary>
private long codestreamPosition;
private uint brand;
private uint minorVersion;
private uint compatibilityCount;
private uint[] compatibilityList;
private DecoderTables.DecodedImage image;
private bool hasAlpha;
private DecoderState11 source;
private Codec2 codec;
private uint height;
private uint width;
private uint channelCount;
private uint bitDepth;
private UIntTriplet[] channels;
private uint mode;
private uint flags;
private uint reserved2;
private uint profile;
private uint packedIndex;
private uint auxA;
private uint auxB;
public WriterState() {}
public Codec2 GetCodec()
{
return codec;
}
public void SetCodec(Codec2 value)
{
codec = value;
}
public uint GetHeight()
{
return height;
}
public void SetHeight(uint value)
{
height = value;
}
public uint GetWidth()
{
return width;
}
public void SetWidth(uint value)
{
width = value;
}
public uint GetChannelCount()
{
return channelCount;
}
public void SetChannelCount(uint value)
{
channelCount = value;
}
public uint GetBitDepth()
{
return bitDepth;
}
public void SetBitDepth(uint value)
{
bitDepth = value;
}
public UIntTriplet[] GetChannels()
{
return channels;
}
public void SetChannels(UIntTriplet[] value)
{
channels = value;
}
public DecoderState11 GetSource()
{
return source;
}
public void SetSource(DecoderState11 value)
{
source = value;
}
public DecoderTables.DecodedImage GetHeader()
{
return image;
}
public uint GetMode()
{
return mode;
}
private void SetMode(uint value)
{
mode = value;
}
public uint GetFlags()
{
return flags;
}
private void SetFlags(uint value)
{
flags = value;
}
public uint GetReserved2()
{
return reserved2;
}
private void SetReserved2(uint value)
{
reserved2 = value;
}
public uint GetProfile()
{
return profile;
}
private void SetProfile(uint value)
{
profile = value;
}
public uint GetPackedIndex()
{
return packedIndex;
}
private void SetPackedIndex(uint value)
{
packedIndex = value;
}
public uint GetAuxA()
{
return auxA;
}
private void SetAuxA(uint value)
{
auxA = value;
}
public uint GetAuxB()
{
return auxB;
}
private void SetAuxB(uint value)
{
auxB = value;
}

public static WriterState CreateState(bool value)
{
// Creates a state with a codec from Codec2.avyw() and clears the header image fields; Initialize
// must still run before Save.
var state = new WriterState();
state.SetCodec(Codec2.avyw());
state.image.data = null;
state.image.length = 0;
state.image.tables = null;
state.image.components = null;
state.image.isValid = false;
return state;
}

public static void Initialize(WriterState state, DecoderState11 options, ContainerHeader header)
{
// Null arguments or a component count outside 1 to 16384 end the call without changing the state.
if (state == null || options == null || header == null)
{
return;
}

if (header.GetCount() < 1 || header.GetCount() > 16384)
{
return;
}

Codec2.avyx(state.GetCodec(), options, header);
// The brand and the single compatibility entry share one fixed value; the count of 1 sizes the
// list that WriteFileType emits.
state.brand = 1785737760;
state.minorVersion = 0;
state.compatibilityCount = 1;
state.compatibilityList = new uint[state.compatibilityCount];
state.compatibilityList[0] = 1785737760;
state.SetChannelCount(header.GetCount());
state.SetChannels(new UIntTriplet[state.GetChannelCount()]);
// Width and height are each the difference of two header values; for example, a length of 640 with
// flags 0 gives width 640.
state.SetWidth(header.GetLength() - header.GetFlags());
state.SetHeight(header.GetOffset() - header.GetIdentifier());
uint firstDepth = header.GetEntries()[0].aojf() - 1;
uint signedFlag = header.GetEntries()[0].aojj();
// Packs the first entry as aojf() minus 1 plus aojj() shifted left by 7: aojf() of 8 and aojj() of
// 1 give 7 + 128 = 135.
state.SetPackedIndex(firstDepth + (signedFlag << 7));
for (var index = 0; index < header.GetCount(); index++)
{
uint depth = header.GetEntries()[index].aojf() - 1;
signedFlag = header.GetEntries()[index].aojj();
// Only differing depths force the marker 255; entries that differ only in aojj() keep the first
// entry's packed value.
if (firstDepth != depth)
{
state.SetPackedIndex(255);
}
}

// Bit depth is fixed at 7 here, whatever the entries hold.
state.SetBitDepth(7);
state.SetAuxA(0);
state.SetAuxB(0);
for (var index = 0; index < header.GetCount(); index++)
{
state.GetChannels()[index] = new UIntTriplet();
// Each channel gets the same packing as the first entry, computed from its own entry.
state.GetChannels()[index].SetThird(header.GetEntries()[index].aojf() - 1 + (header.GetEntries()[index].aojj() << 7));
}

// A positive payload length selects mode 2 with profile 0. Otherwise mode 1 is used with profile
// 16, 17 or 18 for Srgb, Gray or Sycc, and any other kind leaves the profile unchanged.
if (header.GetPayloadLength() > 0)
{
state.SetMode(2);
state.SetProfile(0);
}
else
{
state.SetMode(1);
if (header.GetHeader() == ArrowKind.Srgb)
{
state.SetProfile(16);
}
else if (header.GetHeader() == ArrowKind.Gray)
{
state.SetProfile(17);
}
else if (header.GetHeader() == ArrowKind.Sycc)
{
state.SetProfile(18);
}
}

state.SetFlags(0);
state.SetReserved2(0);
state.hasAlpha = options.GetHasAlpha();
state.SetSource(options);
}

public static bool Save(WriterState state, ContainerHeader header, System.IO.Stream stream, MemoryTracker tracker)
{
// Returns false without writing when the state or header is null; the stream is not checked here.
if (state == null || header == null)
{
return false;
}

// The leading blocks, ending with the reserved length slot, are written before the codec data so
// the slot sits just ahead of it.
WriteHeader(state, stream);
Codec2.avyy(state.GetCodec(), header, stream, tracker);
return true;
}

public static void Finish(WriterState state, System.IO.Stream stream)
{
// Must follow Save on the same stream: the codec finishes its data first, then the slot is
// back-patched with the final length.
Codec2.awah(state.GetCodec(), stream);
WriteCodestreamHeader(state, stream);
}

private static void WriteHeader(WriterState state, System.IO.Stream stream)
{
if (state == null)
{
return;
}

WriteSignature(state, stream);
WriteFileType(state, stream);
WriteHeaderBox(state, stream);
// Reserving last records the position where the codec data begins.
ReserveCodestreamHeader(state, stream);
}

private static void WriteFileType(WriterState state, System.IO.Stream stream)
{
// The length counts its own field, the constant, brand, minor version and each list entry at four
// bytes apiece: one entry gives 20.
uint length = 16 + 4 * state.compatibilityCount;
var writer = new BinaryStreamWriter2(ByteConverter.GetBigEndianCodec(), stream, false);
try
{
writer.Write(length);
writer.Write(1718909296);
writer.Write(state.brand);
writer.Write(state.minorVersion);
for (var index = 0; index < state.compatibilityCount; index++)
{
writer.Write(state.compatibilityList[index]);
}
}
finally
{
(writer as IDisposable).Dispose();
}
}

private static void WriteHeaderBox(WriterState state, System.IO.Stream stream)
{
ExportWriterBase[] boxes;
// Three sub-blocks are used when channels differ in depth (packed index 255), otherwise two. A
// resolution setting adds one more in the last slot, so the count ranges from 2 to 4.
int count = state.GetPackedIndex() == 255 ? 3 : 2;
if (state.GetSource().GetHasResolutionSetting())
{
count++;
}
boxes = new ExportWriterBase[count];
if (state.GetPackedIndex() == 255)
{
boxes[0] = new HeaderChunk(state);
boxes[1] = new ChunkWriter(state);
boxes[2] = new BinaryPayloadRecord(state);
}
else
{
boxes[0] = new HeaderChunk(state);
boxes[1] = new BinaryPayloadRecord(state);
}

if (state.GetSource().GetHasResolutionSetting())
{
boxes[count - 1] = new PngContentChunk(state);
}

BinaryStreamWriter2 writer;
int index;
// The outer length starts at 8 for its own length and type fields and adds each sub-block's
// GetVersion() value as that block's size.
uint length = 8;
writer = new BinaryStreamWriter2(ByteConverter.GetBigEndianCodec(), stream, false);
try
{
for (index = 0; index < count; index++)
{
length += boxes[index].GetVersion();
}

writer.Write(length);
writer.Write(1785737832);
for (index = 0; index < count; index++)
{
boxes[index].WriteTo(writer);
}
}
finally
{
(writer as IDisposable).Dispose();
}
}

private static void WriteCodestreamHeader(WriterState state, System.IO.Stream stream)
{
// Remembers the end position, seeks back to the slot, writes the distance from the slot to the end
// plus a fixed value, then returns to the end so later writes append; the stream must support
// seeking.
long position = stream.Position;
stream.Seek(state.codestreamPosition, System.IO.SeekOrigin.Begin);
var writer = new BinaryStreamWriter2(ByteConverter.GetBigEndianCodec(), stream, false);
try
{
// Example: a slot at 100 and an end at 5100 give 5000, which includes the slot's own 8 bytes.
writer.Write((uint) (position - state.codestreamPosition));
writer.Write(1785737827);
}
finally
{
(writer as IDisposable).Dispose();
}

stream.Seek(position, System.IO.SeekOrigin.Begin);
}

private static void ReserveCodestreamHeader(WriterState state, System.IO.Stream stream)
{
// Eight zero bytes hold the place of the length and type that WriteCodestreamHeader writes later.
var array = new byte[8];
for (var index = 0; index < array.Length; index++)
{
array[index] = 0;
}

state.codestreamPosition = stream.Position;
stream.Write(array, 0, array.Length);
}

/// <summary>
/// Writes signature
/// </summary>
/// <param name="stream">Output stream</param>
private static void WriteSignature(WriterState state, System.IO.Stream stream)
{
var writer = new BinaryStreamWriter2(ByteConverter.GetBigEndianCodec(), stream, false);
try
{
// The leading 12 is the block's own length: itself plus the two fixed values that follow, at four
// bytes each.
writer.Write(12);
writer.Write(1783636000);
writer.Write(218793738);
}
finally
{
(writer as IDisposable).Dispose();
}
}
}

/// <summary>
/// Reads and writes the optional trailing data of a string format: tab stops first, then character
/// ranges, each present only when the format's count is positive.
/// </summary>
internal static class FormatStringData
{
/// <summary>
/// Gets the string format data.
/// </summary>
/// <param name="format">The format.</param>
/// <param name="reader">The reader.</param>
/// <returns></returns>
public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData ReadStringFormatData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat format, System.IO.BinaryReader reader)
{
var stringFormatData = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData();
if (format.TabstopCount > 0)
{
stringFormatData.TabStops = BinaryHelpers.ReadFloatArray(format.TabstopCount, reader);
}

if (format.RangeCount > 0)
{
// The range count from the format sizes the array, and ranges are read one after another in stream
// order.
var emfPlusCharacterRanges = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCharacterRange[format.RangeCount];
for (var i = 0; i < emfPlusCharacterRanges.Length; i++)
{
emfPlusCharacterRanges[i] = CharacterRangeIO.ReadCharacterRange(reader);
}

stringFormatData.CharRange = emfPlusCharacterRanges;
}

return stringFormatData;
}

/// <summary>
/// Sets the string format data.
/// </summary>
/// <param name="sfd">The SFD.</param>
/// <param name="stringFormat">The string format.</param>
/// <param name="writer">The writer.</param>
public static void WriteStringFormatData(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormatData sfd, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat stringFormat, System.IO.BinaryWriter writer)
{
// The format's counts, not the lengths of the data arrays, decide whether each part is written, so
// the two must agree for the output to read back.
if (stringFormat.TabstopCount > 0)
{
BinaryHelpers.WriteFloatArray(sfd.TabStops, writer);
}

if (stringFormat.RangeCount > 0)
{
foreach (var emfPlusCharacterRange in sfd.CharRange)
{
CharacterRangeIO.WriteCharacterRange(emfPlusCharacterRange, writer);
}
}
}
}
internal sealed class SerializationRegistry : PropertyContainer
{
private List<ValueRegistration<int>> slots;
private ItemRegistry<IntegerPropertyBinding> cache;
private List<PropertyNode> handlers;

public SerializationRegistry()
{
// Exposes the three fields through ActionBinding entries in the inherited entries list. Each entry
// has a getter, a setter, the declared type and two string-table names, so generic code can read
// and assign the fields by name.
entries.Add(new ActionBinding(new ValueFactory<object>(GetSlotsValue),
new System.Action<object>((object value) =>
{
// The setter casts its argument, so a non-null value of another type throws InvalidCastException.
SetSlots((List<ValueRegistration<int>>)value);
}), typeof(List<ValueRegistration<int>>), new string[] { StringTable.GetString(1522739158), StringTable.GetString(1522932355) }));
// The cache binding's second name is an empty string, unlike the other two.
entries.Add(new ActionBinding(new ValueFactory<object>(GetCacheValue),
new System.Action<object>(SetCacheValue), typeof(ItemRegistry<IntegerPropertyBinding>), new string[] { StringTable.GetString(1522739141), String.Empty }));
entries.Add(new ActionBinding(new ValueFactory<object>(GetHandlersValue),
new System.Action<object>((object value) =>
{
SetHandlers((List<PropertyNode>)value);
}), typeof(List<PropertyNode>), new string[] { StringTable.GetString(1522739126), StringTable.GetString(1522929846) }));
}

public List<ValueRegistration<int>> GetSlots()
{
return slots;
}

public void SetSlots(List<ValueRegistration<int>> value)
{
slots = value;
}

public ItemRegistry<IntegerPropertyBinding> GetCache()
{
return cache;
}

public void SetCache(ItemRegistry<IntegerPropertyBinding> value)
{
cache = value;
}

public List<PropertyNode> GetHandlers()
{
return handlers;
}

public void SetHandlers(List<PropertyNode> value)
{
handlers = value;
}

private object GetSlotsValue()
{
return GetSlots();
}

private object GetCacheValue()
{
return GetCache();
}

private void SetCacheValue(object value)
{
SetCache((ItemRegistry<IntegerPropertyBinding>)value);
}

private object GetHandlersValue()
{
return GetHandlers();
}
}
[Label]
internal sealed class Sentinel3
{
public Sentinel3() {}
}
[Label]
internal sealed class RendererFactory: IPageProvider
{
public RendererFactory()
{
}

/// <inheritdoc/>
public CadEntity5 GetPage()
{
// Returns a new CadSectionEntity on every call, so callers never share a page.
return new CadSectionEntity();
}
}
[Label]
internal sealed class FrameRecord: TextStyleEntity
{
private ChannelSettings settings;
private double scale;
private string title;
private bool visible;
private bool locked;
private bool printable;
private bool selected;
private bool hidden;

public FrameRecord(byte[] data, ChannelSettings channelSettings)
:base(data)
{
// The record type is set to Frame at construction; the other fields stay unset until Initialize
// parses the data.
settings = channelSettings;
SetOwner(BinaryRecordType.Frame);
}

public double GetScale()
{
return scale;
}

public void SetScale(double value)
{
scale = value;
}

public String GetTitle()
{
return title;
}

public void SetTitle(String value)
{
title = value;
}

public bool GetVisible()
{
return visible;
}

public void SetVisible(bool value)
{
visible = value;
}

public bool GetLocked()
{
return locked;
}

public void SetLocked(bool value)
{
locked = value;
}

public bool GetPrintable()
{
return printable;
}

public void SetPrintable(bool value)
{
printable = value;
}

public bool GetSelected()
{
return selected;
}

public void SetSelected(bool value)
{
selected = value;
}

public bool GetHidden()
{
return hidden;
}

public void SetHidden(bool value)
{
hidden = value;
}

public override void Initialize()
{
base.Initialize();
// Fields are read in a fixed order after the base header: the label, two skipped Int32 values, the
// X, Y and Z scales, the overall scale, five Int32 flags where any nonzero value means true, then
// tag and title. Reordering these lines changes which bytes each field gets.
SetLabel(ReadAnsiString(settings));
ReadInt32();
ReadInt32();
SetScaleX(ReadDouble());
SetScaleY(ReadDouble());
SetScaleZ(ReadDouble());
SetScale(ReadDouble());
SetVisible(ReadInt32() != 0);
SetLocked(ReadInt32() != 0);
SetPrintable(ReadInt32() != 0);
SetSelected(ReadInt32() != 0);
SetHidden(ReadInt32() != 0);
SetTag(ReadAnsiString(settings));
SetTitle(ReadAnsiString(settings));
}
}
/// <summary>
/// TIFF Undefined - 8-bit bytes that may contain anything,<br/>
/// depending on the definition of the field.<br/>
/// </summary>
[Configuration(FormatKind.Standard)]
internal sealed class CustomTiffType: SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType
{
private SelneNo.FileFormats.Tiff.TiffDataType[] dataTypes;

/// <summary>
/// Passes tag number 37500 to the undefined-type base; the type list is kept separately for
/// serialization.
/// </summary>
[DefaultConstructor]
public CustomTiffType() : base((ushort)37500)
{
}

/// <summary>
/// Gets or sets the types array.
/// </summary>
[Serialized]
public SelneNo.FileFormats.Tiff.TiffDataType[] DataTypes
{
get
{
return dataTypes;
}

set
{
dataTypes = value;
}
}
}
internal sealed class CmxFillParser : RecordHandler
{
/// <summary>
/// Stream position where the current record starts; ReadFill uses it to measure how far it has
/// read.
/// </summary>
private long recordStart;
public CmxFillParser()
{
}
public override void ReadRecord(StreamFilterState state)
{
recordStart = state.GetStream().Position;
state.GetStream().Seek(7, System.IO.SeekOrigin.Current);
// The stored offset is the Int32 value plus 16, so 200 gives 216.
SetOffset(state.GetReader().ReadInt32() + 16);
state.GetStream().Seek(4, System.IO.SeekOrigin.Current);
// A marker byte of 145 selects the outline layout. From here the parser skips offset minus 161
// bytes (55 for an offset of 216) and returns without reading a fill.
if (state.GetReader().ReadByte() == 145)
{
long num = (GetOffset() - 140) - 21;
state.GetStream().Seek(num, System.IO.SeekOrigin.Current);
ReadOutline(state);
return;
}
// Any other byte skips 57 bytes to the fill type byte.
state.GetStream().Seek(57, System.IO.SeekOrigin.Current);
ReadFill(state);
}
private void ReadOutline(StreamFilterState state)
{
var cmxOutline = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxOutline();
cmxOutline.LineWidth = state.GetReader().awud();
state.GetStream().Seek(54, System.IO.SeekOrigin.Current);
cmxOutline.Color = ReadColor(state);
state.GetStream().Seek(16, System.IO.SeekOrigin.Current);
// A positive count of Int16 values makes the outline dashed with those values as its stroke; zero
// or negative keeps the default line type.
int num2 = state.GetReader().ReadInt16();
if (num2 > 0)
{
var array = new int[num2];
for (int i = 0; i < num2; i++)
{
array[i] = state.GetReader().ReadInt16();
}

cmxOutline.LineType = SelneNo.FileFormats.Cmx.ObjectModel.Enums.LineTypes.Dashed;
cmxOutline.Stroke = array;
}

state.GetContext().bzud(cmxOutline);
}
private void ReadFill(StreamFilterState state)
{
int num = state.GetReader().ReadByte();
SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle cmxFillStyle = null;
// Only type 1 (uniform) and type 2 (fountain) are handled; any other byte ends the record with no
// fill added.
switch (num)
{
case 1:
cmxFillStyle = ReadUniformFill(state);
break;
case 2:
cmxFillStyle = ReadFountainFill(state);
break;
default:
return;
}
// When the offset reaches more than 159 bytes past what has been read since the record start, 159
// more are skipped and one extra byte is stored in dquc.
if (GetOffset() > state.GetStream().Position - this.recordStart + 159)
{
if (cmxFillStyle == null)
{
cmxFillStyle = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle();
}
state.GetStream().Seek(159, System.IO.SeekOrigin.Current);
cmxFillStyle.dquc = state.GetReader().ReadByte();
}
if (cmxFillStyle == null)
{
return;
}
state.GetContext().bzub(cmxFillStyle);
}
private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle ReadUniformFill(StreamFilterState state)
{
state.GetStream().Seek(14, System.IO.SeekOrigin.Current);
return new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle
{
FillType = SelneNo.FileFormats.Cmx.ObjectModel.Enums.FillTypes.Uniform,
Color1 = this.ReadColor(state)
};
}
private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle ReadFountainFill(StreamFilterState state)
{
var cmxGradient = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxGradient();
state.GetStream().Seek(9, System.IO.SeekOrigin.Current);
// The stored type is one less than the UInt16 read, so 1 maps to the enum's zero value.
cmxGradient.Type = (SelneNo.FileFormats.Cmx.ObjectModel.Enums.GradientTypes)(state.GetReader().ReadUInt16() - 1);
// Screen, mode and rate are fixed values, not read from the stream.
cmxGradient.Screen = 1;
cmxGradient.Mode = 3;
cmxGradient.RateValue = 50;
state.GetStream().Seek(26, System.IO.SeekOrigin.Current);
state.GetStream().Seek(6, System.IO.SeekOrigin.Current);
int num = state.GetReader().ReadInt16();
// A color count of zero is treated as two.
num = ((num == 0) ? 2 : num);
state.GetStream().Seek(11, System.IO.SeekOrigin.Current);
var cmxFillStyle = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxFillStyle();
cmxFillStyle.FillType = SelneNo.FileFormats.Cmx.ObjectModel.Enums.FillTypes.Fountain;
cmxFillStyle.Gradient = cmxGradient;
cmxGradient.Colors = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor[num];
cmxGradient.Offsets = new float[num];
for (int i = 0; i < num; i++)
{
cmxGradient.Colors[i] = this.ReadColor(state);
state.GetStream().Seek(26, System.IO.SeekOrigin.Current);
// Offsets are stored as hundredths, so 50 becomes 0.5.
cmxGradient.Offsets[i] = (float)state.GetReader().ReadInt16() / 100f;
state.GetStream().Seek(5, System.IO.SeekOrigin.Current);
}
return cmxFillStyle;
}
private SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor ReadColor(StreamFilterState state)
{
// Each color takes 12 bytes: a model code, seven skipped bytes and a UInt32 value.
var cmxColor = new SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxColor();
cmxColor.ColorModel = GetColorModel(state.GetReader().ReadByte());
state.GetStream().Seek(7, System.IO.SeekOrigin.Current);
cmxColor.Value = state.GetReader().ReadUInt32();
return cmxColor;
}
private static SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels GetColorModel(int code)
{
// Codes 3 and 17 both map to CMYK255, and 10 and 11 both map to YIQ255; unlisted codes, including
// 0 and 12 to 16, give Invalid.
switch (code)
{
case 1:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.Pantone;
case 2:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.CMYK;
case 3:
case 17:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.CMYK255;
case 4:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.CMY;
case 5:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.BGR;
case 6:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.HSB;
case 7:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.HLS;
case 8:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.BW;
case 9:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.Gray;
case 10:
case 11:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.YIQ255;
case 18:
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.LAB255;
}
return SelneNo.FileFormats.Cmx.ObjectModel.Enums.ColorModels.Invalid;
}
}
internal sealed class Placeholder12
{
public Placeholder12() {}
}

[SingleUse]
internal static class TiffOptionsHelper
{
[SingleUse]
public static bool InvokeImageHook(SelneNo.ImageOptions.TiffOptions options, SelneNo.Image image)
{
// Hands the options and image to the shared script engine together with a resource stream and an
// empty string; the cast throws unless the engine returns a boolean.
return (Boolean)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), String.Empty, options, image);
}

[SingleUse]
public static bool ResetPredictor(SelneNo.ImageOptions.TiffOptions options)
{
// Only separated photometric options that already carry a Predictor tag change: the tag's first
// value becomes 1 and true is returned, with the tag taken as a TiffShortType.
if (options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Separated && options.IsTagPresent(SelneNo.FileFormats.Tiff.Enums.TiffTags.Predictor))
{
((options.GetTagByType(SelneNo.FileFormats.Tiff.Enums.TiffTags.Predictor)) as SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType).Values[0] = 1;
return true;
}
return false;
}

[SingleUse]
public static bool DowngradeCompression(SelneNo.ImageOptions.TiffOptions options)
{
// Ojpeg becomes Jpeg and Deflate becomes AdobeDeflate; the return value tells whether a change was
// made.
switch (options.Compression)
{
case SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg:
options.Compression = SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Jpeg;
break;
case SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Deflate:
options.Compression = SelneNo.FileFormats.Tiff.Enums.TiffCompressions.AdobeDeflate;
break;
default:
return false;
}

return true;
}
}
internal sealed class MarqueeTool : PropertyBase
{
/// <summary>
/// Maps three names from the string table to CSS values; the map is built once for the type.
/// </summary>
private static NamedDictionary<ValueCodeBase> mappings;

static MarqueeTool()
{
mappings = new NamedDictionary<ValueCodeBase>();
mappings.Set(StringTable.GetString(1522926635), CssValues.CssValueSet.auab);
mappings.Set(StringTable.GetString(1522940571), CssValues.CssValueSet.aume);
mappings.Set(StringTable.GetString(1522926995), CssValues.CssValueSet.aumf);
}

public MarqueeTool() {}

public override string GetLabel()
{
return StringTable.GetString(1522947061);
}

public override CssProperty2 GetGlyph()
{
return CssProperty2.MarqueeStyle;
}

public override bool GetFlag()
{
return false;
}

public override ValueCodeBase GetDefaultKind()
{
// The default value auab is also one of the mapped values.
return CssValues.CssValueSet.auab;
}

public override NamedDictionary<ValueCodeBase> GetMappings()
{
return mappings;
}
}
internal sealed class TextLabel3 : EntityBase, ITextSource, IPacket
{
/// <summary>
/// Starts empty, so the payload is formatted from an empty string until a caption is set.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private string caption = string.Empty;

public TextLabel3(ExecutionScope2 scope, IPacket parent)
:base(scope, parent, 2)
{
}

public override string GetPayload()
{
// Formats the caption into a string-table template; the payload is read-only, since SetPayload
// throws.
return string.Format(StringTable.GetString(1522948252), caption);
}

public override void SetPayload(string value)
{
throw new System.NotSupportedException();
}

public string GetCaption()
{
return caption;
}

public void SetCaption(string value)
{
caption = value;
}
}
internal sealed class WmfRegionHandler : WmfRecordHandler
{
public WmfRegionHandler() {}

public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
{
var invertRegion = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfInvertRegion;
// Requires a WmfInvertRegion and reads its region index as one UInt16; any other object type
// throws ArgumentException naming both the handler type and the object type.
if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfInvertRegion))
{
throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
}
invertRegion.RegionIndex = reader.ReadUInt16();
}

public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
{
var invertRegion = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfInvertRegion;
if (invertRegion == null)
{
throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
}
// Writes back the region index that ProcessRecord read, through writer.cjgp.
writer.cjgp(invertRegion.RegionIndex);
}
}
