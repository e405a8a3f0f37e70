/// <summary>
/// Holds a reader, a required stream container and an optional palette for subclasses, and turns a
/// pixel rectangle into the byte layout of its scan lines. Every bit position scales with the
/// reader's bxee value, which BitsPerPixel also reports.
/// </summary>
internal class BitmapFormatBase : SelneNo.DisposableObject
{
private readonly jks reader;
private readonly SelneNo.StreamContainer streamContainer;
private readonly SelneNo.IColorPalette palette;
private readonly ColorIndexer paletteAdapter;
protected BitmapFormatBase(jks reader, SelneNo.StreamContainer streamContainer, SelneNo.IColorPalette palette)
{
  if (streamContainer == null)
    throw new System.ArgumentNullException(ResourceStrings.abpd(-1713818802));
this.reader = reader;
this.streamContainer = streamContainer;
this.palette = palette;
  if (palette != null)
    paletteAdapter = new ColorIndexer(palette);
}
public int BitsPerPixel
{
   get {
       ushort bitsPerPixel = this.reader.bxee();
       return (int) bitsPerPixel;
   }
}
public bool IsRleCompressionUsed
{
get {
bool rleUsed = this.reader.bxet();
return rleUsed;
}
}
protected SelneNo.IColorPalette GetPalette()
{
SelneNo.IColorPalette result = this.palette;
return result;
}
protected SelneNo.IColorPalette GetPaletteAdapter()
{
SelneNo.IColorPalette result = (SelneNo.IColorPalette) this.paletteAdapter;
return result;
}
protected jks GetReader()
{
jks result = this.reader;
return result;
}
protected SelneNo.StreamContainer GetStreamContainer()
{
SelneNo.StreamContainer result = this.streamContainer;
return result;
}
protected internal BitmapFormatBase.ScanLineLayout GetScanLineLayout(SelneNo.Rectangle area)
{
int rowStride;
long endByte;
BitmapFormatBase.ScanLineLayout layout = default(BitmapFormatBase.ScanLineLayout);
int startBits = area.Left * this.reader.bxee();
layout.ByteOffset = startBits / 8;
layout.BitOffset = startBits % 8;
int right = area.Right;
int endBits = right * this.reader.bxee();
// Rounds the end bit up to a whole byte. With 4 bits per pixel, Left 3 and Right 5, start bit 12
// gives ByteOffset 1 and BitOffset 4, and end bit 20 gives endByte 3, so SpanLength is 2.
endByte = (endBits - 1) / 8 + 1;
rowStride = this.reader.bxer();
layout.SpanLength = (int) (endByte - layout.ByteOffset);
// When the area reaches the reader's bxea value, ByteCount runs to the end of the row stride
// instead of the last pixel byte.
if (right == this.reader.bxea())
{
    endByte = rowStride;
    layout.IsByteAligned = true;
}
else
    layout.IsByteAligned = (endBits & 7) == 0;
layout.ByteCount = (int) (endByte - layout.ByteOffset);
layout.ByteOffset += this.reader.bxdy();
// With a non-negative bxec, area row Top maps to stored row bxec - 1 - Top. For example, with bxec
// 10 and Top 0 the layout starts at row 9, and the negative Stride walks upward.
if (this.reader.bxec() >= 0)
{
    layout.ByteOffset += (this.reader.bxec() - 1 - area.Top) * rowStride;
    layout.Stride = -rowStride;
}
else
{
   layout.ByteOffset += area.Top * rowStride;
   layout.Stride = rowStride;
}
return layout;
}
protected internal struct ScanLineLayout
{
public long ByteOffset;
public long Stride;
public int ByteCount;
public int BitOffset;
public bool IsByteAligned;
public int SpanLength;
}
}
