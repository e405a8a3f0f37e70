/*
 * Adjusts packed ARGB pixels for brightness, contrast and gamma. The settings are kept in a
 * WmfFrameHeader resource taken from the constructor's resources, and only the members marked with
 * JsonProperty are serialized. For each pixel, the first three of the four unpacked components go
 * through exposure, then contrast, then gamma, and the fourth is repacked unchanged. The setters
 * range-check a value before storing it in that resource.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[Tag]
[JsonObject(MemberSerialization = MemberSerialization.OptIn)]
internal sealed class GammaExposureFilter : ImageSourceBase
{
  [JsonProperty]
  private WmfFrameHeader expaResource;
  [JsonProperty]
  private double exposureCoefficient;

  internal GammaExposureFilter(PsdHeader a, ResourceBase[] b)
    : base(a, (IColorPalette) null, b)
  {
    this.brpg(b);
    this.FindExposureResource(b);
  }

  public float GetBrightness() => this.expaResource.GetLeft();

  public void SetBrightness(float a)
  {
    // Brightness must lie in [-20, 20]. A value outside the range throws and leaves the stored
    // value as it was.
    if ((double) a < -20.0 || (double) a > 20.0)
      throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973775));
    this.expaResource.SetLeft(a);
  }

  public float GetContrast() => this.expaResource.GetTop();

  public void SetContrast(float a)
  {
    if ((double) a < -0.5 || (double) a > 0.5)
      throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973710));
    this.expaResource.SetTop(a);
  }

  public float GetGamma() => this.expaResource.GetScale();

  public void SetGamma(float a)
  {
    // The lower bound keeps 1 / gamma in ApplyGamma finite. The limits are float constants widened
    // to double.
    if ((double) a < 0.0099999997764825821 || (double) a > 9.9899997711181641)
      throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312973749));
    this.expaResource.SetScale(a);
  }

  internal override Pair<int[], Rectangle> __n0dc689aaffe4de609c122d8b(
    Rectangle a,
    int[] pixels,
    Point b,
    Point c)
  {
    for (int index = 0; index < pixels.Length; ++index)
    {
      byte[] pixel = new byte[4];
      ColorConverter.IntToArgb(pixels[index], out pixel[0], out pixel[1], out pixel[2], out pixel[3]);
      // The coefficient is e / base^(brightness - 1). For example, brightness 1 gives base^0 = 1,
      // so the coefficient is about 2.718.
      this.exposureCoefficient = 2.7182818284590451 / Math.Pow(this.GetExposureBase(), (double) (this.GetBrightness() - 1f));
      for (int pixelIndex = 0; pixelIndex < 3; ++pixelIndex)
      {
        byte linearPixelValue = this.ApplyContrast(this.ApplyExposure(pixel[pixelIndex]));
        pixel[pixelIndex] = this.ApplyGamma(linearPixelValue);
      }
      pixels[index] = ColorConverter.PackArgb(pixel[0], pixel[1], pixel[2], pixel[3]);
    }
    // The pixels are changed in place, and the same array is returned with rectangle a as it was.
    return new Pair<int[], Rectangle>(pixels, a);
  }

  private byte ApplyGamma(byte a)
  {
    // Gamma curve with rounding: for 128 and gamma 2, 255 * sqrt(128/255) + 0.5 is about 181.2,
    // which gives 181.
    int num = (int) (255.0 * Math.Pow((double) a / (double) byte.MaxValue, 1.0 / (double) this.GetGamma()) + 0.5);
    return (byte) Math.Min((int) byte.MaxValue, num);
  }

  private double GetExposureBase() => this.GetBrightness() >= 0.0f ? 1.2 : 1.162;

  private byte ApplyContrast(byte a)
  {
    // Negative contrast maps its magnitude m to 0.5 - m. So both 0 and -0.5 reach the early return
    // and leave the byte as it was.
    float num1 = Math.Abs(this.GetContrast());
    if ((double) this.GetContrast() < 0.0)
      num1 = 0.5f - num1;
    if ((double) num1 < 1E-05)
      return a;
    // For example, contrast 0.25 gives (0.5 + 0.029) * 255 ≈ 134.9 and num3 ≈ 0.002536. An input
    // of 100 then becomes 134.9 + 25.4 ≈ 160.
    double num2 = (Math.Sqrt((double) num1) + 0.029) * (double) byte.MaxValue;
    if ((double) this.GetContrast() < 0.0)
      num2 = num2 + (double) a - (double) byte.MaxValue;
    double num3 = 0.00166388 - 0.000629144 * Math.Log((double) num1);
    double num4 = num2 + (double) a * (double) a * num3;
    return Convert.ToByte(Math.Max(0.0, Math.Min((double) byte.MaxValue, num4)));
  }

  /// <summary>
  /// Adds a / coefficient * brightness and clamps the result to 0..255. With brightness 1 and
  /// coefficient e, 100 becomes 136.8, which rounds to 137.
  /// </summary>
  private byte ApplyExposure(byte a) => this.exposureCoefficient == 0.0 ? a : Convert.ToByte(Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) a + (double) a / this.exposureCoefficient * (double) this.GetBrightness())));

  /// <summary>
  /// The last WmfFrameHeader in the array is kept. With none, the object disposes itself and then
  /// throws, so construction fails.
  /// </summary>
  private void FindExposureResource(ResourceBase[] a)
  {
    foreach (ResourceBase resource in a)
    {
      if (resource is WmfFrameHeader)
        this.expaResource = (WmfFrameHeader) resource;
    }
    if (this.expaResource == null)
    {
      this.Dispose();
      throw new ResourceException2(StringDecoder.DecodeString(312973583));
    }
  }
}
