/*
 * Opens a JPEG embedded in a TIFF at a given offset and keeps the image together with the streams
 * it was read from. Open first tries a plain load. If that fails for lack of data and no
 * scan-start marker was recorded, BuildRestartStream joins the TIFF strips into one scan and
 * inserts it into a split view of the primary stream, which is then loaded again. Dispose releases
 * the rebuilt stream, the primary stream and the image, and Open calls it itself when any step
 * throws.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg.Constants;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
internal sealed class EmbeddedJpegLoader : IDisposable {
private JpegImage image;
private StreamContainer primaryStream;
private StreamContainer jpegStream;

private EmbeddedJpegLoader() : base() {
}

public JpegImage Image() {
return image;
}

public void Image(JpegImage value) {
image = value;
}

public StreamContainer PrimaryStream() {
return primaryStream;
}

public void SetPrimaryStream(StreamContainer value) {
primaryStream = value;
}

public StreamContainer JpegStream() {
return jpegStream;
}

public void SetJpegStream(StreamContainer value) {
jpegStream = value;
}

/// <summary>
/// Every failure except the recoverable NotEnoughData case is rethrown unchanged, and so is that
/// case when BuildRestartStream returns null.
/// </summary>
public static EmbeddedJpegLoader Open(ITiffMetadata metadata, TiffStreamReader reader, long offset) {
EmbeddedJpegLoader loader = new EmbeddedJpegLoader();
JpegLoader jpegLoader = new JpegLoader();
try {
loader.SetPrimaryStream(reader.ToStreamContainer(offset));
try {
loader.Image((JpegImage)jpegLoader.Load(loader.PrimaryStream(), null));
return loader;
} catch (FrameworkException exception) {
if (exception.InnerException is JpegLoadException) {
JpegLoadException loadException = (JpegLoadException)exception.InnerException;
if (loadException.Reason == JpegLoadException.ErrorReason.NotEnoughData) {
// The segments recorded by the failed load decide the fallback: it is taken only when they hold no
// SOS offset.
System.Collections.Generic.Dictionary<JpegMarkers, System.Collections.Generic.List<int>> segments = jpegLoader.GetMarkerSegments();
System.Collections.Generic.List<int> scanOffsets = JpegLoader.GetMarkerOffsets(JpegMarkers.SOS, segments);
if (scanOffsets == null || scanOffsets.Count == 0) {
loader.SetJpegStream(BuildRestartStream(loader.PrimaryStream(), JpegMarkers.SOS, loadException.alxi(), metadata, reader));
if (loader.JpegStream() != null) {
// The rebuilt stream is read by a new JpegLoader, not by the one that failed.
loader.Image((JpegImage)new JpegLoader().Load(loader.JpegStream(), null));
return loader;
}
}
}
}
throw;
}
} catch {
loader.Dispose();
throw;
}
}

/// <summary>
/// Each member is disposed and then set to null, so a second Dispose call does nothing.
/// </summary>
public void Dispose() {
if (this.JpegStream() != null) {
this.JpegStream().Dispose();
this.SetJpegStream(null);
}
if (this.PrimaryStream() != null) {
this.PrimaryStream().Dispose();
this.SetPrimaryStream(null);
}
if (this.Image() != null) {
this.Image().Dispose();
this.Image((JpegImage)null);
}
}

/// <summary>
/// Returns null unless the marker is SOS, metadata.zpn() and metadata.zpm() are non-zero and both
/// strip arrays exist; otherwise the new scan data sits at position metadata.zpm() of a split view
/// over the source.
/// </summary>
private static StreamContainer BuildRestartStream(StreamContainer source, JpegMarkers marker, LayerBlendHeader[] components, ITiffMetadata metadata, TiffStreamReader reader) {
System.Collections.Generic.List<byte[]> restartMarkers;
int stripIndex;
Aspose.PSD.SplitStreamContainer result = null;
TiffStreamDataWriter writer;
if (marker == JpegMarkers.SOS && metadata.zpn() != 0 && metadata.zpm() != 0 && metadata.asoa() != null && metadata.asoc() != null) {
StreamContainer scanData = new StreamContainer(new System.IO.MemoryStream(), true);
try {
writer = new TiffStreamDataWriter(scanData);
// The largest horizontal and vertical sampling factors among the components set the MCU size; with
// no components both stay 1, giving 8×8 MCUs.
int maxHorizontalSampling = 1;
int maxVerticalSampling = 1;
if (components != null) {
foreach (LayerBlendHeader component in components) {
maxHorizontalSampling = Math.Max(component.GetPackedHigh(), maxHorizontalSampling);
maxVerticalSampling = Math.Max(component.GetPackedLow(), maxVerticalSampling);
}
}
// Example: metadata.aspm() of 100 with a largest horizontal factor of 2 gives ceil(100 / 16) = 7
// MCU columns.
int mcuColumns = BitMath2.CeilDivide(metadata.aspm(), maxHorizontalSampling * 8);
int mcuRows = BitMath2.CeilDivide(metadata.zpl(), maxVerticalSampling * 8);
// A zero metadata.zpo() makes the whole image one restart interval, e.g. 7 columns by 5 rows gives
// 35 MCUs.
int restartInterval = metadata.zpo() == 0
? mcuColumns * mcuRows
: metadata.zpo();
// DRI segment: the marker, a length of 4 that counts the length field and the two-byte interval,
// then the interval.
byte[] driMarker = new byte[2] { 0xFF, 0xDD };
writer.Write(driMarker);
writer.WriteUShort(4);
writer.WriteUShort((ushort)restartInterval);
restartMarkers = new System.Collections.Generic.List<byte[]>();
byte[] rst0 = new byte[2] { 0xFF, 0xD0 };
restartMarkers.Add(rst0);
byte[] rst1 = new byte[2] { 0xFF, 0xD1 };
restartMarkers.Add(rst1);
byte[] rst2 = new byte[2] { 0xFF, 0xD2 };
restartMarkers.Add(rst2);
byte[] rst3 = new byte[2] { 0xFF, 0xD3 };
restartMarkers.Add(rst3);
byte[] rst4 = new byte[2] { 0xFF, 0xD4 };
restartMarkers.Add(rst4);
byte[] rst5 = new byte[2] { 0xFF, 0xD5 };
restartMarkers.Add(rst5);
byte[] rst6 = new byte[2] { 0xFF, 0xD6 };
restartMarkers.Add(rst6);
byte[] rst7 = new byte[2] { 0xFF, 0xD7 };
restartMarkers.Add(rst7);
uint[] stripOffsets = metadata.asoa();
uint[] stripByteCounts = metadata.asoc();
int markerIndex = 0;
int stripCount = stripOffsets.Length;
StreamContainer sourceStream = reader.ToStreamContainer(0L);
for (stripIndex = 0; stripIndex < stripCount; stripIndex++) {
// Values above int.MaxValue wrap to negative in the cast and are rejected below, as are strips
// that run past the end of the TIFF stream.
int stripOffset = (int)stripOffsets[stripIndex];
int stripLength = (int)stripByteCounts[stripIndex];
long available = sourceStream.Length - (long)stripOffset;
if (stripOffset < 0 || stripLength < 0 || (long)stripLength > available) {
throw new FrameworkException(string.Format(StringTable.DecodeString(2109497262), Math.Max(0L, available), stripLength), new ImageLoadException(StringTable.DecodeString(2109497317)));
}
byte[] stripData = new byte[stripLength];
// Position and read happen under the stream's SyncRoot so another user of the container cannot
// move the position between them.
lock (sourceStream.SyncRoot) {
sourceStream.Position = stripOffset;
int bytesRead = sourceStream.Read(stripData, 0, stripLength);
if (stripLength != bytesRead) {
throw new FrameworkException(string.Format(StringTable.DecodeString(2109497262), bytesRead, stripLength), new ImageLoadException(StringTable.DecodeString(2109497317)));
}
}
writer.Write(stripData);
// A restart marker goes between consecutive strips but not after the last one; ten strips get RST0
// to RST7, then RST0 again.
if (stripIndex != stripCount - 1) {
writer.Write(restartMarkers[markerIndex]);
}
markerIndex = markerIndex == 7
    ? 0
    : markerIndex + 1;
}
} catch {
// The scan data is not yet owned by the split stream, so it is released here when a strip is
// rejected or read short.
scanData.Dispose();
throw;
}
result = new Aspose.PSD.SplitStreamContainer(source, true);
result.Insert(metadata.zpm(), scanData, true);
}
return result;
}
}
