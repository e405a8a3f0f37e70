/*
 * Moves pixels between an int array of 32-bit colors owned by a PixelArray source and locked
 * BitmapData, converting between the two PixelFormats given at construction. The constructor picks
 * one read handler (array to bitmap) and one write handler (bitmap to array) from the format pair,
 * and ReadPixels and WritePixels call them for a rectangle, row by row. Each row starts at the
 * array index source.eU2iFd gives for the rectangle's left edge on that row. Argb or PArgb sources
 * with indexed targets go to an AlphaConverter instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class PixelConverter2 {
  /// <summary>
  /// Compared by value wherever CMYK handling is decided.
  /// </summary>
  private const PixelFormat Format32bppCmyk=(PixelFormat)8207;
  private AlphaConverter alphaConverter;
  private readonly PixelFormat sourceFormat;
  private readonly PixelFormat targetFormat;
  private readonly ImageSource2 source;
  private readonly int[] pixels;
  private PixelCopyHandler readHandler;
  private PixelCopyHandler writeHandler;
  private readonly bool useAlphaConverter;
  /// <summary>
  /// pixels is set only when source is a PixelArray; every copy handler indexes into it.
  /// </summary>
  public PixelConverter2(ImageSource2 source, PixelFormat sourceFormat, PixelFormat targetFormat, ColorPalette palette) {
    this.source=source;
    this.sourceFormat=sourceFormat;
    this.targetFormat=targetFormat;
    useAlphaConverter=UsesAlphaConverter(sourceFormat, targetFormat);
    if (useAlphaConverter)
      alphaConverter=new AlphaConverter(source, targetFormat);
    PixelArray pixelArray=source as PixelArray;
    if (pixelArray!=null)
      pixels=pixelArray.oag();
    InitializeHandlers();
  }
  /// <summary>
  /// RequiresConversion needs both source and target in this list for the non-CMYK, non-indexed
  /// case.
  /// </summary>
  private static readonly PixelFormat[] supportedFormats=new PixelFormat[] {
    PixelFormat.Format32bppPArgb,
    PixelFormat.Format32bppArgb,
    PixelFormat.Format32bppRgb,
    PixelFormat.Format24bppRgb,
    Format32bppCmyk
  };
  /// <summary>
  /// Any CMYK side or an indexed target from an alpha source returns true whatever the source type;
  /// otherwise only a PixelArray source with both formats listed qualifies. Argb to Rgb24 gives
  /// true on a PixelArray and false on any other source.
  /// </summary>
  public static bool RequiresConversion(ImageSource2 source, PixelFormat sourceFormat, PixelFormat targetFormat) {
    if (sourceFormat==Format32bppCmyk||targetFormat==Format32bppCmyk)
      return true;
    if (UsesAlphaConverter(sourceFormat, targetFormat))
      return true;
    if (!(source is PixelArray))
      return false;
    return Array.IndexOf(supportedFormats, sourceFormat)>=0&&Array.IndexOf(supportedFormats, targetFormat)>=0;
  }
  /// <summary>
  /// Scales red, green and blue by alpha/255 and keeps alpha; alpha 0 collapses the whole color to
  /// 0, and alpha 255 returns it unchanged. Example: 0x80FF0000 becomes 0x80800000, since
  /// MultiplyAlpha(255, 128) is 128.
  /// </summary>
  public static int Premultiply(int color) {
    uint value=(uint)color;
    uint alpha=value>>24;
    if (alpha==0u)
      return 0;
    if (alpha==255u)
      return color;
    uint red=value>>16&255u;
    uint green=value>>8&255u;
    uint blue=value&255u;
    red=MultiplyAlpha(red, alpha);
    green=MultiplyAlpha(green, alpha);
    blue=MultiplyAlpha(blue, alpha);
    return (color&-16777216)|(int)red<<16|(int)green<<8|(int)blue;
  }
  /// <summary>
  /// Inverts Premultiply with a fixed-point factor: 16711680 is 255&lt;&lt;16, so factor/65536 is
  /// about 255/alpha. Alpha 128 gives factor 130560, and red 128 maps back to 255; channels above
  /// alpha clamp to 255. Alpha 0 and 255 return the color untouched.
  /// </summary>
  public static int Unpremultiply(int color) {
    uint value=(uint)color;
    uint alpha=value>>24&255u;
    if (alpha==0u||alpha==255u)
      return color;
    uint red=value>>16&255u;
    uint green=value>>8&255u;
    uint blue=value&255u;
    uint factor=16711680u/alpha;
    red=Math.Min(255u, red*factor>>16);
    green=Math.Min(255u, green*factor>>16);
    blue=Math.Min(255u, blue*factor>>16);
    return (int)alpha<<24|(int)red<<16|(int)green<<8|(int)blue;
  }
  /// <summary>
  /// Sets the alpha byte to 255 and leaves the color channels as they are.
  /// </summary>
  public static int MakeOpaque(int color) {
    return color|-16777216;
  }
  /// <summary>
  /// Fills data from the array for rect; the indexed case goes to AlphaConverter.v instead.
  /// </summary>
  public void ReadPixels(BitmapData data, Rectangle rect) {
    if (useAlphaConverter) {
      alphaConverter.v(data, rect);
      return;
    }
    readHandler(data, rect);
  }
  /// <summary>
  /// Stores rect from data back into the array, or goes through AlphaConverter.d for the indexed
  /// case.
  /// </summary>
  public void WritePixels(BitmapData data, Rectangle rect) {
    if (useAlphaConverter) {
      alphaConverter.d(data, rect);
      return;
    }
    writeHandler(data, rect);
  }
  /// <summary>
  /// First match wins. CMYK copies raw only to CMYK and throws for any other pairing. Argb into
  /// Rgb24 unpremultiplies before alpha is dropped; other Rgb24 targets copy the low three bytes.
  /// Argb targets unpremultiply on read and premultiply on write, so the array keeps premultiplied
  /// values, while PArgb targets copy raw. An Rgb source is made opaque on read. Unlisted pairs
  /// copy raw on read and force opaque on write.
  /// </summary>
  private void InitializeHandlers() {
    if (sourceFormat==Format32bppCmyk||targetFormat==Format32bppCmyk) {
      if (sourceFormat==Format32bppCmyk&&targetFormat==Format32bppCmyk) {
        readHandler=CopyToRaw;
        writeHandler=CopyFromRaw;
        return;
      }
      readHandler=ThrowUnsupported;
      writeHandler=ThrowUnsupported;
      return;
    }
    if (sourceFormat==PixelFormat.Format32bppArgb&&targetFormat==PixelFormat.Format24bppRgb) {
      readHandler=CopyToRgb24Unpremultiplied;
      writeHandler=CopyFromRgb24;
      return;
    }
    if (targetFormat==PixelFormat.Format24bppRgb) {
      readHandler=CopyToRgb24;
      writeHandler=CopyFromRgb24;
      return;
    }
    if (sourceFormat==PixelFormat.Format32bppArgb&&targetFormat==PixelFormat.Format32bppRgb) {
      readHandler=CopyToArgb;
      writeHandler=CopyFromOpaque;
      return;
    }
    if ((sourceFormat==PixelFormat.Format32bppArgb||sourceFormat==PixelFormat.Format32bppPArgb)&&targetFormat==PixelFormat.Format32bppPArgb) {
      readHandler=CopyToRaw;
      writeHandler=CopyFromRaw;
      return;
    }
    if ((sourceFormat==PixelFormat.Format32bppArgb||sourceFormat==PixelFormat.Format32bppPArgb)&&targetFormat==PixelFormat.Format32bppArgb) {
      readHandler=CopyToArgb;
      writeHandler=CopyFromArgb;
      return;
    }
    if (sourceFormat==PixelFormat.Format32bppRgb&&targetFormat==PixelFormat.Format32bppPArgb) {
      readHandler=CopyToOpaque;
      writeHandler=CopyFromRaw;
      return;
    }
    if (sourceFormat==PixelFormat.Format32bppRgb&&targetFormat==PixelFormat.Format32bppArgb) {
      readHandler=CopyToOpaque;
      writeHandler=CopyFromOpaque;
      return;
    }
    readHandler=CopyToRaw;
    writeHandler=CopyFromOpaque;
  }
  /// <summary>
  /// Stepping by data.Stride rather than rect.Width*4 skips any padding at the end of each bitmap
  /// row; the same row walk is used by every handler below.
  /// </summary>
  private unsafe void CopyToArgb(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int* target=(int*)row.ToPointer();
      for (int x=0;x<rect.Width;x++) {
        *target=Unpremultiply(pixels[index]);
        target++;
        index++;
      }
      row+=data.Stride;
    }
  }
  private unsafe void CopyToOpaque(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int* target=(int*)row.ToPointer();
      for (int x=0;x<rect.Width;x++) {
        *target=MakeOpaque(pixels[index]);
        target++;
        index++;
      }
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Copies rect.Width ints per row with no per-pixel change.
  /// </summary>
  private void CopyToRaw(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      Marshal.Copy(pixels, index, row, rect.Width);
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Rgb24 pixels take three bytes, so each one is written as a 4-byte int, and the next write,
  /// three bytes on, overwrites the spare top byte. The row's last pixel is written byte by byte so
  /// nothing lands past its third byte.
  /// </summary>
  private unsafe void CopyToRgb24(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int last=rect.Width-1;
      byte* target=(byte*)row;
      for (int x=0;x<last;x++) {
        *(int*)target=pixels[index];
        index++;
        target+=3;
      }
      int pixel=pixels[index];
      byte* bytes=(byte*)&pixel;
      target[0]=bytes[0];
      target[1]=bytes[1];
      target[2]=bytes[2];
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Same three-byte packing as CopyToRgb24, with each color unpremultiplied first.
  /// </summary>
  private unsafe void CopyToRgb24Unpremultiplied(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int last=rect.Width-1;
      byte* target=(byte*)row;
      for (int x=0;x<last;x++) {
        *(int*)target=Unpremultiply(pixels[index]);
        index++;
        target+=3;
      }
      int pixel=Unpremultiply(pixels[index]);
      byte* bytes=(byte*)&pixel;
      target[0]=bytes[0];
      target[1]=bytes[1];
      target[2]=bytes[2];
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Premultiplies each bitmap color as it enters the array.
  /// </summary>
  private unsafe void CopyFromArgb(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int* current=(int*)row.ToPointer();
      for (int x=0;x<rect.Width;x++) {
        pixels[index]=Premultiply(*current);
        current++;
        index++;
      }
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Forces alpha to 255 on each stored color.
  /// </summary>
  private unsafe void CopyFromOpaque(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int* current=(int*)row.ToPointer();
      for (int x=0;x<rect.Width;x++) {
        pixels[index]=MakeOpaque(*current);
        current++;
        index++;
      }
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Raw row copy from bitmap memory into the array.
  /// </summary>
  private void CopyFromRaw(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      Marshal.Copy(row, pixels, index, rect.Width);
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Each pixel is read as a 4-byte int and ORed with 0xFF000000, which replaces the stray fourth
  /// byte with full alpha. The last pixel is built from its three bytes (blue, green, red in
  /// memory) so the read stays within the row.
  /// </summary>
  private unsafe void CopyFromRgb24(BitmapData data, Rectangle rect) {
    nint row=data.Scan0;
    for (int y=0;y<rect.Height;y++) {
      int index=source.eU2iFd(rect.Left, rect.Top+y);
      int last=rect.Width-1;
      byte* current=(byte*)row;
      for (int x=0;x<last;x++) {
        pixels[index]=-16777216|*(int*)current;
        index++;
        current+=3;
      }
      pixels[index]=-16777216|current[2]<<16|current[1]<<8|current[0];
      row+=data.Stride;
    }
  }
  /// <summary>
  /// Reached only for a CMYK format paired with a non-CMYK one; the message includes both formats.
  /// </summary>
  private void ThrowUnsupported(BitmapData data, Rectangle rect) {
    throw new ArgumentException(ResourceCache.Lookup(596878925)+sourceFormat+ResourceCache.Lookup(596879791)+targetFormat+ResourceCache.Lookup(596879763));
  }
  /// <summary>
  /// True only for an Argb or PArgb source with a 1-, 4- or 8-bit indexed target.
  /// </summary>
  private static bool UsesAlphaConverter(PixelFormat sourceFormat, PixelFormat targetFormat) {
    if (sourceFormat==PixelFormat.Format32bppArgb||sourceFormat==PixelFormat.Format32bppPArgb) {
      switch (targetFormat) {
        case PixelFormat.Format1bppIndexed:
        case PixelFormat.Format4bppIndexed:
          return true;
      }
      return targetFormat==PixelFormat.Format8bppIndexed;
    }
    return false;
  }
  /// <summary>
  /// Rounded value*alpha/255 without division: the added 128 and the extra product&gt;&gt;8 offset
  /// the error of shifting by 256. 255 and 128 give 32768, then (32768+128)&gt;&gt;8 = 128.
  /// </summary>
  private static uint MultiplyAlpha(uint value, uint alpha) {
    uint product=value*alpha+128u;
    return product+(product>>8)>>8;
  }
  /// <summary>
  /// Signature shared by every read and write handler.
  /// </summary>
  private delegate void PixelCopyHandler(BitmapData data, Rectangle rect);
}
