/// <summary>
/// Expands 8-bit gray samples to three equal bytes per pixel, either row by row from a flat buffer
/// or for a rectangle of a plane through pointers.
/// </summary>
internal sealed class GrayToRgbConverter : PixelConverterBase {
public GrayToRgbConverter() : base() {
}

protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int rows, byte[] destination, int destinationOffset, int destinationStride) {
{
int target = 0;
int row = 0;
for (; row < rows; ++row) {
int column;
byte gray;
// Source rows step by the inherited rowStride and destination rows by destinationStride, which
// must cover 3 × width bytes; width 4 fills 12.
int rowStart = sourceOffset + rowStride * row;
target = row * destinationStride + destinationOffset;
for (column = 0; column < width; ++column) {
int index = column + rowStart;
gray = source[index];
destination[target++] = gray;
destination[target++] = gray;
destination[target++] = gray;
}
}
}
}

protected override unsafe void ExpandGrayscaleRegion(Aspose.PSD.Rectangle area, byte[][] planes, int planeOffset, int planeLength, int width, int rows, byte[] destination, int destinationOffset, int destinationLength, int sourceStride) {
// Only the first plane is read. The source offset is added once, in the index.
fixed (byte* planeBase = planes[0], destinationBase = destination) {
byte* source = planeBase;
byte* target = destinationBase + destinationOffset;
{
for (int row = 0; row < rows; row++) {
for (int column = area.Left; column < area.Right; column++) {
// Example: planeOffset 0, stride 10, area.Top 2 and Left 3 read index 23 first. Output is packed
// at 3 bytes a pixel with no row padding.
int index = planeOffset + area.Top * sourceStride + column;
*target = *(target + 1) = *(target + 2) = source[index];
target += 3;
}
planeOffset += sourceStride;
}
}
}
}
}
