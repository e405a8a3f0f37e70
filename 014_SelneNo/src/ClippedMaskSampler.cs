/*
 * Produces alpha values by scaling source bytes with a mask laid over a rectangle taken from an
 * object header. Coordinates outside that rectangle, or past the end of the mask, get a border
 * alpha built from the header flags.
 */
using SelneNo;
using Aspose.Rendering;

internal class ClippedMaskSampler : ByteDataSource {
  protected int offsetX;

  protected int offsetY;

  protected int width;

  protected int height;

  protected int borderValue;

  protected byte[] maskBytes;

  public ClippedMaskSampler(byte[] sourceData, byte[] mask, ObjectHeader header) {
    data = sourceData;
    maskBytes = mask;
    offsetX = header.GetLeft();
    width = header.GetRight() - offsetX;
    offsetY = header.GetTop();
    height = header.GetBottom() - offsetY;
    borderValue = header.GetFlags() << 24;
  }

  public override int GetDefaultColor(int x, int y, int index) {
    int localX = x - offsetX;
    int localY = y - offsetY;
    if (localX < 0 || localY < 0 || localX >= width || localY >= height) {
      return borderValue;
    }
    int maskIndex = localY * width + localX;
    if (maskIndex >= maskBytes.Length) {
      return borderValue;
    }
    // Multiplies the data and mask bytes as fractions of 255 and shifts the result into the alpha
    // byte. For example, data 200 and mask 128 give 200*128/255 = 100, which is returned as 100 <<
    // 24.
    return ((data[index] & 255) * (maskBytes[maskIndex] & 255) / 255) << 24;
  }
}
