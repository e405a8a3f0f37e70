/*
 * Defines small data holders and an ARGB pixel filter. ImageFilter.FillBuffer first recolours
 * source into target with ApplyColorKey. It then walks the regions yielded by the tile source's
 * CopyRegion and copies each region's pixels into target, shifted by the filter source's two
 * offsets. After each region it calls RestoreAlpha, which writes every source pixel with non-zero
 * alpha back over target. Pixels are packed ints with alpha in bits 24 to 31, then red, green and
 * blue.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueHolder : FilterBase2
{
  private int first;

  private int second;

  public int GetFirst()
  {
    return this.first;
  }

  public void SetFirst(int value)
  {
    this.first = value;
  }

  public int GetSecond()
  {
    return this.second;
  }

  public void SetSecond(int value)
  {
    this.second = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override byte GetKind()
  {
    return (byte) 3;
  }
}

internal sealed class FrameRecord : ReadContext
{
  private uint width;

  private uint height;

  private byte[] pixels;

  private uint stride;

  internal FrameRecord(ReadContext parent)
    : base(parent)
  {
  }

  internal uint GetWidth()
  {
    return this.width;
  }

  internal void SetWidth(uint value)
  {
    this.width = value;
  }

  internal uint GetHeight()
  {
    return this.height;
  }

  internal void SetHeight(uint value)
  {
    this.height = value;
  }

  internal byte[] GetPixels()
  {
    return this.pixels;
  }

  internal void SetPixels(byte[] value)
  {
    this.pixels = value;
  }

  internal uint GetStride()
  {
    return this.stride;
  }

  internal void SetStride(uint value)
  {
    this.stride = value;
  }

  public override string ToString()
  {
    return string.Format(ResourceStrings.GetString(-1405821055), base.ToString(), this.width, this.height, this.pixels, this.stride);
  }

  protected bool ContentEquals(FrameRecord other)
  {
    // The uint fields are cast to int before comparing, which gives the same result as comparing
    // the uints.
    return ((base.d((ReadContext) other) && (int) this.width == (int) other.width) && (int) this.height == (int) other.height && ArrayComparer2.d<byte>(this.pixels, other.pixels)) && (int) this.stride == (int) other.stride;
  }

  public override bool Equals(object obj)
  {
    // Requires the exact same runtime type, so a derived type never equals a FrameRecord with the
    // same fields.
    return obj != null && ((object) this == obj || obj.GetType() == this.GetType() && this.ContentEquals((FrameRecord) obj));
  }

  /// <summary>
  /// Polynomial hash over the bytes with overflow wrapping; for example, {1, 2} gives 1 * 31 + 2 =
  /// 33.
  /// </summary>
  private static int PixelsHash(byte[] bytes)
  {
    int hash = 0;
    foreach (byte b in bytes)
    {
      hash = unchecked(hash * 31 + b);
    }
    return hash;
  }

  public override int GetHashCode()
  {
    // Hashes the pixel array's contents, as equality compares them.
    return (((((((base.GetHashCode() * 397) ^ (int) this.width) * 397) ^ (int) this.height) * 397) ^ (this.pixels != null ? FrameRecord.PixelsHash(this.pixels) : 0)) * 397) ^ (int) this.stride;
  }
}

internal static class EmptyArrays<T>
{
  public static readonly T[] Items;

  /// <summary>
  /// Runs once for each T, so every caller with the same T shares one empty array.
  /// </summary>
  static EmptyArrays()
  {
    EmptyArrays<T>.Items = System.Array.Empty<T>();
  }
}

internal sealed class ChildContext : ReadContext
{
  internal ChildContext(ReadContext parent)
    : base(parent)
  {
  }
}

internal sealed class Placeholder2
{
}

internal sealed class ImageFilter : TileSource
{
  private readonly FilterSource filterSource;

  public ImageFilter(ProviderBase provider)
    : base(provider)
  {
    this.filterSource = (object) provider as FilterSource;
  }

  /// <summary>
  /// Target slots whose source pixel equals the key colour or has zero alpha are left untouched.
  /// </summary>
  public static void ApplyColorKey(IList<int> source, IList<int> target, Color2 color, Color2 keyColor, float opacity)
  {
    bool grayscale = color.jxg();
    // Rebuilds the colour with its first component scaled by opacity, so the fill value below
    // already carries that scaling.
    color = Color2.d((int) (byte) (color.jxl() * opacity), (int) color.jwy(), (int) color.jxf(), (int) color.jxi());
    int fill = color.jxc();
    int key = keyColor.jxc();
    for (int index = 0; index < source.Count; ++index)
    {
      int pixel = source[index];
      if (pixel != key)
      {
        int alpha = pixel >> 24 & (int) byte.MaxValue;
        if (alpha != 0)
        {
          if (grayscale)
          {
            int red = pixel >> 16 & (int) byte.MaxValue;
            int green = pixel >> 8 & (int) byte.MaxValue;
            int blue = pixel & (int) byte.MaxValue;
            // Uses the Rec. 709 luma weights; pure red 255 gives 0.2126 * 255 = 54.2, truncated to
            // 54, and alpha 200 at opacity 0.5 becomes 100.
            byte gray = (byte) (0.2126 * (double) red + 0.7152 * (double) green + 0.0722 * (double) blue);
            target[index] = ((int) (byte) (alpha * opacity) << 24 | (int) gray << 16 | (int) gray << 8) | (int) gray;
          }
          else
            target[index] = fill;
        }
      }
    }
  }

  /// <summary>
  /// Loops over target.Count, so source must be at least as long as target. Repacking the channels
  /// yields the original pixel value, so this copies opaque or partly opaque source pixels over
  /// whatever the shift wrote.
  /// </summary>
  public void RestoreAlpha(IList<int> target, IList<int> source)
  {
    int count = target.Count;
    for (int index = 0; index < count; ++index)
    {
      int pixel = source[index];
      if (pixel != 0)
      {
        int alpha = pixel >> 24 & (int) byte.MaxValue;
        if (alpha != 0)
        {
          int red = pixel >> 16 & (int) byte.MaxValue;
          int green = pixel >> 8 & (int) byte.MaxValue;
          int blue = pixel & (int) byte.MaxValue;
          target[index] = alpha << 24 | red << 16 | green << 8 | blue;
        }
      }
    }
  }

  protected override void FillBuffer(IList<int> source, IList<int> target)
  {
    ScaledMatrix scaled = new ScaledMatrix(this.filterSource.lwh(), this.filterSource.lwi());
    scaled.d(false);
    ((IMutable) scaled).v(false);
    TileSource tiles = (TileSource) (object) CodecBase2.CreateFromSource((ProviderBase) scaled);
    tiles.Filter(this.Filter());
    ((CodecBase2) tiles).Options(((CodecBase2) this).Options());
    ImageFilter.ApplyColorKey(source, target, this.filterSource.lwj(), this.filterSource.b, this.filterSource.c());
    using (IEnumerator<IndexEntry> enumerator = tiles.CopyRegion(((CodecBase2) this).Options(), (int[]) (object) target).GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        IndexEntry current = enumerator.Current;
        ImageRegion region = current.d();
        int height = region.t();
        region = current.d();
        int width = region.c();
        int[] pixels = current.lvf();
        float offsetX = this.filterSource.d();
        float offsetY = this.filterSource.v();
        // Float offsets are truncated toward zero by the casts. With width 10 and offsetX -3, each
        // row copies 7 pixels, starting at source column 3 and landing at target column 0.
        int length = width - (int) System.Math.Abs(offsetX);
        int rows = height - (int) System.Math.Abs(offsetY);
        int sourceRow = (int) System.Math.Max(0.0f, -offsetY);
        // A positive offsetY skips that many target rows, while a negative one skips source rows
        // instead. Either way, rows shrinks by the same amount so the copy stays inside the
        // region.
        int targetRow = (int) System.Math.Max(0.0f, offsetY);
        int sourceIndex = (int) System.Math.Max(0.0f, -offsetX) + sourceRow * width;
        int targetIndex = (int) System.Math.Max(0.0f, offsetX) + targetRow * width;
        for (int row = 0; row < rows; ++row)
        {
          IntArrayChunker.B<int>(pixels, sourceIndex, target, targetIndex, length);
          sourceIndex += width;
          targetIndex += width;
        }
        // Runs after every region, so source pixels with non-zero alpha stay on top of the shifted
        // copy.
        this.RestoreAlpha(target, source);
      }
    }
  }
}

internal sealed class Marker3
{
}
