/*
 * Gives byte-level access to a raster image's pixels through a managed array. The constructor
 * locks the whole image as 32-bit ARGB and copies it into the array. Callers then edit or replace
 * the array, CommitPixels copies it back into the image, and Dispose unlocks it, so CommitPixels
 * must come before Dispose.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class BitmapPixelBuffer : IDisposable
{
  private readonly RasterImage3 image;
  private readonly IndexRecord2 bitmapData;
  private readonly IntPtr scan0;
  private int length;
  private byte[] buffer;

  public BitmapPixelBuffer(RasterImage3 a)
  {
    this.image = a;
    this.bitmapData = this.image.LockBits(new IntRectangle(0, 0, this.image.GetWidth(), this.image.GetHeight()), LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
    this.scan0 = this.bitmapData.Handle();
    // The size is fixed here, so an array given to SetBuffer that is shorter than this makes the
    // copy in CommitPixels throw.
    this.length = this.GetStride() * this.image.GetHeight();
    this.buffer = new byte[this.length];
    Marshal.Copy(this.scan0, this.buffer, 0, this.length);
  }

  public int GetStride() => this.bitmapData.ThirdIndex();

  public byte[] GetBuffer() => this.buffer;

  public void SetBuffer(byte[] a) => this.buffer = a;

  public RasterImage3 CommitPixels()
  {
    Marshal.Copy(this.buffer, 0, this.scan0, this.length);
    return this.image;
  }

  public int GetWidth() => this.bitmapData.FirstIndex();

  public int GetHeight() => this.bitmapData.SecondIndex();

  public void Dispose() => this.image.UnlockBits(this.bitmapData);
}
