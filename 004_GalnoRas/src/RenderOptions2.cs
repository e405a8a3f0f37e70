/*
 * Mutable page-rendering settings exposed as paired getter and setter methods. The constructor
 * sets count 1, no explicit page numbers, quality 90 and a fresh TextOptions, and isEnabled starts
 * true. EnumeratePages turns these settings into the pages to render.
 */
#pragma warning disable 102, 108, 162, 219, 414, 649, 693, 1635, 1718

using System.Collections.Generic;
using GalnoRas.Viewer.Options;

internal sealed class RenderOptions2
{
private int offset;
private int count;
private bool isCompressed;
private bool isTransparent;
private int[] pageNumbers;
private GalnoRas.Viewer.Drawing.Image2DFormat imageFormat;

private bool isEnabled = true;

private byte quality;
      private TextOptions text;
    public RenderOptions2()
    {
Count(1);
      PageNumbers(new int[0]);
      Quality((byte)90);
      Text(new TextOptions());
    }

    public int Offset()
    { return offset; }
    public void Offset(int value) { offset = value; }
    

    public int Count()
    { return count; }

    public void Count(int value) { count = value; }
    

    public bool IsCompressed()
    { return isCompressed; }

    public void IsCompressed(bool value) { isCompressed = value; }
    

    public bool IsTransparent()
    { return isTransparent; }
    public void IsTransparent(bool value) { isTransparent = value; }
    

    public int[] PageNumbers()
    { return pageNumbers; }
    public void PageNumbers(int[] value) { pageNumbers = value; }
    

    public bool IsEnabled()
    { return isEnabled; }
    
    public void IsEnabled(bool value) { isEnabled = value; }
    

    /// <summary>
    /// A non-empty PageNumbers array wins outright. Otherwise Offset()+1 and Count() go to
    /// CreateRange, so a zero offset maps to page number 1. PageNumbers must not be null, because
    /// its Length is read first.
    /// </summary>
    public System.Collections.Generic.IEnumerable<int> EnumeratePages()
    {
      if (PageNumbers().Length > 0)
        return PageNumbers();
      else
        return ArrayHelpers2.CreateRange(Offset() + 1, Count());
    }
    

    public GalnoRas.Viewer.Drawing.Image2DFormat ImageFormat()
    { return imageFormat; }
    public void ImageFormat(GalnoRas.Viewer.Drawing.Image2DFormat value) { imageFormat = value; }
    

    public byte Quality()
    { return quality; }
    
    public void Quality(byte value) { quality = value; }
    

    public TextOptions Text()
    { return text; }

    public void Text(TextOptions value) { text = value; }
    
}
