/*
 * Context holding flags, image settings and a source image slot. SetFlags throws
 * ArgumentOutOfRangeException for any non-zero value before storing it, so flags can only hold
 * zero.
 */
using System;

#nullable disable
internal sealed class RenderContext : ContextHolder7
{
  private int flags;
  private ImageSettings palette;
  private SlotHolder sourceImage;

  public int GetFlags()
  {
    return this.flags;
  }

  public void SetFlags(int value)
  {
    if (value != 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923686201));
    this.flags = value;
  }

  public ImageSettings GetPalette() => this.palette;

  public void SetPalette(ImageSettings value) => this.palette = value;

  public SlotHolder GetSourceImage()
  {
    return this.sourceImage;
  }

  public void SetSourceImage(SlotHolder value)
  {
    this.sourceImage = value;
  }
}
