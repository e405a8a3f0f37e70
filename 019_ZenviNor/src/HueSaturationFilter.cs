/*
 * Applies a hue, saturation and lightness adjustment to packed ARGB pixels. The settings live in
 * the BlockHeader taken from the constructor's operations. ApplyAdjustments sets the edges from
 * the two corner points and lays out the bounds, then walks every pixel. Without colorize, each
 * pixel is shifted in HSL by the global values and then by each non-zero hue-range entry that
 * matches the pixel's original hue. With colorize, each pixel's hue is replaced, and saturation
 * and lightness are adjusted afterwards.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class HueSaturationFilter : PaletteImage {
   /// <summary>
   /// Primary A, B and C hold hue, saturation and lightness. The compressed flag holds colorize,
   /// and the entries hold per-range changes. It is non-null once the constructor returns.
   /// </summary>
   private BlockHeader adjustment;

   internal HueSaturationFilter(PsdHeader header,
    ChunkDescriptor[] operations)
    : base(header, (ZenviNor.IColorPalette)null, operations) {
    InitializeOperations(operations);
    // Throws if no BlockHeader is present, so a built filter always has settings.
    FindAdjustment(operations);
   }

   public short GetHue() {
    return this.adjustment.GetPrimaryA();
   }

   public void SetHue(short value) {
    // Accepts -180 to 180 inclusive. An out-of-range value throws and the stored value stays as it
    // was.
    if (value < -180 || value > 180) {
     throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668704));
    }
    this.adjustment.SetPrimaryA(value);
   }

   public short GetSaturation() {
    return this.adjustment.GetPrimaryB();
   }

   public void SetSaturation(short value) {
    if (value < -100 || value > 100) {
     throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668717));
    }
    this.adjustment.SetPrimaryB(value);
   }

   public short GetLightness() {
    return this.adjustment.GetPrimaryC();
   }

   public void SetLightness(short value) {
    if (value < -100 || value > 100) {
     throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923672369));
    }
    this.adjustment.SetPrimaryC(value);
   }

   public bool GetColorize() {
    return this.adjustment.IsCompressed();
   }

   public void SetColorize(bool value) {
    this.adjustment.SetCompressed(value);
   }

   public ArcAngles GetColorRange(int index) {
    // No bounds check here: an index outside the entries array throws from the array access.
    return this.adjustment.GetEntries()[index];
   }

   #region Methods to override

   internal override Pair5<int[], Rectangle> ApplyAdjustments(Rectangle bounds, int[] pixels, Point tlp, Point brp) {
    SetRight(brp.X);
    SetLeft(tlp.X);
    SetTop(tlp.Y);
    SetBottom(brp.Y);
    // The pixel array is changed in place and returned with the unchanged bounds.
    this.Layout(new Rectangle(0, 0, bounds.Width, bounds.Height), pixels);
    if (!this.GetColorize()) {
     for (int pixelIndex = 0; pixelIndex < pixels.Length; pixelIndex++) {
      int correctedPixel = pixels[pixelIndex];
      correctedPixel = AdjustHsl(correctedPixel, this.GetHue(), this.GetSaturation(), this.GetLightness()); // Hue, Saturation, Lightness
      // Ranges are matched against the original pixel, which is still in the array at this point,
      // but their changes apply to the already corrected color.
      pixels[pixelIndex] = this.ApplyRangeAdjustments(correctedPixel, pixels[pixelIndex]);
     }
    } else {
     for (int pixelIndex = 0; pixelIndex < pixels.Length; pixelIndex++) {
      // Saturation becomes (s - 50) * 2 with a floor of -100: 0 gives -100, 50 gives 0 and 100
      // gives 100. Hue is moved up by 360.
      pixels[pixelIndex] = this.Colorize(pixels[pixelIndex], this.GetHue() + 360, Math.Max(-100, (this.GetSaturation() - 50) * 2), this.GetLightness());
     }
    }
    return new Pair5<int[], Rectangle>(pixels, bounds);
   }

   #endregion
   #region Private methods

   private static void GetHsl(int pixel, out double hue, out double saturation, out double lightness) {
    // Red, green and blue come from bits 16 to 23, 8 to 15 and 0 to 7. The top byte is not used.
    byte r = (byte)((uint) pixel >> 16);
    byte g = (byte)((uint) pixel >> 8);
    byte b = (byte) pixel;

    ColorConverter2.RgbToHsl(r, g, b, out hue, out saturation, out lightness);
   }

   /// <summary>
   /// Moves a channel toward the pixel's maximum when the balance is positive and toward its
   /// minimum when negative. For example, color 100, max 200, min 50 and balance 50 gives 150,
   /// while balance -50 gives 75. The result is clamped to the range from min to max.
   /// </summary>
   private static byte BalanceChannel(byte color, double colorBalance, byte maximum, byte minimum) {
    double cb = colorBalance / 100;
    byte range;
    if (cb > 0) {
     range = (byte)(maximum - color);
    } else {
     range = (byte)(color - minimum);
    }
    return Convert.ToByte(Math.Max(minimum, Math.Min(maximum, color + (range * cb))));
   }

   /// <summary>
   /// Moves lightness toward 100 or toward 0 by contrast percent. For example, 40 with contrast 50
   /// gives 70. The result is rounded to a byte.
   /// </summary>
   private static byte AdjustLightness(double value, double contrast) {
    double range;
    if (contrast > 0) {
     range = 100 - value;
    } else {
     range = value;
    }
    double change = contrast / 100;
    value = Math.Min(100, Math.Max(0, value + (range * change)));
    return Convert.ToByte(value);
   }

   private static double AdjustSaturation(double value, double contrast) {
    // For example, 50 with contrast 50 gives about 99. A contrast of 100 multiplies the value by
    // 100, and the clamp then yields 100.
    double newValue = value + (value / (101 - Math.Abs(contrast)) * contrast);
    return Math.Min(100, Math.Max(0, newValue));
   }

   private int ApplyRangeAdjustments(int pixel, int unchangedColor) {
    GetHsl(unchangedColor, out double unchangedHue, out double unchangedSaturation, out double unchangedLightness);
    ArcAngles[] adjustments = this.adjustment.GetEntries();
    for (int adjustmentIndex = 0; adjustmentIndex < adjustments.Length; adjustmentIndex++) {
     ArcAngles range = adjustments[adjustmentIndex];
     // Entries whose three values are all zero are skipped.
     if (range.GetReservedA() != 0 ||
      range.GetReservedB() != 0 ||
      range.GetReservedC() != 0) {
      if (range.ContainsAngle(unchangedHue)) {
       // Weight m is clamped to the range 0 to 1. Outside the second span, all three values are
       // scaled by it; inside it they apply at full strength.
       double m = Math.Max(0, Math.Min(1, range.GetRelativePosition(unchangedHue)));
       if (range.IsWithinSecondSpan(unchangedHue)) {
        pixel = AdjustColorBalance(pixel, range.GetReservedA(), range.GetReservedB(), range.GetReservedC());
       } else {
        pixel = AdjustColorBalance(pixel, range.GetReservedA() * m, range.GetReservedB() * m, range.GetReservedC() * m);
       }
      }
     }
    }
    return pixel;
   }

   /// <summary>
   /// Replaces the hue outright and keeps the saturation and lightness.
   /// </summary>
   private int Colorize(int pixel, double hueDiff, double correctedContrast, double correctedIntensity) {
    double hue, saturation, lightness;
    GetHsl(pixel, out hue, out saturation, out lightness);
    byte r, g, b;
    ColorConverter2.HslToRgb(hueDiff, saturation, lightness, out r, out g, out b);
    int unblendedColor = ColorConverter2.PackArgb(r, g, b, (byte)((uint) pixel >> 24));
    // The recolored pixel still passes through AdjustHsl with no hue shift, so the remapped
    // saturation and the lightness are applied after the hue is set.
    return AdjustHsl(unblendedColor, 0, correctedContrast, correctedIntensity);
   }

   private int AdjustHsl(int pixel, double hueDiff, double correctedContrast, double correctedIntensity) {
    double hue, saturation, lightness;
    GetHsl(pixel, out hue, out saturation, out lightness);

    // C# % keeps the sign, so -60 needs the 360 added below to become 300.
    hue = (hue + hueDiff) % 360;
    double newSaturation = AdjustSaturation(saturation, correctedContrast);
    double newLightness = AdjustLightness(lightness, correctedIntensity);

    if (hue < 0) {
     hue = 360 + hue;
    }
    byte red, green, blue;
    ColorConverter2.HslToRgb(hue, newSaturation, newLightness, out red, out green, out blue);
    // The original top byte is packed back unchanged.
    return ColorConverter2.PackArgb(red, green, blue, (byte)((uint) pixel >> 24));
   }

   /// <summary>
   /// For range entries, the first value shifts hue, the second changes saturation and the third
   /// pulls the channels. Lightness comes from the balanced channels and is kept.
   /// </summary>
   private int AdjustColorBalance(int pixel, double hueDiff, double correctedContrast, double correctedIntensity) {
    ColorConverter2.UnpackArgb(pixel, out byte r, out byte g, out byte b, out byte a); // Extract all data
    // Max and min come from the original channels, so all three channels are balanced against the
    // same bounds.
    byte maximum = Math.Max(b, Math.Max(r, g));
    byte minimum = Math.Min(b, Math.Min(r, g));
    r = BalanceChannel(r, correctedIntensity, maximum, minimum);
    g = BalanceChannel(g, correctedIntensity, maximum, minimum);
    b = BalanceChannel(b, correctedIntensity, maximum, minimum);
    ColorConverter2.RgbToHsl(r, g, b, out double hue, out double saturation, out double lightness);

    hue = (hue + hueDiff) % 360;
    double newSaturation = AdjustSaturation(saturation, correctedContrast);
    double newLightness = lightness;
    if (hue < 0) {
     hue = 360 + hue;
    }
    ColorConverter2.HslToRgb(hue, newSaturation, newLightness, out byte red, out byte green, out byte blue);
    return ColorConverter2.PackArgb(red, green, blue, a);
   }

   private void FindAdjustment(ChunkDescriptor[] operations) {
    foreach (ChunkDescriptor imageOperation in operations) {
     if (imageOperation is BlockHeader) {
      // If several headers are present, the last one wins.
      this.adjustment = (BlockHeader) imageOperation;
     }
    }
    if (this.adjustment == null) {
     // The instance is disposed before throwing, so the caller never receives a half-built filter.
     this.Dispose();
     throw new FormatException(ResourceStrings2.GetString(-923672388));
    }
   }

   #endregion
}
