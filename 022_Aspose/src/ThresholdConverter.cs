/*
 * Turns a packed pixel buffer, modified in place, into pure black and white. Each pixel's red,
 * green and blue bytes are weighted into a luminance, rounded, and compared with the threshold.
 * Pixels at or above it become opaque white, and the rest become opaque black. The two-argument
 * constructor stores the buffer and threshold and picks the weights for illuminant value 0, which
 * ApplyThreshold then relies on.
 */
using Aspose.PSD;
using System;

internal sealed class ThresholdConverter
{
  int[] pixels;
  short threshold;
  Triple<double, double, double> weights;

  internal ThresholdConverter()
  {
  }

  internal ThresholdConverter(int[] a, short b)
  {
    this.threshold = b;
    this.pixels = a;
    // These weights sum to 1.0, so luminance stays within 0 to 255.
    this.weights = this.GetLuminanceWeights((Illuminant) 0);
  }

  /// <summary>
  /// Pixels are indexed as row·a.Width + column from index 0, so the buffer must hold at least
  /// Width·Height pixels, and the rectangle's position does not shift the indexing.
  /// </summary>
  public void ApplyThreshold(Rectangle a)
  {
    for (int index1 = 0; index1 < a.Height; ++index1)
    {
      for (int index2 = 0; index2 < a.Width; ++index2)
      {
        // Red, green and blue come from bits 16–23, 8–15 and 0–7; the incoming alpha byte is
        // ignored.
        byte num1 = (byte) (this.pixels[index1 * a.Width + index2] >> 16);
        byte num2 = (byte) (this.pixels[index1 * a.Width + index2] >> 8);
        byte num3 = (byte) this.pixels[index1 * a.Width + index2];
        Triple<double, double, double> a1 = new Triple<double, double, double>((double) num1, (double) num2, (double) num3);
        Triple<byte, byte, byte> result = this.ClassifyPixel(a1);
        // Output alpha is always 255. Example: 0xFF808080 weighs to 128.0, so with threshold 128
        // it becomes 0xFFFFFFFF.
        this.pixels[index1 * a.Width + index2] = (int) byte.MaxValue << 24 | (int) result.First() << 16 | (int) result.Second() << 8 | (int) result.Third();
      }
    }
  }

  internal Triple<byte, byte, byte> ClassifyPixel(Triple<double, double, double> a)
  {
    double a1 = this.weights.First() * a.First() + this.weights.Second() * a.Second() + this.weights.Third() * a.Third();
    // AwayFromZero makes 127.5 round to 128 rather than to the even 128 or 127 choice a default
    // rounding might make.
    double num = Math.Round(a1, 0, MidpointRounding.AwayFromZero);
    // The comparison is inclusive, so a threshold of 0 or below turns every pixel white, and
    // anything above 255 turns every pixel black.
    return num >= (double) this.threshold ? new Triple<byte, byte, byte>(byte.MaxValue, byte.MaxValue, byte.MaxValue) : new Triple<byte, byte, byte>((byte) 0, (byte) 0, (byte) 0);
  }

  /// <summary>
  /// Maps an Illuminant value to red, green and blue luminance weights; values not listed get the
  /// same weights as value 0.
  /// </summary>
  internal Triple<double, double, double> GetLuminanceWeights(Illuminant a)
  {
    Illuminant illuminant = a;
    switch (illuminant)
    {
      case (Illuminant) 0:
        return new Triple<double, double, double>(0.212656, 0.715158, 0.072186);
      case (Illuminant) 21:
        return new Triple<double, double, double>(0.222491, 0.716888, 0.060621);
      case (Illuminant) 1:
        return new Triple<double, double, double>(0.297361, 0.627355, 0.075285);
      case (Illuminant) 15:
        return new Triple<double, double, double>(0.311114, 0.625662, 0.063224);
      case (Illuminant) 2:
        return new Triple<double, double, double>(0.244634, 0.672034, 0.083332);
      case (Illuminant) 16:
        return new Triple<double, double, double>(0.255166, 0.672578, 0.072256);
      case (Illuminant) 3:
        return new Triple<double, double, double>(0.228457, 0.737352, 0.034191);
      case (Illuminant) 4:
        return new Triple<double, double, double>(0.303273, 0.663786, 0.032941);
      case (Illuminant) 5:
        return new Triple<double, double, double>(0.240995, 0.683554, 0.075452);
      case (Illuminant) 17:
        return new Triple<double, double, double>(0.252141, 0.684495, 0.063364);
      case (Illuminant) 6:
        return new Triple<double, double, double>(0.274884, 0.658132, 0.066985);
      case (Illuminant) 7:
        return new Triple<double, double, double>(0.27835, 0.68797, 0.03368);
      case (Illuminant) 8:
        return new Triple<double, double, double>(0.32025, 0.602071, 0.077679);
      case (Illuminant) 9:
        return new Triple<double, double, double>(0.260629, 0.734946, 0.004425);
      case (Illuminant) 10:
        return new Triple<double, double, double>(0.298839, 0.586811, 0.11435);
      case (Illuminant) 18:
        return new Triple<double, double, double>(0.310889, 0.591737, 0.097374);
      case (Illuminant) 11:
        return new Triple<double, double, double>(0.222021, 0.706645, 0.071334);
      case (Illuminant) 19:
        return new Triple<double, double, double>(0.232289, 0.707805, 0.059906);
      case (Illuminant) 12:
        return new Triple<double, double, double>(0.28804, 0.711874, 8.6E-05);
      case (Illuminant) 13:
        return new Triple<double, double, double>(0.212395, 0.701049, 0.086556);
      case (Illuminant) 20:
        return new Triple<double, double, double>(0.221685, 0.703264, 0.075052);
      case (Illuminant) 14:
        return new Triple<double, double, double>(0.258187, 0.724938, 0.016875);
      default:
        return new Triple<double, double, double>(0.212656, 0.715158, 0.072186);
    }
  }
}
