/*
 * Builds tiled two-color pattern fills. The factory keeps a pattern bundle and an offset, and
 * creates a TintedPalette for each filter input. That palette turns pattern values from 0 to 255
 * into colored pixels once, in its constructor. Afterwards it copies those pixels into caller
 * buffers span by span, applying the offset and wrapping around the pattern size.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PaletteTintFactory : ColorTableFilterBase
{
  private readonly ResourceBundle2 bundle;
  private readonly Vector22 shift;

  public PaletteTintFactory(ResourceBundle2 patternData, Vector22 transform, AffineMatrix3 boundsProvider = null)
    : base(boundsProvider)
  {
    this.bundle = patternData;
    this.shift = transform;
  }

  /// <summary>
  /// Each result reads the bundle and shift from this factory when it is built.
  /// </summary>
  protected override ColorTableFilterBase.ColorTableFilterResult CreateTintedPalette(
    ColorTableFilterBase.ColorTableFilterInput patternParameters)
  {
    return (ColorTableFilterBase.ColorTableFilterResult) new PaletteTintFactory.TintedPalette(this, patternParameters);
  }

  internal sealed class TintedPalette : ColorTableFilterBase.ColorTableFilterResult
  {
    private readonly PixelGrid pattern;
    private readonly Vector22 shift;
    private readonly ColorOutput transparency;

    public TintedPalette(PaletteTintFactory owner, ColorTableFilterBase.ColorTableFilterInput patternParameters)
    : base(owner, patternParameters)
    {
      this.pattern = owner.bundle.GetPrimaryRecord().Clone4();
      this.shift = owner.shift;
      Color3 foreground = new Color3(owner.bundle.GetFirstBlock());
      Color3 background = new Color3(owner.bundle.GetSecondBlock());
      // When the input's caeb() value is not 255, both colors' alpha is scaled by it. For example,
      // alpha 255 with 128 gives 255*128/255 = 128 after truncation.
      if ((int) patternParameters.cqws.caeb() != (int) byte.MaxValue)
      {
        foreground.SetAlpha((byte) ((double) foreground.GetAlpha() * ((double) patternParameters.cqws.caeb() / (double) byte.MaxValue)));
        background.SetAlpha((byte) ((double) background.GetAlpha() * ((double) patternParameters.cqws.caeb() / (double) byte.MaxValue)));
      }
      for (int index = 0; index < this.pattern.GetPixels().Length; ++index)
      {
        // A value of 255 maps to the foreground and 0 to the background. Any other value blends
        // each channel, using the value as the foreground weight: weight 128 with red 255 over red
        // 0 gives (255*128 + 0*127)/255 = 128.
        if (this.pattern.GetPixels()[index] == (uint) byte.MaxValue)
          this.pattern.GetPixels()[index] = foreground.ToArgb();
        else if (this.pattern.GetPixels()[index] == 0U)
        {
          this.pattern.GetPixels()[index] = background.ToArgb();
        }
        else
        {
          int inverse = (int) byte.MaxValue - (int) this.pattern.GetPixels()[index];
          int weight = (int) this.pattern.GetPixels()[index];
          this.pattern.GetPixels()[index] = new Color3((byte) (((int) foreground.GetAlpha() * weight + (int) background.GetAlpha() * inverse) / (int) byte.MaxValue), (byte) (((int) foreground.GetRed() * weight + (int) background.GetRed() * inverse) / (int) byte.MaxValue), (byte) (((int) foreground.GetGreen() * weight + (int) background.GetGreen() * inverse) / (int) byte.MaxValue), (byte) (((int) foreground.GetBlue() * weight + (int) background.GetBlue() * inverse) / (int) byte.MaxValue)).ToArgb();
        }
      }
      // If either color is translucent, every pixel is converted with Color3.ToNetworkOrder and
      // Opaque is never reported. Otherwise Opaque is reported only when caeb() was also 255.
      bool flag = true;
      if ((int) foreground.GetAlpha() != (int) byte.MaxValue || (int) background.GetAlpha() != (int) byte.MaxValue)
      {
        flag = false;
        for (int index = 0; index < this.pattern.GetPixels().Length; ++index)
          this.pattern.GetPixels()[index] = Color3.ToNetworkOrder(this.pattern.GetPixels()[index]);
      }
      if (!flag || (int) patternParameters.cqws.caeb() != (int) byte.MaxValue)
        return;
      this.transparency = ColorOutput.Opaque;
    }

    [SpecialName]
    public override ColorOutput GetTransparency()
    {
      return this.transparency;
    }

    /// <summary>
    /// Fills count entries of pixels starting at offset with the pattern at (x, y). The pattern is
    /// moved by the negated, rounded shift components and wrapped in both directions.
    /// </summary>
    public override void __n96f148ed3b43329cdde03ed2(
      int x,
      int y,
      int[] pixels,
      int offset,
      int count)
    {
      int shiftX = -(int) Math.Round((double) this.shift.cdkt);
      int shiftY = -(int) Math.Round((double) this.shift.cdku);
      // The C# remainder keeps the sign of the dividend, so a negative row is moved into range:
      // height 8 and -3 gives 5.
      int row = (y + shiftY) % this.pattern.GetHeight();
      if (row < 0)
        row += this.pattern.GetHeight();
      if (this.pattern.GetWidth() != 1)
      {
        int target = offset;
        while (count > 0)
        {
          // Copies in runs that stop at the pattern's right edge, then wraps to column 0. For
          // example, with width 8, column 5 and count 10, it copies 3 pixels, then 7 from column
          // 0.
          int column = (x + shiftX) % this.pattern.GetWidth();
          if (column < 0)
            column += this.pattern.GetWidth();
          int run = Math.Min(count, this.pattern.GetWidth() - column);
          int sourceIndex = column + row * this.pattern.GetWidth();
          Array.Copy((Array) this.pattern.GetPixels(), sourceIndex, (Array) pixels, target, run);
          target += run;
          count -= run;
          x += run;
        }
      }
      else
      {
        // With width 1, the pixel at index row is the whole row, so one value is repeated across
        // the span.
        int color = this.pattern.GetPixels()[row];
        for (int index = offset; index < offset + count; ++index)
          pixels[index] = color;
      }
    }
  }
}
