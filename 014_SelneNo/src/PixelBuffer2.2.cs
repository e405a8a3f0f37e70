/*
 * Base for pixel stores with a fixed size and bit depth, whose bytes per row are computed once in
 * the constructor by PsdStrings.GetRowByteCount. Subclasses own the storage: ReadPixels fills a
 * new buffer of row bytes times height, and AssignData passes a size-checked array to ApplyData.
 */
using System;
using SelneNo;

abstract class PixelBuffer2 {
  int bitDepth;

  int rowBytes;

  Size size;

  protected abstract bool IsDataReference();

  public abstract byte[] GetData();

  internal abstract void ApplyData(byte[] data);

  internal abstract void ReadPixels(byte[] buffer);

  protected PixelBuffer2(Size imageSize, int bitsPerPixel) {
    SetSize(imageSize);
    SetBitDepth(bitsPerPixel);
    SetRowBytes(PsdStrings.GetRowByteCount(imageSize, bitsPerPixel));
  }

  public int GetBitDepth() {
    return bitDepth;
  }

  void SetBitDepth(int value) {
    bitDepth = value;
  }

  public int GetRowBytes() {
    return rowBytes;
  }

  void SetRowBytes(int value) {
    rowBytes = value;
  }

  public Size GetSize() {
    return size;
  }

  void SetSize(Size value) {
    size = value;
  }

  public virtual byte[] ReadPixels() {
    // The product is computed as long so that a large image cannot overflow int before
    // CheckAllocationSize sees it. For example, 12 bytes per row and 10 rows give 120.
    long length = ((long)GetRowBytes()) * GetSize().Height;
    PsdStrings.CheckAllocationSize(length);
    {
      byte[] buffer = new byte[length];
      ReadPixels(buffer);
      return buffer;
    }
  }

  public void AssignData(byte[] data) {
    long stride = ((long)GetRowBytes());
    Size currentSize = GetSize();
    long expected = stride * currentSize.Height;
    // The array must match the computed size exactly; any other length throws ArgumentException.
    if (data.Length != expected)  {
      throw new ArgumentException(StringTable.GetString(1522750875), StringTable.GetString(1522750570));
    } 

    // When IsDataReference is true, ApplyData gets a clone rather than the caller's array.
    if (IsDataReference())  {
      data = (byte[]) data.Clone();
    } 

    ApplyData(data);
  }

}
